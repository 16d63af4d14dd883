using System.Collections.Specialized;

namespace VALRELIO.Runtime.Event
{
    /// <summary>
    /// 规则事件代理
    /// </summary>
    internal interface IRuleEventBroker : IEventBroker
    {
        /// <summary>
        /// 关联的规则
        /// </summary>
        NameValueCollection AssociationRules { get; }
    }
}
