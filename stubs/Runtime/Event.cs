// Stand-in for the host runtime's event engine: subscribers by name and pattern, and the publish
// call that the runtime makes for an entity event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VALRELIO.Runtime.Biz.Event
{
    public class VALRELIOEventArgs : EventArgs
    {
        /// <summary>
        /// The event's name, such as BeforeInsert.
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// The full name of the entity type that raised the event.
        /// </summary>
        public string MetadataName { get; set; }

        /// <summary>
        /// The event's arguments by name.
        /// </summary>
        public Hashtable RuntimeArgs { get; set; }

        public object Sender { get; set; }
    }

    public abstract class AbstractEventSubscriber
    {
        public abstract void DoEvent(VALRELIOEventArgs args);
    }
}

namespace VALRELIO.Runtime.Biz.Event.Engine
{
    public static class EventEngine
    {
        private static readonly Dictionary<string, KeyValuePair<Regex, AbstractEventSubscriber>> _subscribers =
            new Dictionary<string, KeyValuePair<Regex, AbstractEventSubscriber>>();

        /// <summary>
        /// Subscribes to the events whose "Event@Type" matches the pattern, in which "*" matches any
        /// text. A subscriber of the same name is replaced.
        /// </summary>
        public static void Subscribe(string name, string pattern, AbstractEventSubscriber subscriber)
        {
            Regex regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$");
            lock (_subscribers)
            {
                _subscribers[name] = new KeyValuePair<Regex, AbstractEventSubscriber>(regex, subscriber);
            }
        }

        /// <summary>
        /// Hands the event to each matching subscriber; a subscriber's exception reaches the caller.
        /// </summary>
        public static void Publish(object sender, string metadataName, string eventName, Hashtable runtimeArgs)
        {
            List<KeyValuePair<Regex, AbstractEventSubscriber>> subscribers;
            lock (_subscribers)
            {
                subscribers = new List<KeyValuePair<Regex, AbstractEventSubscriber>>(_subscribers.Values);
            }
            foreach (KeyValuePair<Regex, AbstractEventSubscriber> item in subscribers)
            {
                if (item.Key.IsMatch(eventName + "@" + metadataName))
                {
                    item.Value.DoEvent(new VALRELIOEventArgs
                    {
                        EventName = eventName,
                        MetadataName = metadataName,
                        RuntimeArgs = runtimeArgs,
                        Sender = sender
                    });
                }
            }
        }
    }
}
