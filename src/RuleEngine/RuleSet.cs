/*
 * Named, ordered list of rules with add, find and remove by rule name. Sort places calculation
 * rules after the rules whose SourcePropertyName they list in DependencyPropertyNames, then
 * appends constraint rules. GetIndex walks those dependencies recursively and collects their
 * indices. InnerSort uses the largest collected index to swap a dependency forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则集
    /// </summary>
    internal class RuleSet : IRuleSet
    {
        /// <summary>
        /// 规则集名字
        /// </summary>
        public string RuleSetName { get; set; }

        /// <summary>
        /// 规则集描述
        /// </summary>
        public string Description { get; set; }

        private List<VALRELIORule> _ruleList = new List<VALRELIORule>();

        /// <summary>
        /// 规则集内的规则列表
        /// </summary>
        public List<VALRELIORule> RuleList
        {
            // Returns the live list, so changes through it alter the set directly.
            get { return _ruleList; }
        }

        /// <summary>
        /// 增加规则
        /// </summary>
        /// <param name="rule">需要增加的规则</param>
        public void AddRule(VALRELIORule rule)
        {
            // A rule whose name is already present is ignored, keeping names unique; the first
            // rule added with a name wins.
            if (!_ruleList.Exists(p => { return p.RuleName == rule.RuleName; }))
            {
                _ruleList.Add(rule);
            }
        }

        public int GetRuleIndex(string ruleName)
        {
            // Returns -1 when no rule has that name. The comparison is ordinal and case-sensitive.
            return _ruleList.FindIndex(p => { return p.RuleName == ruleName; });
        }

        public void RemoveRule(string ruleName)
        {
            int rulePosition = GetRuleIndex(ruleName);
            if (rulePosition != -1)
            {
                _ruleList.RemoveAt(rulePosition);
            }
        }

        public VALRELIORule GetRule(int index)
        {
            // Throws ArgumentOutOfRangeException outside 0 to Count-1.
            return _ruleList[index];
        }

        /// <summary>
        /// Adds to index the positions of rules whose SourcePropertyName matches a dependency of
        /// listItem, then follows their dependencies in turn.
        /// </summary>
        private void GetIndex(List<VALRELIORule> list, VALRELIORule listItem, List<int> index, string sourcePropertyName)
        {
            if (listItem.DependencyPropertyNames != null && listItem.DependencyPropertyNames.Count > 0)
            {
                foreach (string propertyName in listItem.DependencyPropertyNames)
                {
                    int targetIndex = list.FindIndex(p => { return p.SourcePropertyName == propertyName; });
                    if (targetIndex != -1)
                    {
                        // A position reached a second time throws unless that rule's source
                        // property is the one the walk started from.
                        if (index.Contains(targetIndex))
                        {
                            if (list[targetIndex].SourcePropertyName != sourcePropertyName)
                            {
                                throw new Exception("实体" + RuleSetName + "规则存在循环依赖");
                            }
                        }
                        else
                        {
                            index.Add(targetIndex);
                            GetIndex(list, list[targetIndex], index, sourcePropertyName);
                        }
                    }
                }
            }
        }

        private void InnerSort(List<VALRELIORule> listRule)
        {
            VALRELIORule temp = null;
            List<int> listTempIndex = new List<int>();
            int maxIndex = 0;
            for (int count = 0; count < listRule.Count; count++)
            {
                listTempIndex = new List<int>();

                // The walk starts fresh for each position, using the source property of the rule
                // currently there.
                GetIndex(listRule, listRule[count], listTempIndex, listRule[count].SourcePropertyName);
                if (listTempIndex.Count > 0)
                {
                    maxIndex = listTempIndex.Max();
                    // Example: [A depends on p, B has source p]. At 0, A's dependency is at 1, so
                    // they swap to [B, A]. The count-- rechecks position 0, which now holds B with
                    // no dependencies. At 1, A's dependency is at 0, which is not greater than 1,
                    // so nothing moves.
                    if (maxIndex > count)
                    {
                        temp = listRule[maxIndex];
                        listRule[maxIndex] = listRule[count];
                        listRule[count] = temp;
                        // Stepping back rechecks the rule just swapped into this position before
                        // moving on.
                        count--;
                    }
                }
            }
        }

        /// <summary>
        /// 排序规则集
        /// </summary>
        public void Sort()
        {
            // Only Calculation and Constraint rules are kept; rules of any other category, such as
            // All, are not put back into _ruleList.
            List<VALRELIORule> listCalculationRule = _ruleList.Where(p => p.RuleCategory == RuleCategory.Calculation).ToList();
            List<VALRELIORule> listConstraintRule = _ruleList.Where(p => p.RuleCategory == RuleCategory.Constraint).ToList();

            // Constraint rules keep their original relative order because only the calculation
            // list is reordered.
            InnerSort(listCalculationRule);

            _ruleList.Clear();
            foreach (var item in listCalculationRule)
            {
                _ruleList.Add(item);
            }
            foreach (var item in listConstraintRule)
            {
                _ruleList.Add(item);
            }
        }
    }
}
