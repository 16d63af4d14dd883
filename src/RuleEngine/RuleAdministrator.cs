/*
 * In-memory registry of rule sets keyed by name. Initialization walks all entity metadata objects
 * through the metadata engine and asks the RuleSetProvider for a rule set per entity. Each
 * non-null set is registered under its RuleSetName. Registration keeps the first set stored for a
 * key, and the list properties return new lists rather than the cache itself.
 */
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;

namespace VALRELIO.Runtime.RuleEngine
{
    internal class RuleAdministrator : IRuleAdministrator
    {
        #region 全局变量

        private Dictionary<string, IRuleSet> _cache = new Dictionary<string, IRuleSet>();

        /// <summary>
        /// Can be replaced before Initialization; MetadataVisit uses whichever provider is set at
        /// that moment.
        /// </summary>
        private IRuleSetProvider _ruleSetProvider = new RuleSetProvider();

        #endregion

        #region IRuleAdministrator 成员

        public IList<string> RuleSetKeyList
        {
            get { return _cache.Keys.ToList(); }
        }

        public IList<IRuleSet> RuleSetList
        {
            get { return _cache.Values.ToList(); }
        }

        public IRuleSetProvider RuleSetProvider
        {
            get { return _ruleSetProvider; }
            set { _ruleSetProvider = value; }
        }

        public void DeregisterRuleSet(string key)
        {
            if (_cache.ContainsKey(key))
            {
                _cache.Remove(key);
            }
        }

        public IRuleSet GetRuleSet(string key)
        {
            if (_cache.ContainsKey(key))
            {
                return _cache[key];
            }
            return null;
        }

        /// <summary>
        /// A duplicate key is ignored rather than replacing the stored set; to swap a set,
        /// deregister the key first.
        /// </summary>
        public void RegisterRuleSet(string key, IRuleSet ruleSet)
        {
            if (!_cache.ContainsKey(key))
            {
                _cache.Add(key, ruleSet);
            }
        }

        public void Initialization()
        {
            IMetadataEngine engine = MetadataEngineFactory.Engine;

            engine.VisitObjects(MetadataVisit, RootObjectType.EntityMetadataInfo);
        }
        #endregion

        #region 私有方法

        private void MetadataVisit(IRootMetadataObject rootObject, ref bool cancel)
        {
            // Metadata that is not a persistent entity arrives here as null, and the default
            // RuleSetProvider returns null for it, so it is skipped. The cancel flag is never set,
            // so the visit covers every object.
            IRuleSet ruleSet = this.RuleSetProvider.CreateRuleSet(rootObject as IPersistentEntityInfo);

            if (ruleSet != null)
            {
                RegisterRuleSet(ruleSet.RuleSetName, ruleSet);
            }
        }
        #endregion
    }
}
