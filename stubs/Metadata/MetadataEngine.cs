// Stand-in for the host runtime's metadata engine: it holds the metadata objects that the host
// registers with it and serves them by full name.
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model;

namespace VALRELIO.Runtime.Metadata.Engine
{
    /// <summary>
    /// Called for each visited object; setting cancel stops the visit.
    /// </summary>
    public delegate void MetadataVisitor(IRootMetadataObject rootObject, ref bool cancel);

    public interface IMetadataEngine
    {
        IRootMetadataObject GetObject(string fullName);

        T GetObject<T>(string fullName) where T : class;

        void VisitObjects(MetadataVisitor visitor, RootObjectType rootObjectType);
    }

    public static class MetadataEngineFactory
    {
        private static readonly MetadataEngine _engine = new MetadataEngine();

        public static IMetadataEngine Engine
        {
            get { return _engine; }
        }

        /// <summary>
        /// Registers a metadata object; one with the same full name is replaced.
        /// </summary>
        public static void Register(IRootMetadataObject metadataObject)
        {
            _engine.Register(metadataObject);
        }

        private class MetadataEngine : IMetadataEngine
        {
            private readonly List<IRootMetadataObject> _objects = new List<IRootMetadataObject>();

            public void Register(IRootMetadataObject metadataObject)
            {
                lock (_objects)
                {
                    _objects.RemoveAll(p => p.FullName == metadataObject.FullName);
                    _objects.Add(metadataObject);
                }
            }

            public IRootMetadataObject GetObject(string fullName)
            {
                lock (_objects)
                {
                    return _objects.Find(p => p.FullName == fullName);
                }
            }

            public T GetObject<T>(string fullName) where T : class
            {
                return GetObject(fullName) as T;
            }

            public void VisitObjects(MetadataVisitor visitor, RootObjectType rootObjectType)
            {
                bool cancel = false;
                IRootMetadataObject[] objects;
                lock (_objects)
                {
                    objects = _objects.ToArray();
                }
                foreach (IRootMetadataObject item in objects)
                {
                    if (item.RootObjectType == rootObjectType)
                    {
                        visitor(item, ref cancel);
                        if (cancel)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
