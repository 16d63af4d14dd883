using System.Collections.Generic;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则集
    /// </summary>
    internal interface IRuleSet
    {
        /// <summary>
        /// 规则集名字
        /// </summary>
        string RuleSetName { get; set; }

        /// <summary>
        /// 规则集描述
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// 规则集内的规则列表
        /// </summary>
        List<VALRELIORule> RuleList { get; }

        /// <summary>
        /// 增加规则
        /// </summary>
        /// <param name="rule">需要增加的规则</param>
        void AddRule(VALRELIORule rule);

        /// <summary>
        /// 得到规则的位置
        /// </summary>
        /// <param name="ruleName">规则的名字</param>
        /// <returns>规则在规则集中的位置</returns>
        int GetRuleIndex(string ruleName);

        /// <summary>
        /// 得到规则
        /// </summary>
        /// <param name="index">规则的位置</param>
        /// <returns>规则</returns>
        VALRELIORule GetRule(int index);

        /// <summary>
        /// 删除规则
        /// </summary>
        /// <param name="ruleName">规则的名字</param>
        void RemoveRule(string ruleName);

        /// <summary>
        /// 排序规则集
        /// </summary>
        void Sort();
    }
}
