// Stand-in for the host runtime's metadata model: the base types that entity and event metadata
// are built from.
using System.Collections.Generic;

namespace VALRELIO.Runtime.Metadata.Model
{
    public enum RootObjectType
    {
        EntityMetadataInfo
    }

    public interface IRootMetadataObject
    {
        string FullName { get; }

        RootObjectType RootObjectType { get; }
    }

    public class MetadataList<T> : List<T>
    {
    }

    /// <summary>
    /// A text given in several languages.
    /// </summary>
    public interface IMultilingualField
    {
    }

    public enum BasicDataType
    {
        String,
        Integer,
        Decimal,
        Boolean,
        DateTime,
        Entity,
        AnyType
    }

    public class DataType
    {
        public BasicDataType BasicType { get; set; }

        public bool IsCollection { get; set; }
    }

    /// <summary>
    /// Extra settings of a metadata element, by key.
    /// </summary>
    public class ExtendData : Dictionary<string, string>
    {
        public bool HasExtendData(string key)
        {
            return ContainsKey(key);
        }

        public string GetValue(string key)
        {
            string value;
            TryGetValue(key, out value);
            return value;
        }
    }
}
