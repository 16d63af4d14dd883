using System.Collections.Generic;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则集的管理类
    /// </summary>
    internal interface IRuleAdministrator
    {
        /// <summary>
        /// 规则集的关键字的集合
        /// </summary>
        IList<string> RuleSetKeyList { get; }

        /// <summary>
        /// 规则集对象的集合
        /// </summary>
        IList<IRuleSet> RuleSetList { get; }

        /// <summary>
        /// 规则集提供者
        /// </summary>
        IRuleSetProvider RuleSetProvider { get; set; }

        /// <summary>
        /// 删除一个规则集
        /// </summary>
        /// <param name="key">规则集对象的关键字</param>
        void DeregisterRuleSet(string key);

        /// <summary>
        /// 通过规则集的关键字得到规则集
        /// </summary>
        /// <param name="key">规则集的关键字</param>
        /// <returns>返回规则集</returns>
        IRuleSet GetRuleSet(string key);

        /// <summary>
        /// 注册规则集
        /// </summary>
        /// <param name="key">规则集的关键字</param>
        /// <param name="ruleSet">规则集</param>
        void RegisterRuleSet(string key, IRuleSet ruleSet);

        /// <summary>
        /// 初始化
        /// </summary>
        void Initialization();
    }
}
