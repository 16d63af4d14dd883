/*
 * Session that runs its rule sets once, in list order, with every rule writing into one shared
 * validation result collection. Errors are raised together after all rules have run.
 */
using System.Collections.Generic;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class StatelessRuleSession : AbstractRuleSession, IStatelessRuleSession
    {
        public StatelessRuleSession(IList<IRuleSet> ruleSet)
            : base(ruleSet)
        {
        }

        public override void Release()
        {
        }

        /// <summary>
        /// 执行规则集，并返回验证提示
        /// </summary>
        public void ExecuteRules()
        {
            if (this._ruleSet != null)
            {
                ValidationResultCollection errorResult = new ValidationResultCollection();

                foreach (var item in this._ruleSet)
                {
                    if (item.RuleList != null)
                    {
                        foreach (VALRELIORule rule in item.RuleList)
                        {
                            // Rules keep running after earlier ones record errors, so the
                            // exception carries every error found.
                            rule.Run(Context, errorResult);
                        }
                    }
                }
                // When HasError is false, the collected results are discarded on return.
                if (errorResult.HasError)
                {
                    throw new ValidationResultException(errorResult);
                }
            }

        }
    }
}
