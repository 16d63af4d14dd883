namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// The numeric values are set explicitly; keep them when adding members.
    /// </summary>
    internal enum SessionCategory
    {
        Stateful=0,
        /// <summary>
        /// The only category that RuleUtility.ExecuteRule creates and runs.
        /// </summary>
        Stateless=1
    }

    /// <summary>
    /// 规则会话的基础接口
    /// </summary>
    internal interface IRuleSession
    {
        /// <summary>
        /// 上下文
        /// </summary>
        RuleContext Context { get; set; }

        /// <summary>
        /// 规则会话的类型
        /// </summary>
        SessionCategory SessionCategory { get; set; }

        /// <summary>
        /// 释放有状态的规则会话
        /// </summary>
        void Release();
    }
}
