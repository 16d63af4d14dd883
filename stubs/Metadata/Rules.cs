// Stand-in for the host runtime's rule metadata: the rules that entity metadata declares.
using System.Collections.Generic;

namespace VALRELIO.Runtime.Metadata.Model.Entity.Rules
{
    public enum RunAt
    {
        BeforeSave
    }

    public interface IRuleInfo
    {
        string Name { get; }

        bool Enable { get; }

        string PropertyName { get; }

        /// <summary>
        /// Entries of the form "Event@Type".
        /// </summary>
        List<string> Events { get; }

        RunAt RunAt { get; }
    }

    /// <summary>
    /// Marks a rule that calculates a property's value.
    /// </summary>
    public interface ICalculationInfo
    {
    }

    public interface IExpressionCalculationRuleInfo : IRuleInfo, ICalculationInfo
    {
        /// <summary>
        /// Comma-separated property names, each optionally "Property@Type".
        /// </summary>
        string Dependency { get; }
    }

    public interface IAggregationRuleInfo : IRuleInfo, ICalculationInfo
    {
        string LinkPropertyName { get; }
    }

    public abstract class RuleInfo : IRuleInfo
    {
        private List<string> _events = new List<string>();

        public string Name { get; set; }

        public bool Enable { get; set; }

        public string PropertyName { get; set; }

        public List<string> Events
        {
            get { return _events; }
        }

        public RunAt RunAt { get; set; }
    }

    public class NotNullRuleInfo : RuleInfo
    {
    }

    public class ExpressionCalculationRuleInfo : RuleInfo, IExpressionCalculationRuleInfo
    {
        public string Dependency { get; set; }
    }

    public class AggregationRuleInfo : RuleInfo, IAggregationRuleInfo
    {
        public string LinkPropertyName { get; set; }
    }
}
