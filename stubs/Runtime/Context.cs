// Stand-in for the host runtime's request context: values kept for the current request, which here
// is the current thread.
using System;
using System.Collections;

namespace VALRELIO.Runtime.Common.Context
{
    public static class DataContextManager
    {
        [ThreadStatic]
        private static RequestContext _requestContext;

        public static RequestContext RequestContext
        {
            get
            {
                if (_requestContext == null)
                {
                    _requestContext = new RequestContext();
                }
                return _requestContext;
            }
        }
    }

    public class RequestContext
    {
        private readonly Hashtable _values = new Hashtable();

        public void SetValue(string key, object value)
        {
            _values[key] = value;
        }

        public object GetValue(string key)
        {
            return _values[key];
        }
    }
}
