// Part of the stand-in for the OtoAccess host: raises its events to the remote subscribers.
using System;

namespace OtoAccessServer
{
    internal static class Subscribers
    {
        /// <summary>
        /// Calls each handler in turn with the same arguments, so a ref argument set by one is seen by
        /// the next and by the caller. A handler whose process has gone is reported and skipped.
        /// </summary>
        public static void Raise(Delegate handlers, object[] args)
        {
            if (handlers == null)
                return;
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    handler.DynamicInvoke(args);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("subscriber failed: " + ex.GetBaseException().Message);
                }
            }
        }
    }
}
