/*
 * Creates rule sessions from a request that maps rule set keys to rule names. For each key it
 * fetches the registered set from the provider's administrator and builds a new RuleSet holding
 * only the named rules. Those rules keep the order they have in the registered set. The session
 * receives these sets plus a RuleContext built from the arguments.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleRuntime : IRuleRuntime
    {
        IRuleServiceProvider _ruleServiceProvider;

        public RuleRuntime(IRuleServiceProvider ruleServiceProvider)
        {
            _ruleServiceProvider = ruleServiceProvider;
        }
        /// <summary>
        /// 创建规则会话
        /// </summary>
        /// <param name="arguments">上下文中的参数</param>
        /// <param name="sessionCategory">规则会话类型</param>
        /// <returns>规则会话</returns>
        public IRuleSession CreateRuleSession(NameValueCollection nameValueCollection, Hashtable arguments, SessionCategory sessionCategory)
        {
            IRuleSession ruleSession = null;
            IList<IRuleSet> ruleSet = GetRuleSet(nameValueCollection);

            // Any category other than Stateful yields a stateless session.
            if (sessionCategory == SessionCategory.Stateful)
            {
                ruleSession = new RuleSession(ruleSet);
            }
            else
            {
                ruleSession = new StatelessRuleSession(ruleSet);
            }
            // The category and context are set after construction because the session constructors
            // take only the rule sets.
            ruleSession.SessionCategory = sessionCategory;
            ruleSession.Context = new RuleContext(arguments);
            return ruleSession;
        }

        private IList<IRuleSet> GetRuleSet(NameValueCollection nameValueCollection)
        {
            // A null request gives an empty list, so the session runs no rules.
            IList<IRuleSet> ruleSetList = new List<IRuleSet>();

            if (nameValueCollection != null)
            {
                string[] keys = nameValueCollection.AllKeys;
                foreach (string key in keys)
                {
                    // GetValues returns every name added under the key. A key with no values or no
                    // registered set contributes nothing.
                    string[] rulenames = nameValueCollection.GetValues(key);
                    IRuleSet ruleSet = this._ruleServiceProvider.RuleAdministrator.GetRuleSet(key);

                    if (rulenames != null && ruleSet != null)
                    {
                        SetRuleSet(ruleSet, rulenames, ruleSetList);
                    }
                }
            }
            return ruleSetList;
        }

        private void SetRuleSet(IRuleSet ruleSet, string[] ruleNames, IList<IRuleSet> ruleSetList)
        {
            // A new set is filled, so the registered set keeps all its rules.
            IRuleSet copyRuleSet = new RuleSet { Description = ruleSet.Description, RuleSetName = ruleSet.RuleSetName };
            List<int> ruleIndexList = new List<int>();
            foreach (var item in ruleNames)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    int index = ruleSet.GetRuleIndex(item);
                    if (index != -1)
                    {
                        ruleIndexList.Add(index);
                    }
                }
            }
            // Sorting indices restores the registered order whatever the request order: names C
            // and A at indices 2 and 0 give A, then C. Empty and unknown names were dropped above,
            // and a repeated name is added once because AddRule skips duplicate rule names.
            ruleIndexList = ruleIndexList.OrderBy(p => p).ToList();
            for (int count = 0; count < ruleIndexList.Count; count++)
            {
                copyRuleSet.AddRule(ruleSet.GetRule(ruleIndexList[count]));
            }
            // The set is added even when no name matched, leaving an empty set in the list.
            ruleSetList.Add(copyRuleSet);
        }

        public IList<string> GetRegistrations()
        {
            if (_ruleServiceProvider != null)
            {
                return _ruleServiceProvider.RuleAdministrator.RuleSetKeyList;
            }
            // Reached only when the runtime was built with a null provider.
            return null;
        }
    }
}
