/*
 * Bridges business events to the rule engine. For each event it builds the combined
 * "Event@Metadata" name and picks the runtime argument marked as entity or key. It then packs that
 * argument and both names into a hashtable under the constants below and hands it to EventCenter.
 * Events with no marked argument, or a null value for it, are dropped.
 */
using System;
using System.Collections;
using VALRELIO.Runtime.Event;
using VALRELIO.Runtime.Biz.Event;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.NamedSql.Ibatis;
using VALRELIO.Runtime.NamedSql;
using VALRELIO.Runtime.EntityService;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则引擎EventSubscriber
    /// </summary>
    public class RuleEventSubscriber : AbstractEventSubscriber
    {
        #region 全局变量

        /// <summary>
        /// These keys are shared with EventCenter and RuleContext: ENTITY holds an IEntity and
        /// ENTITY_KEY an IEntityKey.
        /// </summary>
        internal const string ENTITY = "ENTITY";

        internal const string ENTITY_KEY = "ENTITY_KEY";

        internal const string EVENT_NAME = "EVENT_NAME";

        internal const string METADATA_NAME = "METADATA_NAME";

        #endregion

        #region IEventSubscriber 成员

        /// <summary>
        /// 执行回调。
        /// </summary>
        /// <param name="args">动态参数。</param>
        public override void DoEvent(VALRELIOEventArgs args)
        {
            Hashtable hashtable = new Hashtable();
            string name = args.EventName;
            if (name != null && !name.Contains("@"))
            {
                name = name + "@" + args.MetadataName;
            }
            string eorKey = EventCenterUtility.GetEntityOrKey(name);
            object arg = null;
            if (eorKey != null)
            {
                arg = args.RuntimeArgs[eorKey];
            }

            if (arg == null)
            {
                return;
            }

            // A value that is neither IEntity nor IEntityKey is left out of the table, but the
            // event is still forwarded with its names.
            if (arg is IEntity)
            {
                hashtable.Add(ENTITY, arg);
            }
            else if (arg is IEntityKey)
            {
                hashtable.Add(ENTITY_KEY, arg);
            }
            hashtable.Add(EVENT_NAME, name);
            hashtable.Add(METADATA_NAME, args.MetadataName);
            EventCenter.Instance.NotifyEvent(args.Sender, hashtable);
        }

        #endregion
    }
}
