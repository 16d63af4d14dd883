// Stand-in for the host runtime's business services: query criteria, the service interface and
// attribute, the advice factory that service proxies use, and each entity's data source.
using System;
using AopAlliance.Aop;
using VALRELIO.Runtime.Common;

namespace VALRELIO.Runtime.Biz.Query
{
    public class KeyCriteria
    {
        public object Key { get; set; }
    }
}

namespace VALRELIO.Runtime.Biz.Service
{
    public interface IService
    {
        /// <summary>
        /// The full name of the entity type that the service serves.
        /// </summary>
        string GetMetadataName();
    }

    /// <summary>
    /// Marks a service method as an operation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OperationAttribute : Attribute
    {
    }

    public interface IAdviceFactory
    {
        IAdvice CreateAdvice(object target);
    }

    public static class ServiceFactory
    {
        /// <summary>
        /// The data source set for the entity, else the default one.
        /// </summary>
        public static string GetServiceDataSourceName(string entityName)
        {
            string dataSourceName;
            if (DataSourceSettings.EntityDataSources.TryGetValue(entityName, out dataSourceName))
            {
                return dataSourceName;
            }
            return DataSourceSettings.DefaultDataSourceName;
        }
    }
}
