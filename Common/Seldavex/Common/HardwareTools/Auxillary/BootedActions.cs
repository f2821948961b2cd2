using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware;

namespace Seldavex.Common.HardwareTools.Auxillary
{
    /// <summary>Actions to run after the DSP was booted with a measurement group, by priority.</summary>
    public class BootedActions
    {
        private readonly List<Tuple<MeasurementGroup, BootPriority, Action>> actions = new List<Tuple<MeasurementGroup, BootPriority, Action>>();

        /// <summary>Registers an action to run when <paramref name="activeGroup"/> has been booted.</summary>
        public void RegisterDspBooted(MeasurementGroup activeGroup, BootPriority priority, Action action)
        {
            lock (this.actions)
                this.actions.Add(Tuple.Create(activeGroup, priority, action));
        }

        /// <summary>Runs the actions registered for <paramref name="bootedGroup"/>, the highest priority first.</summary>
        public void ReportBooted(MeasurementGroup bootedGroup)
        {
            Action[] toRun;
            lock (this.actions)
                toRun = this.actions.Where(a => a.Item1 == bootedGroup).OrderBy(a => a.Item2).Select(a => a.Item3).ToArray();
            foreach (var action in toRun)
                action();
        }
    }
}
