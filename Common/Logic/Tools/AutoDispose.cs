using System;
using System.Collections.Generic;

namespace ZALNERO.Common.Logic.Tools
{
    /// <summary>
    /// Process-wide list of objects to dispose when the program exits.
    /// </summary>
    public static class AutoDispose
    {
        private static readonly List<IDisposable> items = new List<IDisposable>();

        /// <summary>Registers an object to be disposed by <see cref="Cleanup"/>.</summary>
        public static void Add(IDisposable item)
        {
            lock (items)
                items.Add(item);
        }

        /// <summary>Disposes every registered object, the last registered first.</summary>
        public static void Cleanup()
        {
            IDisposable[] all;
            lock (items)
            {
                all = items.ToArray();
                items.Clear();
            }
            for (int i = all.Length - 1; i >= 0; i--)
                all[i].Dispose();
        }
    }
}
