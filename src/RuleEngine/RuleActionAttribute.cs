using System;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则动作all alias
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = false,
        Inherited = false)]
    internal class RuleActionAttribute : Attribute
    {
        /// <summary>
        /// Alias under which a rule action class is known. The attribute allows only one per class
        /// or enum and is not inherited.
        /// </summary>
        private string _alias;

        /// <summary>
        /// 规则动作别名
        /// </summary>
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        /// <summary>
        /// Initializes a new instance of the RuleActionAttribute class
        /// </summary>
        public RuleActionAttribute(string alias)
        {
            _alias = alias;
        }
    }
}
