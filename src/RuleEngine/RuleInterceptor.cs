/*
 * Intercepts method calls on service targets. When the invoked method carries OperationAttribute,
 * its first argument is stored in the request context under RuleKey. That stored value is either
 * the entity itself or an entity key built from a KeyCriteria. RuleAdviceFactory creates one
 * interceptor per target object. The call always proceeds, and its return value is passed back
 * unchanged.
 */
using System;
using AopAlliance.Intercept;
using AopAlliance.Aop;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Common.Context;
using System.Reflection;


namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleAdviceFactory : IAdviceFactory
    {
        #region IAdviceFactory 成员

        public IAdvice CreateAdvice(object target)
        {
            return new RuleInterceptor(target);
        }

        #endregion
    }

    public class RuleInterceptor : IMethodInterceptor
    {
        /// <summary>
        /// Request-context slot that holds the entity or key of the current operation.
        /// </summary>
        internal const string RuleKey = "$__RULE_ENGINE_$";
        private object _target;

        public RuleInterceptor(object target)
        {
            _target = target;
        }

        #region IMethodInterceptor 成员

        public object Invoke(IMethodInvocation invocation)
        {
            bool isServiceType = _target is IService;

            if (isServiceType)
            {
                OperationAttribute operationAttribute = ((OperationAttribute)Attribute.GetCustomAttribute(invocation.Method, typeof(OperationAttribute)));

                if (operationAttribute != null)
                {
                    RequestContext requestContext = DataContextManager.RequestContext;
                    object[] args = invocation.Arguments;
                    object entityValue = null;
                    // The stored value stays null when there are no arguments, or when the first
                    // one is neither an entity nor a KeyCriteria. The slot is still written in
                    // that case, which replaces any value left by an earlier call in the same
                    // request.
                    if (args.Length > 0)
                    {
                        object value = args[0];
                        if (value is IEntity)
                        {
                            entityValue = value;
                        }
                        else if (value is KeyCriteria)
                        {
                            string entityName = ((IService)_target).GetMetadataName();
                            // 取id
                            IEntityInfo entityInfo = MetadataEngineFactory.Engine.GetObject<IEntityInfo>(entityName);
                            // The key is built from the entity metadata's key definition and the
                            // raw key value carried by the criteria.
                            entityValue = AbstractKey.CreateEntityKey(entityInfo.EntityKey, ((KeyCriteria)value).Key, false);
                        }
                    }
                    requestContext.SetValue(RuleKey, entityValue);
                }
            }

            return invocation.Proceed();
        }

        #endregion
    }
}
