// Does the runtime's part: registers the metadata of one entity type, starts the rule engine, and
// raises BeforeInsert for an entity built from Name=Value arguments (an empty value is null).
using System;
using System.Collections;
using VALRELIO.Runtime.Biz.Event.Engine;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Event;
using VALRELIO.Runtime.RuleEngine;

namespace RuleEngineExample
{
    internal class Program
    {
        private const string TypeName = "Demo.Customer";

        /// <summary>
        /// Exit code 0 means no BeforeInsert subscriber threw. Exit code 1 means one threw a
        /// ValidationResultException, whose message was written. Any other exception leaves Main
        /// unhandled.
        /// </summary>
        private static int Main(string[] args)
        {
            PersistentEntityInfo customer = new PersistentEntityInfo { FullName = TypeName };
            // Only Id is the key and only Remark is nullable; the other properties keep the
            // default false.
            customer.Properties.Add(new PropertyInfo { Name = "Id", IsKey = true });
            customer.Properties.Add(new PropertyInfo { Name = "Code" });
            customer.Properties.Add(new PropertyInfo { Name = "Name" });
            customer.Properties.Add(new PropertyInfo { Name = "Remark", IsNullable = true });
            foreach (string eventName in new[] { "BeforeInsert", "BeforeUpdate" })
            {
                // Each event gets its own argument named Entity, which is the same key that the
                // Hashtable passed to Publish uses.
                ArgumentInfo argument = new ArgumentInfo { Name = "Entity" };
                argument.ExtData.Add("__IsEntityOrIdMark", "true");
                EntityEventInfo eventInfo = new EntityEventInfo { Name = eventName };
                eventInfo.Arguments.Add(argument);
                customer.Events.Add(eventInfo);
            }
            MetadataEngineFactory.Register(customer);

            new RuleEngineListener().OnStart(new RuntimeEventArgs());

            VALRELIOEntity entity = new VALRELIOEntity(TypeName);
            foreach (string arg in args)
            {
                // The limit of 2 keeps later '=' signs in the value: Note=a=b sets Note to "a=b".
                // An argument with no '=' yields one part, so it sets that property to null.
                string[] pair = arg.Split(new[] { '=' }, 2);
                entity.SetValue(pair[0], pair.Length < 2 || pair[1].Length == 0 ? null : pair[1]);
            }
            try
            {
                EventEngine.Publish(null, TypeName, "BeforeInsert", new Hashtable { { "Entity", entity } });
                Console.WriteLine("The entity passed the rules.");
                return 0;
            }
            catch (ValidationResultException e)
            {
                // Write, not WriteLine, so the message is printed exactly as the exception holds
                // it.
                Console.Write(e.Message);
                return 1;
            }
        }
    }
}
