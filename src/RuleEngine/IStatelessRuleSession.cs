using VALRELIO.Runtime.DataObject.Entity;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 表示无状态的规则会话
    /// </summary>
    internal interface IStatelessRuleSession : IRuleSession
    {
        /// <summary>
        /// 执行无状态的规则集
        /// </summary>
        void ExecuteRules();
    }

}
