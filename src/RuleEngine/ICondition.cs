namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则的条件
    /// 原则上一个动作对应一个条件，但是一个条件允许对应多个动作
    /// </summary>
    internal interface ICondition
    {
        /// <summary>
        /// 条件是否成立
        /// </summary>
        /// <param name="context">规则上下文</param>
        bool Evaluate(RuleContext context);
    }
}
