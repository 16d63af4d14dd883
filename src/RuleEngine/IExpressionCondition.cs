namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 验证规则的条件为表达式
    /// </summary>
    internal interface IExpressionCondition:ICondition
    {
        /// <summary>
        /// 验证规则的表达式
        /// </summary>
        string Expression { get; set; }
    }
}
