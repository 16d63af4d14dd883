/*
 * Plain holder that groups a provider name with the rule administrator and rule runtime to use.
 * RuleServiceProviderManager registers instances under that name. Both collaborators are assigned
 * from outside and stay null until then.
 */
namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleServiceProvider : IRuleServiceProvider
    {
        #region IRuleServiceProvider 成员

        /// <summary>
        /// Registration key used when no name is assigned.
        /// </summary>
        private string _ruleServiceProviderName = "defaultRuleServiceProvider";
        /// <summary>
        /// 返回规则集合的名称
        /// </summary>
        public string RuleServiceProviderName
        {
            set { _ruleServiceProviderName = value; }
            get { return _ruleServiceProviderName; }
        }

        private IRuleAdministrator _ruleAdministrator;
        /// <summary>
        /// 返回对规则集进行管理的IRuleAdministrator接口实现的实例。
        /// </summary>
        public IRuleAdministrator RuleAdministrator
        {
            set { _ruleAdministrator = value; }
            get { return _ruleAdministrator; }
        }


        private IRuleRuntime _ruleRuntime;
        /// <summary>
        /// 返回执行规则集的IRuleRuntime接口实现的实例。
        /// </summary>
        public IRuleRuntime RuleRuntime
        {
            set { _ruleRuntime = value; }
            get { return _ruleRuntime; }
        }
        #endregion
    }
}
