namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 永远并且成真
    /// </summary>
    internal class TrueCondition : ICondition
    {
        #region ICondition Members
        /// <summary>
        /// 计算条件
        /// </summary>
        public bool Evaluate(RuleContext context)
        {
            // Always return true
            return true;
        }

        #endregion
    }
}
