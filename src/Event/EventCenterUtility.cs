/*
 * Builds and holds, in static tables, one broker per rule set, keyed by rule set name. Each of
 * these brokers maps event names to rule brokers that list the rules to run. Initialization must
 * run once before any lookup: it takes the rule sets returned by RuleUtility and wires every event
 * of every rule. While wiring, it also records, per "Event@Type" key, the name of the event
 * argument that carries the entity or its key. GetEventBroker serves EventCenter.NotifyEvent, and
 * GetEntityOrKey serves RuleEventSubscriber when it picks the argument to forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections.Specialized;
using VALRELIO.Runtime.RuleEngine;
using VALRELIO.Runtime.Metadata.Model.Event;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Metadata.Model;

namespace VALRELIO.Runtime.Event
{
    public class EventCenterUtility
    {
        #region 全局变量

        /// <summary>
        /// 缓存事件
        /// </summary>
        private static Hashtable _hashtable = new Hashtable();

        /// <summary>
        /// Maps "EventName@RuleSetName" to the name of the event argument marked as holding the
        /// entity or its key. It is filled by InnerEventBroker.CacheEventInfo and shared across all
        /// rule sets.
        /// </summary>
        private static Hashtable _eventHashtable = new Hashtable();

        #endregion

        #region 构造函数

        public EventCenterUtility() { }
        #endregion

        #region 公开方法

        public static void Initialization()
        {
            IList<IRuleSet> ruleSetList = RuleUtility.GetRuleSetList();

            InnerEventBroker broker;
            foreach (IRuleSet ruleSet in ruleSetList)
            {
                broker = new InnerEventBroker(ruleSet);
                broker.Initialization();
                // Hashtable.Add throws on a duplicate rule set name. Because the table is never
                // cleared, running Initialization a second time throws for the same reason.
                _hashtable.Add(ruleSet.RuleSetName, broker);
            }
        }
        #endregion

        #region 内部方法

        internal static IEventBroker GetEventBroker(string typeName, string eventName)
        {
            // Two-level lookup: first the rule set by type name, then the rule broker by event
            // name inside it. A miss at either level returns null.
            InnerEventBroker broker = _hashtable[typeName] as InnerEventBroker;
            if (broker != null)
            {
                return broker.GetEventBroker(eventName);
            }
            return null;
        }

        internal static string GetEntityOrKey(string eventName)
        {
            object result = _eventHashtable[eventName];
            if (result == null)
            {
                return null;
            }
            return result.ToString();
        }

        #endregion

        #region 私有类

        /// <summary>
        /// Per-rule-set table from event name to RuleEventBroker. There is one broker per distinct
        /// event, and it accumulates every rule of the set that listens to that event.
        /// </summary>
        private class InnerEventBroker
        {
            public const string ENTITY_OR_ID_MARK_KEY = "__IsEntityOrIdMark";

            #region 全局变量

            private IRuleSet _ruleSet;
            private Hashtable _hashtable = new Hashtable();

            #endregion

            #region 构造函数

            public InnerEventBroker(IRuleSet ruleSet)
            {
                _ruleSet = ruleSet;
            }
            #endregion

            #region 对外方法

            public IEventBroker GetEventBroker(string eventName)
            {
                return _hashtable[eventName] as IEventBroker;
            }

            public void Initialization()
            {
                IEventInfo[] eventInfos = null;
                // The rule set name doubles as the metadata object name, since RuleSetProvider
                // sets it from the entity's FullName.
                IPersistentEntityInfo entityMetadata = MetadataEngineFactory.Engine.GetObject(_ruleSet.RuleSetName) as IPersistentEntityInfo;
                eventInfos = entityMetadata.GetAllEvents();

                foreach (VALRELIORule rule in _ruleSet.RuleList)
                {
                    foreach (string eventName in rule.EventNames)
                    {
                        CreateEventBroker(rule, eventName, eventInfos);
                    }
                }
            }
            #endregion

            #region 对内方法

            private bool IsEntityOrKey(IArgumentInfo arg)
            {
                // Only an argument whose extension data holds the mark, with a value bool.TryParse
                // reads as true, counts. An absent, unparsable or false mark gives false.
                if (arg.ExtData.HasExtendData(ENTITY_OR_ID_MARK_KEY))
                {
                    string value = arg.ExtData.GetValue(ENTITY_OR_ID_MARK_KEY);
                    bool result;
                    if (bool.TryParse(value, out result))
                    {
                        return result;
                    }
                }
                return false;
            }

            private void CacheEventInfo(string eventName,IEventInfo[] eventInfos)
            {
                string[] eventSplitResult = eventName.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

                if (eventSplitResult != null && eventSplitResult.Length == 2)
                {
                    IEventInfo eventInfo = eventInfos.FirstOrDefault(p => p.Name == eventSplitResult[0]);
                    if (eventInfo != null && eventInfo.Arguments != null)
                    {
                        // The key uses the rule set name rather than the type part of the event
                        // name. These agree because RuleSetProvider rewrites event names with the
                        // rule set's own type name.
                        string key = eventInfo.Name + "@" + _ruleSet.RuleSetName;
                        bool eorId;
                        foreach (IArgumentInfo arg in eventInfo.Arguments)
                        {
                            eorId = IsEntityOrKey(arg);
                            if (eorId)
                            {
                                // A marked AnyType argument replaces any earlier entry, while a
                                // marked argument of another type is stored only if no entry
                                // exists yet. E.g. marked arguments Key (typed) then Item
                                // (AnyType) leave Item; Item then Key also leave Item.
                                if (arg.DataType.BasicType == BasicDataType.AnyType)
                                {
                                    // 如果已经存在，就修改相应的值
                                    _eventHashtable.Remove(key);
                                    _eventHashtable.Add(key, arg.Name);
                                }
                                else if (!_eventHashtable.ContainsKey(key))
                                {
                                    _eventHashtable.Add(key, arg.Name);
                                }
                            }
                        }
                    }
                }
            }

            private void CreateEventBroker(VALRELIORule rule, string eventName,IEventInfo[] eventInfos)
            {
                // The first rule for an event creates the broker and caches the event's argument
                // info. Later rules for the same event only append to its association list, so
                // CacheEventInfo runs once per event per rule set.
                IRuleEventBroker broker = _hashtable[eventName] as IRuleEventBroker;
                if (broker == null)
                {
                    NameValueCollection associationRules = new NameValueCollection();
                    associationRules.Add(_ruleSet.RuleSetName, rule.RuleName);
                    broker = new RuleEventBroker(eventName, associationRules);
                    if (eventInfos != null)
                    {
                        // 缓存事件信息
                        CacheEventInfo(eventName, eventInfos);
                    }
                    // 缓存事件规则
                    _hashtable.Add(eventName, broker);
                }
                else
                {
                    // NameValueCollection.Add with an existing key appends another value, so every
                    // rule for this event collects under the one rule set name.
                    broker.AssociationRules.Add(_ruleSet.RuleSetName, rule.RuleName);
                }
            }

            #endregion
        }
        #endregion
    }
}
