/*
 * Builds the rule set for one persistent entity from its metadata and names it after the entity's
 * full name. Inherited rules are added first, then the entity's own rules. For each level it adds
 * not-null rules for required properties and then the declared rules, and a rule whose name
 * already exists replaces the earlier one. Every event attached to a rule is rewritten to
 * "Event@TypeName" using the derived type. Calculation-style rules also gain events for the
 * properties they depend on or link to. The finished set is sorted.
 */
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;
using System;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleSetProvider : IRuleSetProvider
    {
        #region IRuleSetProvider 成员

        /// <summary>
        /// 根据Metadata 构建规则集合
        /// param 是Metadata 实体
        /// return 规则集合
        /// </summary>
        public IRuleSet CreateRuleSet(object param)
        {
            IRuleSet ruleSet = null;
            // Any argument that is not a persistent entity yields null, which RuleAdministrator
            // treats as no rule set.
            IPersistentEntityInfo entityInfo = param as IPersistentEntityInfo;

            if (entityInfo != null)
            {
                ruleSet = new RuleSet();
                ruleSet.RuleSetName = entityInfo.FullName;
                //注册父类的规则
                CreateParentRules(entityInfo.FullName, entityInfo.ParentEntity, ruleSet);
                // 创建非空属性规则
                CreateNotNullRules(entityInfo.FullName, entityInfo, ruleSet);
                CreateRules(entityInfo.FullName, entityInfo.Rules, ruleSet);
                ruleSet.Sort();
            }
            return ruleSet;
        }

        #endregion

        #region 创建规则

        /// <summary>
        /// 创建非空属性的规则
        /// </summary>
        /// <param name="typeName">类型名</param>
        /// <param name="entityInfo">持久实体类</param>
        /// <param name="ruleSet">规则集</param>
        private void CreateNotNullRules(string typeName, IPersistentEntityInfo entityInfo, IRuleSet ruleSet)
        {
            foreach (IPropertyInfo propertyInfo in entityInfo.Properties)
            {
                // Only required, non-key, non-collection properties get a not-null rule.
                if (!propertyInfo.IsNullable && !propertyInfo.IsKey && !propertyInfo.DataType.IsCollection)
                {
                    NotNullRuleInfo ruleInfo = new NotNullRuleInfo();
                    ruleInfo.Enable = true;
                    ruleInfo.RunAt = RunAt.BeforeSave;
                    ruleInfo.PropertyName = propertyInfo.Name;
                    // The name uses the entity that declares the property, while the events use
                    // typeName. So a parent's property yields "rule_Parent_Prop" in the child's
                    // set, with events "BeforeInsert@Child" and "BeforeUpdate@Child". A declared
                    // rule with the same name later replaces it through CreateRule.
                    ruleInfo.Name = "rule_" + entityInfo.FullName + "_" + propertyInfo.Name;
                    ruleInfo.Events.Add(string.Format(_formatString, _beforeInsertEventName, typeName));
                    ruleInfo.Events.Add(string.Format(_formatString, _beforeUpdateEventName, typeName));
                    CreateRule(typeName, ruleInfo, ruleSet);
                }
            }
        }

        /// <summary>
        /// 创建父类的规则
        /// </summary>
        /// <param name="typeName">类型名</param>
        /// <param name="entityInfo">持久实体类</param>
        /// <param name="ruleSet">规则集</param>
        private void CreateParentRules(string typeName, IPersistentEntityInfo entityInfo, IRuleSet ruleSet)
        {
            // Rules are registered under the derived type name so that the derived entity's events
            // trigger them. Farther ancestors are processed first, so a same-named rule on a
            // nearer ancestor overrides the farther one.
            if (entityInfo != null)
            {
                if (entityInfo.ParentEntity != null) //判断是否是子类，递归调用本身
                {
                    CreateParentRules(typeName, entityInfo.ParentEntity, ruleSet);
                }
                //统计父类非空的属性

                CreateNotNullRules(typeName, entityInfo, ruleSet);

                //创建父类的规则
                CreateRules(typeName, entityInfo.Rules, ruleSet);
            }
        }

        private void CreateRule(string typeName, IRuleInfo ruleInfo, IRuleSet ruleSet)
        {
            Type calculationInfoType = typeof(ICalculationInfo);
            RuleCategory ruleCategory;
            // -1 is the "not found" result of List.FindIndex.
            int ruleIndex = -1;

            // Anything implementing ICalculationInfo becomes a calculation rule; every other rule
            // becomes a constraint.
            if (calculationInfoType.IsInstanceOfType(ruleInfo))
            {
                ruleCategory = RuleCategory.Calculation;
            }
            else
            {
                ruleCategory = RuleCategory.Constraint;
            }

            // 查看规则是否存在，如果已经存在，就要做覆盖
            ruleIndex = ruleSet.RuleList.FindIndex(
                 delegate(VALRELIORule p)
                 {
                     return p.RuleName == ruleInfo.Name;
                 }
            );

            // 如果已经存在，就做覆盖，不存在就添加
            if (ruleIndex != -1)
            {
                // Replacing in place keeps the earlier rule's position in RuleList; the final
                // order is settled by Sort in CreateRuleSet.
                ruleSet.RuleList[ruleIndex] = CreateVALRELIORule(typeName, ruleInfo, ruleCategory, ruleSet);
            }
            else
            {
                ruleSet.AddRule(CreateVALRELIORule(typeName, ruleInfo, ruleCategory, ruleSet));
            }
        }

        private void CreateRules(string typeName, MetadataList<IRuleInfo> ruleInfos, IRuleSet ruleSet)
        {
            if (ruleInfos != null)
            {
                foreach (IRuleInfo ruleInfo in ruleInfos)
                {
                    CreateRule(typeName, ruleInfo, ruleSet);
                }
            }
        }

        private void FormatEventName(string typeName, VALRELIORule valrelioRule, IRuleInfo ruleInfo)
        {
            if (ruleInfo.Events != null)
            {
                string[] splitResult = null;
                foreach (string eventName in ruleInfo.Events)
                {
                    // Only two-part names are kept. The metadata's type part is discarded and
                    // replaced by typeName, so "BeforeSave@Parent" on an inherited rule becomes
                    // "BeforeSave@Child". Names without "@", or with more than two parts, are
                    // dropped.
                    splitResult = eventName.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                    if (splitResult != null && splitResult.Length == 2)
                    {
                        AddEventName(splitResult[0] + "@" + typeName, valrelioRule);
                    }
                }
            }
        }

        private void AddEventName(string eventName, VALRELIORule valrelioRule)
        {
            // Deduplicates names, so that EventCenterUtility does not add this rule twice to one
            // event's broker.
            if (!valrelioRule.EventNames.Contains(eventName))
            {
                valrelioRule.EventNames.Add(eventName);
            }
        }

        private VALRELIORule CreateVALRELIORule(string typeName, IRuleInfo ruleInfo, RuleCategory ruleCategory, IRuleSet ruleSet)
        {
            VALRELIORule valrelioRule = new VALRELIORule();

            valrelioRule.RuleCategory = ruleCategory;
            valrelioRule.RuleName = ruleInfo.Name;
            valrelioRule.Enable = ruleInfo.Enable;
            valrelioRule.MetadataRuleInfo = ruleInfo;
            valrelioRule.RuleSet = ruleSet;
            valrelioRule.SourcePropertyName = ruleInfo.PropertyName;

            FormatEventName(typeName, valrelioRule, ruleInfo);

            if (ruleInfo is IExpressionCalculationRuleInfo)
            {
                IExpressionCalculationRuleInfo expressionCalcRuleInfo = (IExpressionCalculationRuleInfo)ruleInfo;
                // Dependency is a comma-separated list. An entry of the form "Prop@X" is reduced
                // to "Prop" and adds the event RuleUtility.CreateEventName builds for that
                // property on typeName; entries without "@" stay as given and add no event. E.g.
                // "Price@A,Qty" gives ["Price", "Qty"] plus one extra event.
                if (!string.IsNullOrEmpty(expressionCalcRuleInfo.Dependency))
                {
                    valrelioRule.DependencyPropertyNames = new List<string>(
                        expressionCalcRuleInfo.Dependency.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        );

                    string[] splitResult = null;
                    for (int i = 0; i < valrelioRule.DependencyPropertyNames.Count; i++)
                    {
                        splitResult = valrelioRule.DependencyPropertyNames[i].Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splitResult != null && splitResult.Length == 2)
                        {
                            valrelioRule.DependencyPropertyNames[i] = splitResult[0];
                            AddEventName(RuleUtility.CreateEventName(typeName, splitResult[0]), valrelioRule);
                        }
                    }
                }
            }
            else if (ruleInfo is IAggregationRuleInfo)
            {
                IAggregationRuleInfo aggregationRuleInfo = (IAggregationRuleInfo)ruleInfo;
                // Aggregation rules listen for the event that RuleUtility.CreateEventName builds
                // from the link property on typeName.
                AddEventName(RuleUtility.CreateEventName(typeName, aggregationRuleInfo.LinkPropertyName), valrelioRule);
            }

            return valrelioRule;
        }

        #endregion

        #region 私有变量

        private string _formatString = "{0}@{1}";
        private string _beforeInsertEventName = "BeforeInsert";
        private string _beforeUpdateEventName = "BeforeUpdate";

        #endregion
    }
}
