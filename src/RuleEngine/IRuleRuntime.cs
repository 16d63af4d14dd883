/*
 * Creates rule sessions over rule sets chosen by key and rule names, and lists the keys of
 * registered rule sets.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则引擎的运行时类（对外提供的基本接口）
    /// </summary>
    internal interface IRuleRuntime
    {
        /// <summary>
        /// 创建规则会话
        /// </summary>
        /// <param name="arguments">上下文中的参数</param>
        /// <param name="sessionCategory">规则会话类型</param>
        /// <returns>规则会话</returns>
        IRuleSession CreateRuleSession(NameValueCollection nameValueCollection, Hashtable arguments, SessionCategory sessionCategory);

        /// <summary>
        /// RuleRuntime returns null here when it was built without a service provider.
        /// </summary>
        IList<string> GetRegistrations();
    }
}
