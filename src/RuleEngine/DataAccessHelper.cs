/*
 * Data helpers for rule actions. GetObject loads one entity by key through the entity service of
 * that entity's data source. CheckUnique tests uniqueness by running a named SQL statement with a
 * table name and a column condition built by the caller.
 */
using System.Collections;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Biz.Service;
using System.Collections.Generic;
using VALRELIO.Runtime.EntityService;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.NamedSql.Ibatis;
using VALRELIO.Runtime.NamedSql;

namespace VALRELIO.Runtime.RuleEngine
{
    /// <summary>
    /// 规则动作
    /// </summary>
    public class DataAccessHelper
    {
        /// <summary>
        /// 取单个对象
        /// </summary>
        /// <param name="entityKey">对象key</param>
        /// <returns>对象</returns>
        public static object GetObject(IEntityKey entityKey)
        {
            // The data source is resolved from the key's entity name, so the select goes to the
            // service that owns that entity.
            string serviceDataSourceName = ServiceFactory.GetServiceDataSourceName(entityKey.EntityName);
            object result = EntityServiceUtils.SelectEntity<IEntity>(serviceDataSourceName, entityKey, null);
            return result;
        }

        /// <summary>
        /// 约束条件
        /// </summary>
        /// <param name="entityTypeName">元数据名称或完整名称</param>
        /// <param name="condtion">eg：name,samsId</param>
        /// <returns>如果符合约束条件返回true,否则返回false</returns>
        public static bool CheckUnique(string entityTypeName, string condtion)
        {
            // Name of the named SQL configuration that holds the uniqueness count query; the
            // executor is looked up by this name.
            string sqlConfigFile = "VALRELIO.Runtime.RuleEngine.UniqueRule";

            IMetadataEngine engine = MetadataEngineFactory.Engine;

            IPersistentEntityInfo entityInfo = engine.GetObject(entityTypeName) as IPersistentEntityInfo;
            ISqlStatementExecutor sqlExecutor = NamedSqlUtils.GetExecutor(sqlConfigFile);
            IDictionary entityCondition = new Dictionary<string, object>();
            //由项目传出(或拼装)tableColums列(eg: Name=+name)

            entityCondition.Add("tableName", entityInfo.Table.Name);
            // The condition is passed into the statement as is, so the caller must supply it
            // already formatted for the query.
            entityCondition.Add("tableColumns", condtion);
            object result = sqlExecutor.QueryForObject(entityCondition);
            // The result is read as a count: zero matching rows means the value is unique (true),
            // and one or more means it is taken (false).
            if (int.Parse(result.ToString()) < 1)
            {
                return true;
            }
            return false;
        }
    }
}
