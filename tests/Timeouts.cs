using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

// Mono's WinForms is not safe with windows on several threads at once: the test collections run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Waits of every test, each with a timeout so that a broken job fails instead of hanging.</summary>
    internal static class Timeouts
    {
        /// <summary>Waits up to 5 s for the handle.</summary>
        internal static void Wait(WaitHandle handle)
        {
            Assert.True(handle.WaitOne(5000), "timed out");
        }

        /// <summary>Waits up to 10 s for the condition.</summary>
        internal static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(20);
            Assert.True(condition(), "timed out");
        }
    }
}
