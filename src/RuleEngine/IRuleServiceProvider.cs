namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则引擎的服务提供者
    /// </summary>
    internal interface IRuleServiceProvider
    {
        /// <summary>
        /// Name under which the provider is identified.
        /// </summary>
        string RuleServiceProviderName { get; set; }

        /// <summary>
        /// 规则集的管理类
        /// </summary>
        IRuleAdministrator RuleAdministrator { get; set; }

        /// <summary>
        /// 规则引擎的运行时类（对外提供的基本接口）
        /// </summary>
        IRuleRuntime RuleRuntime { get; set; }
    }
}
