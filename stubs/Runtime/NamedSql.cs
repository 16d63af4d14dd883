// Stand-in for the host runtime's named SQL: statements that a loaded assembly ships as embedded
// resources, run on the default data source.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.NamedSql.Ibatis;

namespace VALRELIO.Runtime.NamedSql.Ibatis
{
    public interface ISqlStatementExecutor
    {
        /// <summary>
        /// Runs the statement with each "$name$" replaced by that entry's text, and returns the first
        /// column of the first row.
        /// </summary>
        object QueryForObject(IDictionary parameters);
    }
}

namespace VALRELIO.Runtime.NamedSql
{
    public static class NamedSqlUtils
    {
        /// <summary>
        /// The executor of the statement that a loaded assembly embeds under the config name.
        /// </summary>
        public static ISqlStatementExecutor GetExecutor(string configName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.IsDynamic && Array.IndexOf(assembly.GetManifestResourceNames(), configName) != -1)
                {
                    using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(configName)))
                    {
                        return new SqlStatementExecutor(reader.ReadToEnd());
                    }
                }
            }
            throw new ArgumentException("No named SQL config " + configName);
        }

        private class SqlStatementExecutor : ISqlStatementExecutor
        {
            private readonly string _statement;

            public SqlStatementExecutor(string statement)
            {
                _statement = statement;
            }

            public object QueryForObject(IDictionary parameters)
            {
                string sql = _statement;
                foreach (DictionaryEntry entry in parameters)
                {
                    sql = sql.Replace("$" + entry.Key + "$", Convert.ToString(entry.Value));
                }
                using (SqliteConnection connection = DataSourceSettings.Open(DataSourceSettings.DefaultDataSourceName))
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }
    }
}
