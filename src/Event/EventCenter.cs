/*
 * Routes a rule event to the broker registered for its metadata type and event name. It reads the
 * names from the argument table, asks EventCenterUtility for the broker and runs it. A missing
 * event name or an unregistered type/event pair means the call does nothing.
 */
using System.Collections;
using VALRELIO.Runtime.RuleEngine;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Event;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Metadata.Model;

namespace VALRELIO.Runtime.Event
{
    public class EventCenter : IEventCenter
    {
        /// <summary>
        /// Created eagerly; the private constructor makes this the only instance, handed out
        /// through Instance.
        /// </summary>
        private static readonly IEventCenter _instance= new EventCenter();

        #region 公开属性

        /// <summary>
        /// 获取事件中心实例
        /// </summary>
        public static IEventCenter Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region 构造函数

        private EventCenter() { }
        #endregion

        #region IEventCenter 成员

        public void NotifyEvent(object sender, Hashtable argument)
        {
            // The table is built by RuleEventSubscriber.DoEvent, and the event name there is
            // already in the combined "Event@Type" form.
            string eventName = argument[RuleEventSubscriber.EVENT_NAME] as string;
            string typeName = argument[RuleEventSubscriber.METADATA_NAME] as string;
            if (!string.IsNullOrEmpty(eventName))
            {
                // Brokers exist only after EventCenterUtility.Initialization has run; before that,
                // every lookup misses.
                IEventBroker broker = EventCenterUtility.GetEventBroker(typeName, eventName);
                if (broker != null)
                {
                    broker.DoEvent(argument);
                }
            }
        }

        #endregion
    }
}
