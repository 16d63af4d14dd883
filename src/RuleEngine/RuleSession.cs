/*
 * Stateful session that RuleRuntime creates for SessionCategory.Stateful. It has no ExecuteRules,
 * and its Release does nothing.
 */
using System.Collections.Generic;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleSession : AbstractRuleSession
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ruleSet">规则集列表</param>
        public RuleSession(IList<IRuleSet> ruleSet)
            : base(ruleSet)
        {
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Release()
        {
        }
    }
}
