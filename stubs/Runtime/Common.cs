// Stand-in for the host runtime's common library: the business exception base, the type resolver
// that finds plug-in types by attribute, and the data source settings that the host fills.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace VALRELIO.Runtime.Common
{
    public abstract class VALRELIOBizException : Exception
    {
        protected VALRELIOBizException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected abstract string ErrorCodePrefix { get; }
    }

    public static class RuntimeResolver
    {
        public delegate void IfDefinedAttributeThenDoAction<TAttribute>(Type type, TAttribute attribute) where TAttribute : Attribute;

        /// <summary>
        /// Calls the action for each type carrying the attribute in the loaded assemblies whose name
        /// starts with the prefix.
        /// </summary>
        public static void ResolveRuntimeTypes<TAttribute>(string assemblyPrefix, IfDefinedAttributeThenDoAction<TAttribute> action) where TAttribute : Attribute
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name.StartsWith(assemblyPrefix, StringComparison.Ordinal))
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        TAttribute attribute = (TAttribute)Attribute.GetCustomAttribute(type, typeof(TAttribute), false);
                        if (attribute != null)
                        {
                            action(type, attribute);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Data sources by name, each a SQLite connection string, and the data source of each entity
    /// that does not use the default one. The host fills both.
    /// </summary>
    public static class DataSourceSettings
    {
        public const string DefaultDataSourceName = "default";

        public static readonly Dictionary<string, string> ConnectionStrings = new Dictionary<string, string>();

        public static readonly Dictionary<string, string> EntityDataSources = new Dictionary<string, string>();

        internal static SqliteConnection Open(string dataSourceName)
        {
            SqliteConnection connection = new SqliteConnection(ConnectionStrings[dataSourceName]);
            connection.Open();
            return connection;
        }
    }
}
