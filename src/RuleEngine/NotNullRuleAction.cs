/*
 * Checks one not-null rule against the entity of a rule context. The action is built from a
 * NotNullRuleInfo. Excute reads the entity through the context and adds one ValidationResult to
 * the collection it is handed when the rule's property holds null. That result names the context's
 * event, the rule and the property.
 */
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 非空规则的动作
    /// </summary>
    [RuleAction("VALRELIO.Runtime.Metadata.Model.Entity.Rules.NotNullRuleInfo")]
    internal class NotNullRuleAction : IRuleAction
    {
        private NotNullRuleInfo _ruleInfo;

        public NotNullRuleAction(NotNullRuleInfo ruleInfo)
        {
            _ruleInfo = ruleInfo;
        }

        #region IRuleAction 成员

        /// <summary>
        /// Adds a result when the rule's property of the entity holds null.
        /// </summary>
        public void Excute(RuleContext context, ValidationResultCollection validationResult)
        {
            IEntity entity = (IEntity)context.GetEntityObject();
            // Only null fails the rule, so an empty string passes. If the context's object is not
            // an IEntity, the cast above throws InvalidCastException.
            if (entity.GetValue(_ruleInfo.PropertyName) == null)
            {
                validationResult.AddValidationResult(new ValidationResult(
                    "属性" + _ruleInfo.PropertyName + "不能为空", context.EventName, _ruleInfo.Name, _ruleInfo.PropertyName));
            }
        }

        #endregion
    }
}
