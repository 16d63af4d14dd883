using System.Collections;

namespace VALRELIO.Runtime.Event
{
    /// <summary>
    /// 事件中心
    /// </summary>
    public interface IEventCenter
    {
        /// <summary>
        /// 通知事件
        /// </summary>
        void NotifyEvent(object sender, Hashtable argument);
    }
}
