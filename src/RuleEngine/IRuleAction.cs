/*
 * The action a rule performs, given the rule context and a shared collection that gathers
 * validation results.
 */
using VALRELIO.Runtime.DataObject.Entity;

namespace VALRELIO.Runtime.RuleEngine
{
    public interface IRuleAction
    {
        /// <summary>
        /// 执行动作
        /// </summary>
        void Excute(RuleContext context, ValidationResultCollection validationResult);
    }
}
