/*
 * Rule kinds; RuleSet.Sort orders Calculation rules by dependency and places Constraint rules
 * after them.
 */
using System;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则类型
    /// </summary>
    [Serializable]
    public enum RuleCategory
    {
        All = 0,
        Calculation = 1,
        Constraint = 2
    }
}
