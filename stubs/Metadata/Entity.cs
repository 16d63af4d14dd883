// Stand-in for the host runtime's entity metadata: entity types, their properties, table, key,
// events and rules.
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model.Entity.Rules;
using VALRELIO.Runtime.Metadata.Model.Event;

namespace VALRELIO.Runtime.Metadata.Model.Entity
{
    public interface IEntityInfo : IRootMetadataObject
    {
        /// <summary>
        /// The key's metadata.
        /// </summary>
        EntityKeyInfo EntityKey { get; }
    }

    public interface IPersistentEntityInfo : IEntityInfo
    {
        IPersistentEntityInfo ParentEntity { get; }

        /// <summary>
        /// The type's own properties, without its ancestors'.
        /// </summary>
        MetadataList<IPropertyInfo> Properties { get; }

        MetadataList<IRuleInfo> Rules { get; }

        TableInfo Table { get; }

        /// <summary>
        /// The type's own events, then its ancestors'.
        /// </summary>
        IEventInfo[] GetAllEvents();
    }

    public interface IPropertyInfo
    {
        string Name { get; }

        bool IsNullable { get; }

        bool IsKey { get; }

        DataType DataType { get; }
    }

    public class EntityKeyInfo
    {
        public string EntityName { get; set; }
    }

    public class TableInfo
    {
        public string Name { get; set; }
    }

    public class PersistentEntityInfo : IPersistentEntityInfo
    {
        private MetadataList<IPropertyInfo> _properties = new MetadataList<IPropertyInfo>();
        private MetadataList<IRuleInfo> _rules = new MetadataList<IRuleInfo>();
        private MetadataList<IEventInfo> _events = new MetadataList<IEventInfo>();
        private TableInfo _table = new TableInfo();

        public string FullName { get; set; }

        public RootObjectType RootObjectType
        {
            get { return RootObjectType.EntityMetadataInfo; }
        }

        public EntityKeyInfo EntityKey
        {
            get { return new EntityKeyInfo { EntityName = FullName }; }
        }

        public IPersistentEntityInfo ParentEntity { get; set; }

        public MetadataList<IPropertyInfo> Properties
        {
            get { return _properties; }
        }

        public MetadataList<IRuleInfo> Rules
        {
            get { return _rules; }
        }

        public MetadataList<IEventInfo> Events
        {
            get { return _events; }
        }

        public TableInfo Table
        {
            get { return _table; }
        }

        public IEventInfo[] GetAllEvents()
        {
            List<IEventInfo> events = new List<IEventInfo>(_events);
            if (ParentEntity != null)
            {
                events.AddRange(ParentEntity.GetAllEvents());
            }
            return events.ToArray();
        }
    }

    public class PropertyInfo : IPropertyInfo
    {
        private DataType _dataType = new DataType();

        public string Name { get; set; }

        public bool IsNullable { get; set; }

        public bool IsKey { get; set; }

        public DataType DataType
        {
            get { return _dataType; }
        }
    }
}
