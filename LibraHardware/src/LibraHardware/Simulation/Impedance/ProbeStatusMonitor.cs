/*
 * Simulates probe status monitoring. Start checks that the hardware is connected, then runs a
 * background thread that raises ProbeStatusEvent with ProbeOk every 100 ms; the first time round
 * it also raises ProbeConnected. Stop clears the started flag under the same lock and joins the
 * thread. The probe and shoulder box are always reported as connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Libra.Common.Simulated;

namespace ZALNERO.Libra.Common.LibraHardware.Simulation.Impedance
{
    using ProbeStatus = ZALNERO.Common.GeneralHardware.Auxiliary.ProbeStatus;

    internal sealed class ProbeStatusMonitor : IProbeStatusMonitor
    {
        readonly SimulatedHardware hardware;

        /// <summary>
        /// Backing field of ProbeStatusEvent; its add accessor keeps out duplicate handlers.
        /// </summary>
        private event ProbeStatusDelegate probeStatusEvent;

        /// <summary>
        /// Set only here and in the monitor loop, so ProbeConnected is raised at most once per
        /// instance.
        /// </summary>
        private volatile bool probeConnected;
        private volatile bool started;
        private volatile Thread monitorThread;

        public bool IsRunning { get; private set; }
        public ProbeStatusType Type { get; set; }

        /// <summary>
        /// Occurs when the shoulder box status is changed.
        /// </summary>
        public event ShoulderBoxStatusDelegate ShoulderBoxStatusEvent = c => { };

        /// <summary>
        /// Occurs when new calibration data is ready.
        /// </summary>
        public event ProbeDataReadyDelegate ProbeDataReady = (c, d) => { };

        public ProbeStatusMonitor(SimulatedHardware hardware)
        {
            this.hardware = hardware;
            started = false;
            probeConnected = false;
            Type = ProbeStatusType.IMP44;
        }

        public double Level { get; set; }

        /// <summary>
        /// Gets the status of the probe.
        /// </summary>
        public ProbeStatus ProbeStatus { get; private set; }

        /// <summary>
        /// Occurs when the probe status is changed.
        /// </summary>
        public event ProbeStatusDelegate ProbeStatusEvent
        {
            add
            {
                // A handler already in the invocation list, compared by delegate equality (same
                // method and target), is not added again, so it is called once per status.
                if (probeStatusEvent == null || !ContainsDelegate(probeStatusEvent.GetInvocationList(), value))
                {
                    probeStatusEvent += value;
                }
            }
            remove { probeStatusEvent -= value; }
        }

        private static bool ContainsDelegate(IEnumerable<Delegate> list, Delegate value)
        {
            return list.Contains(value);
        }

        public void Start()
        {
            if (!hardware.Connected)
            {
                throw new HardwareNotConnectedException();
            }

            // The lock makes concurrent Start calls create only one thread; a second call returns
            // while started is true.
            lock (this)
            {
                if (started)
                {
                    return;
                }

                started = true;
            }

            IsRunning = true;
            monitorThread = new Thread(MonitorThread) { Name = "Probe Status Monitor thread" };
            monitorThread.Start();
        }

        public void Stop()
        {
            // Clearing started under the lock means the loop sends no status after Stop leaves the
            // lock. Join then waits for a callback that is already running to finish.
            lock (this)
            {
                started = false;
            }
            IsRunning = false;
            var thread = monitorThread;
            if (thread != null)
            {
                thread.Join();
            }
        }

        private void MonitorThread()
        {
            while (started)
            {
                lock (this)
                {
                    // Checked again inside the lock because Stop may have cleared the flag during
                    // the sleep.
                    if (!started)
                    {
                        break;
                    }
                    // Handlers run on the monitor thread while this lock is held.
                    InvokeProbeStatus(ProbeStatus.ProbeOk);
                    if (!probeConnected)
                    {
                        probeConnected = true;
                        InvokeProbeStatus(ProbeStatus.ProbeConnected);
                    }
                }
                Thread.Sleep(100);
            }

            // Cleared when the loop ends, so a later Stop has no thread to join.
            monitorThread = null;
        }

        public void Activate() { }

        public void DeActivate() { }

        public bool ProbeConnected { get { return true; } }

        public bool ShoulderBoxConnected { get { return true; } }

        public ShoulderBoxStatus ShoulderBoxStatus { get { throw new Exception("The method or operation is not implemented."); } }

        /// <summary>
        /// Gets/sets the current frequency.
        /// </summary>
        public int Frequency { get; set; }

        private void InvokeProbeStatus(ProbeStatus status)
        {
            // Stored before the event is raised, so handlers that read ProbeStatus see the new
            // value.
            ProbeStatus = status;

            if (probeStatusEvent != null) { probeStatusEvent(status); }
        }
    }
}
