/*
 * Runtime listener that, at start, sets up the rule engine and the event center, subscribes a rule
 * event subscriber, and hooks entity property changes. Each property change becomes an argument
 * table holding the entity, an event name from RuleUtility.CreateEventName and the entity's type
 * name. That table is passed to the event center, which is how a property edit reaches the rule
 * side.
 */
using System;
using System.Collections;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Biz.Event.Engine;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Event;
using VALRELIO.Runtime.DataObject;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则引擎的监听类
    /// </summary>
    public class RuleEngineListener : AbstractRuntimeListener
    {
        private static readonly IGTPLog logger = VALRELIOLogManager.GetLogger<RuleEngineListener>();

        /// <summary>
        /// 开始初始化规则引擎
        /// </summary>
        public override void OnStart(RuntimeEventArgs e)
        {
            long startTime = logger.BeginWriteTraceLog(LogLevel.Info, "开始初始化规则引擎");
            // Registers the rule service provider that RuleUtility.ExecuteRule later fetches, so
            // it must run before any rule execution.
            RuleUtility.Initialization();

            // The event center is set up before the subscriber and the entity handler that feed it
            // are registered.
            EventCenterUtility.Initialization();
            RegisterEventSubscriber();
            RegisterEntityEventHandler();
            logger.EndWriteTraceLog(startTime, LogLevel.Info, "结束初始化规则引擎");
        }

        /// <summary>
        /// 注册实体监视事件
        /// </summary>
        private void RegisterEntityEventHandler()
        {
            // Removing before adding keeps a single subscription if OnStart runs more than once,
            // so each change is published once.
            EntityFactory.PropertyValueChanged -= this.EntityPropertyValueChanged;
            EntityFactory.PropertyValueChanged += this.EntityPropertyValueChanged;
        }

        /// <summary>
        /// 注册监听类
        /// </summary>
        private static void RegisterEventSubscriber()
        {
            // Event names built by CreateEventName have the form property part, then @, then type
            // name, the same shape as the "*@*" pattern.
            EventEngine.Subscribe("RuleEngine", "*@*", new RuleEventSubscriber());
        }

        /// <summary>
        /// 实体属性值改变发布改变事件
        /// </summary>
        private void EntityPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // The sender must be a VALRELIOEntity; any other sender throws an invalid cast.
            VALRELIOEntity entity = (VALRELIOEntity)sender;
            Hashtable arguments = new Hashtable();
            arguments.Add("ENTITY", entity);
            // For property Amount on type Order the event name is
            // AmountPropertyChangedEvent@Order.
            arguments.Add("EVENT_NAME", RuleUtility.CreateEventName(entity.GetTypeName(), e.PropertyName));
            arguments.Add("METADATA_NAME", entity.GetTypeName());
            EventCenter.Instance.NotifyEvent(sender, arguments);
        }
    }
}
