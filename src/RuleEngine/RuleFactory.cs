/*
 * Builds a rule's condition and action from metadata rule info. Initialization scans types through
 * RuntimeResolver for RuleActionAttribute. It maps the metadata type named by each attribute's
 * alias to the attributed action type. CreateRuleAction looks up the metadata object's runtime
 * type in that map and instantiates the mapped action with the metadata object as its only
 * constructor argument. Initialization must run first, because the map is null until then.
 */
using System;
using System.Collections.Generic;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;


namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则工厂类
    /// </summary>
    internal class RuleFactory
    {
        /// <summary>
        /// 根据规则类型，生成规则中的条件
        /// </summary>
        /// <returns>规则中的条件</returns>
        public static ICondition CreateCondition(VALRELIO.Runtime.Metadata.Model.Entity.Rules.IRuleInfo metadataRuleInfo)
        {
            // The metadata is ignored; every rule gets a TrueCondition.
            return new TrueCondition();
        }

        #region 创建规则中的动作

        /// <summary>
        /// 根据规则类型，生成规则中的动作
        /// </summary>
        public static IRuleAction CreateRuleAction(VALRELIO.Runtime.Metadata.Model.Entity.Rules.IRuleInfo metadataRuleInfo)
        {

            IRuleAction ruleAction = null;
            if (metadataRuleInfo != null)
            {
                Type metadataRuleInfoType = metadataRuleInfo.GetType();
                // Lookup is by exact runtime type, so a subclass of a mapped metadata type finds
                // no entry and yields null.
                if (_dictMetadataRule.ContainsKey(metadataRuleInfoType))
                {
                    Type ruleActionType = _dictMetadataRule[metadataRuleInfoType];
                    try
                    {
                        // A constructor failure is swallowed, and an object that is not an
                        // IRuleAction becomes null through as. Callers get null in both cases, as
                        // they do for null or unmapped input.
                        ruleAction = Activator.CreateInstance(ruleActionType, new object[] { metadataRuleInfo }) as IRuleAction;
                    }
                    catch
                    {
                    }
                }
            }
            return ruleAction;
        }
        #endregion

        private static Dictionary<Type, Type> _dictMetadataRule;

        public static void Initialization()
        {
            RuleActionInitialization();
        }

        /// <summary>
        /// 规则动作初始化
        /// </summary>
        private static void RuleActionInitialization()
        {
            // The map is recreated on each call, so earlier mappings are dropped.
            _dictMetadataRule = new Dictionary<Type, Type>();

            string assemblyName = "VALRELIO.Runtime.Metadata";
            RuntimeResolver.ResolveRuntimeTypes("VALRELIO.Runtime.Rule", new RuntimeResolver.IfDefinedAttributeThenDoAction<RuleActionAttribute>((t, attr) =>
            {
                // The alias is joined with the metadata assembly into an assembly-qualified name,
                // such as X.Y giving "X.Y,VALRELIO.Runtime.Metadata". Names that do not resolve
                // are skipped.
                Type metadataType = Type.GetType(string.Format("{0},{1}", attr.Alias, assemblyName));
                if (metadataType != null)
                {
                    // Dictionary.Add throws if two action types name the same metadata type.
                    _dictMetadataRule.Add(metadataType, t);
                }
            }));
        }
    }
}
