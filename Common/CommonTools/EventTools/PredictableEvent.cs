using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.EventTools
{
    /// <summary>
    /// An event whose handlers are called one after the other in the order they were added.
    /// </summary>
    public class PredictableEvent<TDelegate> where TDelegate : Delegate
    {
        private readonly List<TDelegate> handlers = new List<TDelegate>();

        /// <summary>Adds a handler at the end of the list.</summary>
        public void Add(TDelegate handler)
        {
            lock (this.handlers)
                this.handlers.Add(handler);
        }

        /// <summary>Removes a handler.</summary>
        public void Remove(TDelegate handler)
        {
            lock (this.handlers)
                this.handlers.Remove(handler);
        }

        /// <summary>Calls every handler in the order added with the given arguments.</summary>
        public void Invoke(object[] args)
        {
            TDelegate[] all;
            lock (this.handlers)
                all = this.handlers.ToArray();
            foreach (TDelegate handler in all)
                handler.DynamicInvoke(args);
        }
    }
}
