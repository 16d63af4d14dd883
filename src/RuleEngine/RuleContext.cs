/*
 * Wraps the argument table passed to rule execution. It exposes the event name and resolves the
 * entity, either directly from the table or by loading it through its key.
 */
using System.Collections;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.EntityService;
using System;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;

namespace VALRELIO.Runtime.RuleEngine
{
    public class RuleContext
    {
        public RuleContext(Hashtable argument)
        {
            // A null table is replaced with an empty one so that later lookups still work;
            // EventName is then null.
            if (argument == null)
            {
                Argument = new Hashtable();
            }
            else
            {
                Argument = argument;
            }
            EventName = Argument[RuleEventSubscriber.EVENT_NAME] as string;
        }

        public string EventName { private set; get; }

        /// <summary>
        /// 传入的参数Hashtable集合
        /// KEY:"ENTITY" ，如果Value是IEntity.
        /// KEY:"ENTITY_KEY",如果Value只是IEntityKey
        /// </summary>
        public Hashtable Argument { set; get; }

        public RuleCategory RuleCategory { get; set; }

        /// <summary>
        /// 取entity
        /// </summary>
        /// <returns>entity</returns>
        public object GetEntityObject()
        {
            object entityObject = Argument[RuleEventSubscriber.ENTITY];
            // An IEntity under ENTITY is used as is. Otherwise an IEntityKey under ENTITY_KEY is
            // loaded through DataAccessHelper, which runs a query on every call because nothing is
            // cached. An exception is thrown when neither yields an object.
            if (!(entityObject is IEntity))
            {
                IEntityKey entityKey = Argument[RuleEventSubscriber.ENTITY_KEY] as IEntityKey;
                if (entityKey != null)
                {
                    entityObject = DataAccessHelper.GetObject(entityKey);
                }
            }
            if (entityObject == null)
            {
                throw new Exception("entityObject is null");
            }
            return entityObject;
        }
    }
}
