/*
 * Runtime form of one metadata rule. It holds the rule's name, category and owning set, the
 * property it targets, the properties and rules it depends on, and the "Event@Type" names it
 * reacts to. Run builds a condition from the metadata rule and evaluates it. When the condition
 * holds, Run executes the action built for the rule, which adds its findings to the shared result
 * collection. A disabled rule does nothing.
 */
using System.Collections.Generic;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class VALRELIORule
    {
        #region 全局变量

        private bool _enable;
        private string _sourcePropertyName;
        private List<string> _dependencyRuleNames = new List<string>();
        /// <summary>
        /// Plain property names, after RuleSetProvider has stripped any "@" suffix.
        /// </summary>
        private List<string> _dependencyPropertyNames = new List<string>();
        /// <summary>
        /// Filled by RuleSetProvider and read by EventCenterUtility, which registers this rule with
        /// one broker per name.
        /// </summary>
        private List<string> _eventNames = new List<string>();

        #endregion

        #region 公开属性

        public IRuleInfo MetadataRuleInfo { set; get; }

        public void Run(RuleContext context, ValidationResultCollection result)
        {
            if (_enable)
            {
                // The condition and the action are created anew from the metadata on every run;
                // nothing is cached on the rule.
                ICondition condition = RuleFactory.CreateCondition(MetadataRuleInfo);

                if (condition.Evaluate(context))
                {
                    IRuleAction action = RuleFactory.CreateRuleAction(MetadataRuleInfo);

                    // When no action is created, the run ends without adding anything to the
                    // results.
                    if (action != null)
                    {
                        action.Excute(context, result);
                    }
                }
            }
        }

        public IMultilingualField Alias { set; get; }

        public string RuleName { get; set; }

        /// <summary>
        /// Back-reference to the set that owns this rule, assigned when RuleSetProvider builds it.
        /// </summary>
        public IRuleSet RuleSet { set; get; }

        public IMultilingualField Description { set; get; }

        /// <summary>
        /// 依赖的规则名
        /// </summary>
        public List<string> DependencyRuleNames
        {
            get
            {
                return _dependencyRuleNames;
            }
            set
            {
                _dependencyRuleNames = value;
            }
        }

        public bool Enable { set { _enable = value; } get { return _enable; } }

        public RuleCategory RuleCategory { get; set; }

        public List<string> DependencyPropertyNames
        {
            get
            {
                return _dependencyPropertyNames;
            }
            set
            {
                _dependencyPropertyNames = value;
            }
        }

        public string SourcePropertyName
        {
            get
            {
                return _sourcePropertyName;
            }
            set
            {
                _sourcePropertyName = value;
            }
        }

        public List<string> EventNames
        {
            get
            {
                return _eventNames;
            }
            set
            {
                _eventNames = value;
            }
        }

        #endregion
    }
}
