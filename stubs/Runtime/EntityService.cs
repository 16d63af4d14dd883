// Stand-in for the host runtime's entity service: loads an entity's row by its key.
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;

namespace VALRELIO.Runtime.EntityService
{
    public static class EntityServiceUtils
    {
        /// <summary>
        /// Loads the row of the key's entity type whose key column holds the key value, from the
        /// type's table, whose columns are named after the properties; null when there is none.
        /// </summary>
        /// <param name="propertyNames">the properties to load; null loads all of them</param>
        public static T SelectEntity<T>(string dataSourceName, IEntityKey entityKey, string[] propertyNames) where T : class
        {
            IPersistentEntityInfo entityInfo = MetadataEngineFactory.Engine.GetObject<IPersistentEntityInfo>(entityKey.EntityName);
            List<string> columns = new List<string>();
            string keyName = null;
            for (IPersistentEntityInfo info = entityInfo; info != null; info = info.ParentEntity)
            {
                foreach (IPropertyInfo property in info.Properties)
                {
                    if (property.IsKey)
                    {
                        keyName = property.Name;
                    }
                    columns.Add(property.Name);
                }
            }
            if (propertyNames != null)
            {
                columns = new List<string>(propertyNames);
            }

            using (SqliteConnection connection = DataSourceSettings.Open(dataSourceName))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = string.Format("SELECT \"{0}\" FROM \"{1}\" WHERE \"{2}\" = @key",
                    string.Join("\", \"", columns), entityInfo.Table.Name, keyName);
                command.Parameters.AddWithValue("@key", entityKey.Value);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return null;
                    }
                    VALRELIOEntity entity = new VALRELIOEntity(entityInfo.FullName);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        entity.Values[columns[i]] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    return entity as T;
                }
            }
        }
    }
}
