/*
 * Static entry points of the rule engine. Initialization wires an administrator and a runtime into
 * a service provider, registers it with RuleServiceProviderManager and then fills RuleFactory's
 * action map. ExecuteRule fetches that provider and asks its runtime for a stateless session over
 * the requested rule names. It then runs that session, which throws ValidationResultException when
 * a rule reports an error.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Common;
using System.Collections;
namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则引擎的工具类
    /// </summary>
    public class RuleUtility
    {
        /// <summary>
        /// 规则引擎初始化
        /// </summary>
        public static void Initialization()
        {
            IRuleServiceProvider ruleServiceProvider = new RuleServiceProvider();
            IRuleAdministrator ruleAdministrator = new RuleAdministrator();

            // The administrator is initialized before the runtime that looks up rule sets through
            // it is created.
            ruleAdministrator.Initialization();
            ruleServiceProvider.RuleAdministrator = ruleAdministrator;

            // The runtime keeps the provider and reaches the administrator through it each time it
            // creates a session.
            ruleServiceProvider.RuleRuntime = new RuleRuntime(ruleServiceProvider);
            RuleServiceProviderManager.RegisterRuleServiceProvider(ruleServiceProvider);

            RuleFactory.Initialization();
        }

        /// <summary>
        /// 执行规则集
        /// </summary>
        public static void ExecuteRule(NameValueCollection nameValue, Hashtable arguments)
        {
            IRuleServiceProvider ruleServiceProvider = RuleServiceProviderManager.GetRuleServiceProvider();
            IRuleRuntime ruleRuntime = ruleServiceProvider.RuleRuntime;
            IRuleSession ruleSessionObject = ruleRuntime.CreateRuleSession(nameValue, arguments, SessionCategory.Stateless);

            // Because the session was requested as Stateless and CreateRuleSession copies that
            // category onto it, this check passes.
            if (ruleSessionObject.SessionCategory == SessionCategory.Stateless)
            {
                IStatelessRuleSession statelessRuleSession = ruleSessionObject as IStatelessRuleSession;
                statelessRuleSession.ExecuteRules();
            }
        }

        /// <summary>
        /// 返回规则集列表
        /// </summary>
        internal static IList<IRuleSet> GetRuleSetList()
        {
            IRuleServiceProvider ruleServiceProvider = RuleServiceProviderManager.GetRuleServiceProvider();
            IRuleAdministrator ruleAdministrator = ruleServiceProvider.RuleAdministrator;
            // These are the registered sets themselves, not the filtered copies that sessions run.
            return ruleAdministrator.RuleSetList;
        }

        internal static string CreateEventName(string metadataName, string propertyName)
        {
            // Example: metadata Order and property Amount give AmountPropertyChangedEvent@Order.
            return string.Format("{0}PropertyChangedEvent@{1}", propertyName, metadataName);
        }
    }
}
