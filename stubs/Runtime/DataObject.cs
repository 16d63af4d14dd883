// Stand-in for the host runtime's entity objects: entities that hold property values by name and
// report each change, and entity keys.
using System;
using System.Collections.Generic;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.Metadata.Model.Entity;

namespace VALRELIO.Runtime.DataObject.Entity
{
    public interface IEntity
    {
        string GetTypeName();

        object GetValue(string propertyName);
    }

    public interface IEntityKey
    {
        string EntityName { get; }

        object Value { get; }
    }

    public abstract class AbstractKey : IEntityKey
    {
        public string EntityName { get; private set; }

        public object Value { get; private set; }

        /// <summary>
        /// Makes the key of the entity that the key metadata belongs to.
        /// </summary>
        /// <param name="isTemporary">not used by this stand-in</param>
        public static IEntityKey CreateEntityKey(EntityKeyInfo keyInfo, object value, bool isTemporary)
        {
            return new SingleKey { EntityName = keyInfo.EntityName, Value = value };
        }

        private class SingleKey : AbstractKey
        {
        }
    }
}

namespace VALRELIO.Runtime.DataObject
{
    public class PropertyValueChangedEventArgs : EventArgs
    {
        public PropertyValueChangedEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    public static class EntityFactory
    {
        /// <summary>
        /// Raised after a property value of any entity is set.
        /// </summary>
        public static event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

        internal static void OnPropertyValueChanged(VALRELIOEntity entity, string propertyName)
        {
            EventHandler<PropertyValueChangedEventArgs> handler = PropertyValueChanged;
            if (handler != null)
            {
                handler(entity, new PropertyValueChangedEventArgs(propertyName));
            }
        }
    }

    public class VALRELIOEntity : IEntity
    {
        private readonly string _typeName;
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public VALRELIOEntity(string typeName)
        {
            _typeName = typeName;
        }

        public string GetTypeName()
        {
            return _typeName;
        }

        public object GetValue(string propertyName)
        {
            object value;
            Values.TryGetValue(propertyName, out value);
            return value;
        }

        public void SetValue(string propertyName, object value)
        {
            Values[propertyName] = value;
            EntityFactory.OnPropertyValueChanged(this, propertyName);
        }
    }
}
