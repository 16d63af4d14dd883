namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则集提供者
    /// </summary>
    internal interface IRuleSetProvider
    {
        /// <summary>
        /// 创建规则集对象
        /// </summary>
        /// <param name="param">需要的条件浏览</param>
        IRuleSet CreateRuleSet(object param);
    }
}
