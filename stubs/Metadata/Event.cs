// Stand-in for the host runtime's event metadata: the events an entity raises and their arguments.
using VALRELIO.Runtime.Metadata.Model;

namespace VALRELIO.Runtime.Metadata.Model.Event
{
    public interface IEventInfo
    {
        string Name { get; }

        MetadataList<IArgumentInfo> Arguments { get; }
    }

    public interface IArgumentInfo
    {
        string Name { get; }

        DataType DataType { get; }

        ExtendData ExtData { get; }
    }

    public class EntityEventInfo : IEventInfo
    {
        private MetadataList<IArgumentInfo> _arguments = new MetadataList<IArgumentInfo>();

        public string Name { get; set; }

        public MetadataList<IArgumentInfo> Arguments
        {
            get { return _arguments; }
        }
    }

    public class ArgumentInfo : IArgumentInfo
    {
        private DataType _dataType = new DataType();
        private ExtendData _extData = new ExtendData();

        public string Name { get; set; }

        public DataType DataType
        {
            get { return _dataType; }
        }

        public ExtendData ExtData
        {
            get { return _extData; }
        }
    }
}
