using VALRELIO.Runtime.DataObject.Entity;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 验证错误的类型
    /// </summary>
    public enum ValidationType
    {
        /// <summary>
        /// 错误
        /// </summary>
        Error,

        /// <summary>
        /// 提示
        /// </summary>
        Informational
    }
}
