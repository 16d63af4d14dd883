/*
 * Raises Customer events through EventEngine.Publish, the same path the runtime uses, and checks
 * which properties the started rule engine reports as missing. MissingProperties expects a
 * ValidationResultException and returns the property names of its results, in order. The
 * expectations depend on EngineFixture: Name and Code are required on insert and update, the
 * BeforeDelete argument is unmarked, and code_check listens to Code changes and to BeforeSubmit
 * and BeforeApprove.
 */
using System.Collections;
using System.Linq;
using VALRELIO.Runtime.Biz.Event.Engine;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Entity;
using Xunit;

namespace VALRELIO.Runtime.RuleEngine.Tests
{
    /// <summary>
    /// Entity events raised as the runtime raises them, through the started engine.
    /// </summary>
    [Collection("Engine")]
    public class EventRouteTests
    {
        private static void Publish(string eventName, Hashtable arguments)
        {
            // The argument table is keyed by the argument names that EngineFixture declared for
            // each event.
            EventEngine.Publish(null, EngineFixture.Customer, eventName, arguments);
        }

        private static string[] MissingProperties(string eventName, Hashtable arguments)
        {
            ValidationResultException exception = Assert.Throws<ValidationResultException>(() => Publish(eventName, arguments));
            return exception.ValidationResult.GetValidationResult().Select(p => p.PropertyName).ToArray();
        }

        private static VALRELIOEntity Customer(string code)
        {
            VALRELIOEntity customer = new VALRELIOEntity(EngineFixture.Customer);
            customer.SetValue("Code", code);
            return customer;
        }

        [Fact]
        public void SaveCheckStopsEntityWithMissingRequiredProperties()
        {
            VALRELIOEntity customer = new VALRELIOEntity(EngineFixture.Customer);
            Hashtable arguments = new Hashtable { { "Entity", customer } };

            // An entity with neither Name nor Code must fail the insert check.
            ValidationResultException exception = Assert.Throws<ValidationResultException>(() => Publish("BeforeInsert", arguments));

            // The first result comes from the rule generated for Party's Name but is reported
            // under the Customer event name. Name comes before Code, so the ancestor's rule is
            // checked first.
            ValidationResult first = exception.ValidationResult.GetValidationResult()[0];
            Assert.Equal("BeforeInsert@T.Customer", first.EventName);
            Assert.Equal("rule_T.Party_Name", first.RuleName);
            Assert.Equal(new[] { "Name", "Code" }, exception.ValidationResult.GetValidationResult().Select(p => p.PropertyName));
            // The message names Code as well, so it covers more than the first result.
            Assert.Contains("Code", exception.Message);
            Assert.Equal(new[] { "Name", "Code" }, MissingProperties("BeforeUpdate", arguments));

            // Once both required values are set, insert and update both pass without throwing.
            customer.SetValue("Name", "Acme");
            customer.SetValue("Code", "C2");
            Publish("BeforeInsert", arguments);
            Publish("BeforeUpdate", arguments);
        }

        [Fact]
        public void SaveCheckLoadsEntityByKey()
        {
            IEntityInfo info = MetadataEngineFactory.Engine.GetObject<IEntityInfo>(EngineFixture.Customer);
            // Key value 1 matches the seeded row, whose Code is 'C1' and whose Name is NULL. The
            // test expects the check to load that row and report only Name.
            IEntityKey key = AbstractKey.CreateEntityKey(info.EntityKey, 1, false);

            Assert.Equal(new[] { "Name" }, MissingProperties("BeforeUpdate", new Hashtable { { "Entity", key } }));
        }

        [Fact]
        public void PropertyChangeRunsRulesListeningToIt()
        {
            VALRELIOEntity customer = Customer("C3");

            Assert.Throws<ValidationResultException>(() => customer.SetValue("Code", null));
        }

        [Fact]
        public void EventWithoutMarkedOrWithNullArgumentIsNotChecked()
        {
            VALRELIOEntity customer = new VALRELIOEntity(EngineFixture.Customer);

            // BeforeDelete's argument carries no mark, so an empty entity passes even though
            // code_check lists BeforeDelete. A marked argument holding null is skipped as well.
            Publish("BeforeDelete", new Hashtable { { "Entity", customer } });
            Publish("BeforeInsert", new Hashtable { { "Entity", null } });
        }

        [Fact]
        public void AnyTypeArgumentIsCheckedBeforeTypedOne()
        {
            Hashtable arguments = new Hashtable
            {
                { "Typed", Customer("C4") },
                { "Any", new VALRELIOEntity(EngineFixture.Customer) }
            };

            // Only code_check listens to these events, so Name is never reported. Typed has Code
            // "C4", so the single Code result must come from the empty Any entity, in both
            // argument orders.
            Assert.Equal(new[] { "Code" }, MissingProperties("BeforeSubmit", arguments));
            Assert.Equal(new[] { "Code" }, MissingProperties("BeforeApprove", arguments));
        }
    }
}
