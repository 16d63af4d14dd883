/*
 * Holds one event name and the rule-set-to-rule-names collection that EventCenterUtility builds.
 * On DoEvent it hands that collection, together with the event argument table, to
 * RuleUtility.ExecuteRule.
 */
using System.Collections;
using System.Collections.Specialized;
using VALRELIO.Runtime.RuleEngine;

namespace VALRELIO.Runtime.Event
{
    internal class RuleEventBroker : IRuleEventBroker
    {
        private string _eventPattern;
        private NameValueCollection _associationRules;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="eventPattern">事件名。</param>
        public RuleEventBroker(string eventPattern, NameValueCollection associationRules)
        {
            _eventPattern = eventPattern;
            _associationRules = associationRules;
        }

        #region IEventBroker 成员

        /// <summary>
        /// 事件名。
        /// </summary>
        public string EventPattern
        {
            get { return _eventPattern; }
        }

        public NameValueCollection AssociationRules
        {
            get
            {
                return _associationRules;
            }
        }

        public void DoEvent(Hashtable argument)
        {
            // Skips the rule engine entirely when no rule is associated with the event.
            if (_associationRules.Count > 0)
            {
                RuleUtility.ExecuteRule(_associationRules, argument);
            }
        }

        #endregion
    }
}
