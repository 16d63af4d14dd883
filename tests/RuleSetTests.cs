/*
 * Unit tests of rule sets that need no fixture: building them from entity metadata with
 * RuleSetProvider, ordering them with RuleSet.Sort, and selecting rules for a session through
 * RuleRuntime. Entity builds metadata with a parent and properties, Rule builds a VALRELIORule
 * directly from its source and dependency properties, and Names reads rule names in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;
using Xunit;

namespace VALRELIO.Runtime.RuleEngine.Tests
{
    /// <summary>
    /// Building, sorting and selecting rule sets.
    /// </summary>
    public class RuleSetTests
    {
        private static PersistentEntityInfo Entity(string fullName, PersistentEntityInfo parent, params PropertyInfo[] properties)
        {
            PersistentEntityInfo entity = new PersistentEntityInfo { FullName = fullName, ParentEntity = parent };
            entity.Properties.AddRange(properties);
            return entity;
        }

        private static VALRELIORule Rule(string name, RuleCategory category, string source, params string[] dependencies)
        {
            return new VALRELIORule
            {
                RuleName = name,
                RuleCategory = category,
                SourcePropertyName = source,
                DependencyPropertyNames = new List<string>(dependencies)
            };
        }

        private static string[] Names(IRuleSet ruleSet)
        {
            return ruleSet.RuleList.Select(p => p.RuleName).ToArray();
        }

        [Fact]
        public void DerivedTypeGetsAncestorRulesUnderItsOwnEvents()
        {
            PropertyInfo lines = new PropertyInfo { Name = "Lines" };
            // Lines is a collection, and no rule is expected for it. Only Name and Code get
            // generated rules.
            lines.DataType.IsCollection = true;
            PersistentEntityInfo root = Entity("T.Root", null);
            // This root rule targets Root, but the expected list holds a single "inherited" rule,
            // on Name: the nearer ancestor's rule of the same name wins.
            root.Rules.Add(new NotNullRuleInfo { Name = "inherited", Enable = true, PropertyName = "Root" });
            PersistentEntityInfo parent = Entity("T.Base", root,
                new PropertyInfo { Name = "Id", IsKey = true },
                new PropertyInfo { Name = "Name" },
                new PropertyInfo { Name = "Note", IsNullable = true },
                lines);
            NotNullRuleInfo parentRule = new NotNullRuleInfo { Name = "shared", Enable = true, PropertyName = "Note" };
            parentRule.Events.Add("AfterLoad@T.Base");
            parent.Rules.Add(parentRule);
            parent.Rules.Add(new NotNullRuleInfo { Name = "inherited", Enable = true, PropertyName = "Name" });
            PersistentEntityInfo child = Entity("T.Child", parent, new PropertyInfo { Name = "Code" });
            NotNullRuleInfo childRule = new NotNullRuleInfo { Name = "shared", Enable = true, PropertyName = "Code" };
            childRule.Events.Add("BeforeDelete@T.Child");
            child.Rules.Add(childRule);

            // The rule set is named after the entity passed in, not after its ancestors.
            IRuleSet ruleSet = new RuleSetProvider().CreateRuleSet(child);

            Assert.Equal("T.Child", ruleSet.RuleSetName);
            // Generated rules are named rule_<entity>_<property> for properties that are not the
            // key, not nullable and not collections. Here that is Name on T.Base and Code on
            // T.Child. Id, Note and Lines are skipped.
            Assert.Equal(new[] { "inherited", "rule_T.Base_Name", "shared", "rule_T.Child_Code" }, Names(ruleSet));
            Assert.Equal("Name", ruleSet.RuleList[0].SourcePropertyName);
            // Generated rules listen to BeforeInsert and BeforeUpdate under the derived entity's
            // name, even when the property belongs to T.Base.
            Assert.Equal(new[] { "BeforeInsert@T.Child", "BeforeUpdate@T.Child" }, ruleSet.RuleList[1].EventNames);
            Assert.Equal("Code", ruleSet.RuleList[2].SourcePropertyName);
            // The overriding "shared" rule keeps only the child's own event.
            Assert.Equal(new[] { "BeforeDelete@T.Child" }, ruleSet.RuleList[2].EventNames);
        }

        [Fact]
        public void DependencyWithTypeAddsPropertyChangedEvent()
        {
            PersistentEntityInfo entity = Entity("T.Order", null);
            ExpressionCalculationRuleInfo calculation = new ExpressionCalculationRuleInfo
            {
                Name = "total",
                Enable = true,
                PropertyName = "Total",
                Dependency = "Price@T.Order,Qty"
            };
            entity.Rules.Add(calculation);

            VALRELIORule rule = new RuleSetProvider().CreateRuleSet(entity).RuleList.Single();

            Assert.Equal(RuleCategory.Calculation, rule.RuleCategory);
            Assert.Equal(new[] { "Price", "Qty" }, rule.DependencyPropertyNames);
            Assert.Equal(new[] { "PricePropertyChangedEvent@T.Order" }, rule.EventNames);
        }

        [Fact]
        public void SortPutsCalculationsBehindTheirDependenciesAndConstraintsLast()
        {
            RuleSet ruleSet = new RuleSet { RuleSetName = "T.Order" };
            // Chain: a needs B, produced by b; b needs C, produced by c. The constraint is added
            // first on purpose.
            ruleSet.AddRule(Rule("check", RuleCategory.Constraint, "Total"));
            ruleSet.AddRule(Rule("a", RuleCategory.Calculation, "A", "B"));
            ruleSet.AddRule(Rule("b", RuleCategory.Calculation, "B", "C"));
            ruleSet.AddRule(Rule("c", RuleCategory.Calculation, "C"));

            ruleSet.Sort();

            // Calculations are ordered so that each comes after the rule producing what it depends
            // on (c, then b, then a), and the constraint moves last.
            Assert.Equal(new[] { "c", "b", "a", "check" }, Names(ruleSet));
        }

        [Fact]
        public void SortThrowsOnCycle()
        {
            RuleSet ruleSet = new RuleSet { RuleSetName = "T.Order" };
            // a needs B from b and b needs A from a, which forms a cycle.
            ruleSet.AddRule(Rule("a", RuleCategory.Calculation, "A", "B"));
            ruleSet.AddRule(Rule("b", RuleCategory.Calculation, "B", "A"));

            // Assert.Throws requires exactly System.Exception, not a subclass, and the message
            // must name the rule set.
            Exception exception = Assert.Throws<Exception>(() => ruleSet.Sort());
            Assert.Contains("T.Order", exception.Message);
        }

        [Fact]
        public void SessionPicksRequestedRulesInRegisteredOrder()
        {
            RuleSet registered = new RuleSet { RuleSetName = "T.Order" };
            registered.AddRule(Rule("r1", RuleCategory.Constraint, "A"));
            registered.AddRule(Rule("r2", RuleCategory.Constraint, "B"));
            registered.AddRule(Rule("r3", RuleCategory.Constraint, "C"));
            // The registered set is looked up by name when a session is created.
            RuleServiceProvider provider = new RuleServiceProvider { RuleAdministrator = new RuleAdministrator() };
            provider.RuleAdministrator.RegisterRuleSet(registered.RuleSetName, registered);
            // A NameValueCollection holds several rule names per rule set name. "missing" is not
            // registered, and neither is T.Unknown.
            NameValueCollection ruleNames = new NameValueCollection();
            ruleNames.Add("T.Order", "r3");
            ruleNames.Add("T.Order", "missing");
            ruleNames.Add("T.Order", "r1");
            ruleNames.Add("T.Unknown", "r2");

            IRuleSession session = new RuleRuntime(provider).CreateRuleSession(ruleNames, new Hashtable(), SessionCategory.Stateless);

            // The session keeps its selected rule sets in the private field _ruleSet, which is
            // read here by reflection.
            IList<IRuleSet> ruleSets = (IList<IRuleSet>)typeof(AbstractRuleSession)
                .GetField("_ruleSet", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(session);
            Assert.IsType<StatelessRuleSession>(session);
            // Only one set results, since T.Unknown yields nothing. Its rules follow the
            // registered order r1, r3, not the requested r3, r1, and the unknown name is dropped.
            Assert.Equal(new[] { "r1", "r3" }, Names(ruleSets.Single()));
            // Selection builds a separate set and leaves the registered one with all three rules.
            Assert.Equal(3, registered.RuleList.Count);
        }
    }
}
