/*
 * Builds the shared setup for the "Engine" test collection. Two entity definitions are registered:
 * Party, with a key Id, a Name and save events, and Customer, derived from it, with Code, Remark,
 * more events and a not-null rule. A SQLite file with a Customer table and one seeded row is then
 * created, and the rule engine listener is started. Metadata and the database are prepared before
 * OnStart is called. Dispose releases pooled connections and then deletes the temp folder.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;
using VALRELIO.Runtime.Metadata.Model.Event;
using Xunit;

namespace VALRELIO.Runtime.RuleEngine.Tests
{
    /// <summary>
    /// xUnit gives every class marked [Collection("Engine")] the same EngineFixture instance and
    /// runs those classes one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("Engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }

    /// <summary>
    /// Does the runtime's part once for the whole run: registers the tests' metadata, points the
    /// default data source at a SQLite file in a temp folder holding the Customer table, and starts
    /// the rule engine, which may be started only once in a process.
    /// </summary>
    public class EngineFixture : IDisposable
    {
        public const string Customer = "T.Customer";

        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) makes the folder unique to this
        /// fixture, so separate runs never share test.db.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public EngineFixture()
        {
            PersistentEntityInfo party = new PersistentEntityInfo { FullName = "T.Party" };
            party.Properties.Add(new PropertyInfo { Name = "Id", IsKey = true });
            party.Properties.Add(new PropertyInfo { Name = "Name" });
            // The Entity argument is marked "true"; the route tests publish these events under
            // T.Customer and expect Name and Code to be checked.
            party.Events.Add(Event("BeforeInsert", Argument("Entity", BasicDataType.AnyType, "true")));
            party.Events.Add(Event("BeforeUpdate", Argument("Entity", BasicDataType.AnyType, "true")));

            // ParentEntity lets Customer inherit Party's Id and Name. Code is not nullable and
            // Remark is, so only Name and Code end up required on save.
            PersistentEntityInfo customer = new PersistentEntityInfo { FullName = Customer, ParentEntity = party };
            customer.Table.Name = "Customer";
            customer.Properties.Add(new PropertyInfo { Name = "Code" });
            customer.Properties.Add(new PropertyInfo { Name = "Remark", IsNullable = true });
            // A null mark adds nothing to ExtData, so this argument stays unmarked; the route
            // tests rely on that to show BeforeDelete checks nothing.
            customer.Events.Add(Event("BeforeDelete", Argument("Entity", BasicDataType.AnyType, null)));
            // BeforeSubmit and BeforeApprove carry the same two arguments in opposite order. The
            // route tests expect the same result from both.
            customer.Events.Add(Event("BeforeSubmit",
                Argument("Typed", BasicDataType.Entity, "true"), Argument("Any", BasicDataType.AnyType, "true")));
            customer.Events.Add(Event("BeforeApprove",
                Argument("Any", BasicDataType.AnyType, "true"), Argument("Typed", BasicDataType.Entity, "true")));
            // Rule events are written as "Event@Entity". Listening to CodePropertyChangedEvent
            // makes the rule run when Code is set.
            NotNullRuleInfo codeCheck = new NotNullRuleInfo { Name = "code_check", Enable = true, PropertyName = "Code" };
            codeCheck.Events.AddRange(new[] { "CodePropertyChangedEvent@T.Customer", "BeforeDelete@T.Customer",
                "BeforeSubmit@T.Customer", "BeforeApprove@T.Customer" });
            customer.Rules.Add(codeCheck);

            MetadataEngineFactory.Register(party);
            MetadataEngineFactory.Register(customer);

            Directory.CreateDirectory(_folder);
            // SQLite creates test.db the first time a connection to this path is opened.
            DataSourceSettings.ConnectionStrings[DataSourceSettings.DefaultDataSourceName] =
                "Data Source=" + Path.Combine(_folder, "test.db");
            using (SqliteConnection connection = new SqliteConnection(DataSourceSettings.ConnectionStrings[DataSourceSettings.DefaultDataSourceName]))
            using (SqliteCommand command = connection.CreateCommand())
            {
                connection.Open();
                // Row Id 1 has Code 'C1' and a NULL Name. The key-load test expects only Name to
                // be missing, and the uniqueness test finds 'C1' taken.
                command.CommandText = "CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT, Code TEXT, Remark TEXT);" +
                    "INSERT INTO Customer (Id, Code) VALUES (@id, @code)";
                command.Parameters.AddWithValue("@id", 1);
                command.Parameters.AddWithValue("@code", "C1");
                command.ExecuteNonQuery();
            }

            new RuleEngineListener().OnStart(new RuntimeEventArgs());
        }

        private static EntityEventInfo Event(string name, params ArgumentInfo[] arguments)
        {
            EntityEventInfo eventInfo = new EntityEventInfo { Name = name };
            eventInfo.Arguments.AddRange(arguments);
            return eventInfo;
        }

        /// <summary>
        /// When entityOrIdMark is not null it is stored under "__IsEntityOrIdMark" in the
        /// argument's ExtData; null leaves the argument unmarked.
        /// </summary>
        private static ArgumentInfo Argument(string name, BasicDataType basicType, string entityOrIdMark)
        {
            ArgumentInfo argument = new ArgumentInfo { Name = name };
            argument.DataType.BasicType = basicType;
            if (entityOrIdMark != null)
            {
                argument.ExtData.Add("__IsEntityOrIdMark", entityOrIdMark);
            }
            return argument;
        }

        public void Dispose()
        {
            // Pooled connections can keep test.db open, so they are cleared first to let the
            // recursive delete succeed.
            SqliteConnection.ClearAllPools();
            Directory.Delete(_folder, true);
        }
    }
}
