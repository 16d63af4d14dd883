/*
 * Base for rule sessions. It holds the rule sets a session works on, plus the context and session
 * category, which RuleRuntime.CreateRuleSession sets right after construction. Subclasses supply
 * Release.
 */
using System.Collections.Generic;
namespace VALRELIO.Runtime.RuleEngine
{
    internal abstract class AbstractRuleSession : IRuleSession
    {
        /// <summary>
        /// StatelessRuleSession.ExecuteRules runs every rule of each set here, in list order.
        /// </summary>
        protected IList<IRuleSet> _ruleSet;

        protected AbstractRuleSession(IList<IRuleSet> ruleSet)
        {
            if (ruleSet != null)
            {
                this._ruleSet = ruleSet;
            }
            else
            {
                ruleSet = new List<IRuleSet>();
            }
        }
        /// <summary>
        /// 会话的上下文
        /// </summary>
        public RuleContext Context { get; set; }

        /// <summary>
        /// 会话的类型
        /// </summary>
        public SessionCategory SessionCategory { get; set; }

        /// <summary>
        /// 释放资源
        /// </summary>
        public abstract void Release();
    }
}
