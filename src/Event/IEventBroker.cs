using System.Collections;

namespace VALRELIO.Runtime.Event
{
    /// <summary>
    /// 事件代理
    /// </summary>
    public interface IEventBroker
    {
        /// <summary>
        /// 事件的匹配模式
        /// </summary>
        string EventPattern { get; }

        /// <summary>
        /// 处理事件
        /// </summary>
        void DoEvent(Hashtable argument);
    }
}
