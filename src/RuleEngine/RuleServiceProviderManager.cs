/*
 * Process-wide registry of rule service providers by name. The most recently registered name
 * becomes current, and GetRuleServiceProvider returns the provider stored under it.
 */
using System.Collections;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleServiceProviderManager
    {
        static string currentKey = "";
        static Hashtable cacheRuleServiceProvider = new Hashtable();

        public static IRuleServiceProvider GetRuleServiceProvider()
        {
            return cacheRuleServiceProvider[currentKey] as IRuleServiceProvider;
        }

        public static void RegisterRuleServiceProvider(IRuleServiceProvider ruleServiceProvider)
        {
            // The current name switches even when it is already registered; in that case the
            // earlier stored instance is the one returned.
            currentKey = ruleServiceProvider.RuleServiceProviderName;

            if (!cacheRuleServiceProvider.ContainsKey(currentKey))
            {
                cacheRuleServiceProvider.Add(currentKey, ruleServiceProvider);
            }
        }
    }
}
