// Stand-in for the host runtime's core: the base of the listeners that the runtime starts.
using System;

namespace VALRELIO.Runtime.Core
{
    public class RuntimeEventArgs : EventArgs
    {
    }

    public abstract class AbstractRuntimeListener
    {
        /// <summary>
        /// Called by the runtime when it starts.
        /// </summary>
        public virtual void OnStart(RuntimeEventArgs e)
        {
        }
    }
}
