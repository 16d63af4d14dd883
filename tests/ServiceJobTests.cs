/*
 * Tests a uniqueness query against the fixture's database and the advice that RuleAdviceFactory
 * wraps around service calls. Invoke builds the advice for a fresh CustomerService and calls a
 * method through a MethodInvocation. The tests expect methods marked [Operation] to store the
 * entity, or a key built from KeyCriteria, in the request context under RuleInterceptor.RuleKey.
 * Unmarked methods run without changing that value.
 */
using AopAlliance.Intercept;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.DataObject.Entity;
using Xunit;

namespace VALRELIO.Runtime.RuleEngine.Tests
{
    /// <summary>
    /// The uniqueness check and the advice around service operations.
    /// </summary>
    [Collection("Engine")]
    public class ServiceJobTests
    {
        /// <summary>
        /// GetMetadataName supplies the entity name that the stored key is built with.
        /// </summary>
        private class CustomerService : IService
        {
            public string GetMetadataName()
            {
                return EngineFixture.Customer;
            }

            [Operation]
            public string Save(object value)
            {
                return "saved";
            }

            public string Load(object value)
            {
                return "loaded";
            }
        }

        private static object Invoke(string methodName, object argument)
        {
            CustomerService service = new CustomerService();
            IMethodInterceptor advice = (IMethodInterceptor)new RuleAdviceFactory().CreateAdvice(service);
            return advice.Invoke(new MethodInvocation(service, typeof(CustomerService).GetMethod(methodName), new[] { argument }));
        }

        [Fact]
        public void CheckUniqueIsFalseWhereARowMeetsTheCondition()
        {
            // The condition is SQL WHERE text. The result is true when no row matches, and 'C1'
            // matches the seeded row.
            Assert.True(DataAccessHelper.CheckUnique(EngineFixture.Customer, "Code='C9'"));
            Assert.False(DataAccessHelper.CheckUnique(EngineFixture.Customer, "Code='C1'"));
        }

        [Fact]
        public void InterceptorStoresEntityOrKeyOfOperation()
        {
            RequestContext context = DataContextManager.RequestContext;
            VALRELIOEntity customer = new VALRELIOEntity(EngineFixture.Customer);

            Assert.Equal("saved", Invoke("Save", customer));
            Assert.Same(customer, context.GetValue(RuleInterceptor.RuleKey));

            // KeyCriteria is turned into an IEntityKey for the service's entity, holding the value
            // 7.
            Invoke("Save", new KeyCriteria { Key = 7 });
            IEntityKey key = Assert.IsAssignableFrom<IEntityKey>(context.GetValue(RuleInterceptor.RuleKey));
            Assert.Equal(EngineFixture.Customer, key.EntityName);
            Assert.Equal(7, key.Value);

            // Load has no [Operation], so its result passes through and the stored key from the
            // previous call stays in place.
            Assert.Equal("loaded", Invoke("Load", customer));
            Assert.Same(key, context.GetValue(RuleInterceptor.RuleKey));
        }
    }
}
