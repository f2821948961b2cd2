/*
 * Runs a simulated measurement on its own thread. Start checks the hardware connection, then under
 * a lock marks the measurement running and registers it as the hardware's running measurement. It
 * then resets the start time, clears the quit event and starts the derived DoMeasurement on a new
 * thread. Stop signals the quit event and joins that thread. Derived measurements pace themselves
 * with WaitForNextMeasurement, which returns false once Stop has been signalled, and report
 * completion through MeasurementEnded.
 */
using System;

namespace ZALNERO.Libra.Common.Simulated
{
    using System.Threading;

    using ZALNERO.Common.GeneralHardware;
    using ZALNERO.Libra.Common.LibraHardware;

    internal abstract class MeasurementBase : IMeasurement
    {
        protected IHardware hardware;

        protected volatile bool running;

        /// <summary>
        /// The event is manual-reset, so once it is set every later wait sees it until Start resets
        /// it.
        /// </summary>
        protected ManualResetEvent quitHandle = new ManualResetEvent(false);

        /// <summary>
        /// When true, WaitForNextMeasurement returns at once, without timing or checking the quit
        /// event.
        /// </summary>
        protected bool syncMode = false;

        public MeasurementBase(IHardware hardware)
        {
            this.hardware = hardware;
        }

        public abstract int MeasurementId { get; }

        public bool Running
        {
            get
            {
                lock (this)
                {
                    return this.running;
                }
            }
        }

        private Thread measurementThread;

		private System.DateTime startTime;

        public virtual void Start()
        {
			if (!hardware.Connected)
                throw new HardwareNotConnectedException();

            lock (this)
            {
                if (this.running)
                    throw new MeasurementRunningException();

                // This throws if another measurement is still running on the hardware; running
                // stays false because the throw comes before it is set.
                hardware.RunningMeasurement = this;
                this.running = true; 
            }

			ResetStartTime();

            // Clears a quit signal left over from an earlier Stop, so the new run is not ended
            // immediately.
            this.quitHandle.Reset();

            this.measurementThread = new Thread(this.DoMeasurement);
			measurementThread.Name = "Simulation measurement thread";
            measurementThread.Start();
        }

        /// <summary>
        /// For each event of type, takes the handlers stored in this object's same-named private
        /// field and attaches each one to the matching event on realMeasurement.
        /// </summary>
        private void SubscribeEvents(Type type, ZALNERO.Libra.Common.LibraHardware.MeasurementBase realMeasurement)
        {
            var events = type.GetEvents();
            foreach( var event_ in events )
            {
                var field = GetEventField(GetType(), event_.Name);
                var getInvocationList = event_.EventHandlerType.GetMethod("GetInvocationList" );

                var fieldValue = field.GetValue(this);
                if( fieldValue != null )
                {
                    foreach( Delegate d in (Delegate[])getInvocationList.Invoke(fieldValue, null) )
                    {
                        event_.AddEventHandler(realMeasurement, d);
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the base types until a non-public instance field with this name is found.
        /// Passing beyond the top of the hierarchy (a null type) throws MissingFieldException.
        /// </summary>
        private System.Reflection.FieldInfo GetEventField(Type type, string name)
        {
            if (type == null) throw new System.MissingFieldException();
            System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (field == null)
            {
                return GetEventField(type.BaseType, name);
            }
            else
            {
                return field;
            }
        }

        public virtual void Stop()
        {
            // Signalling first makes the measurement thread's waits return false, letting it
            // finish, and Join then blocks the caller until it has.
            if (!quitHandle.Set()) throw new Exception("Error setting quit event.");
            if (this.measurementThread != null)
            {
                this.measurementThread.Join();
            }
        }

        public event EndMeasurementDelegate EndMeasurement;

        protected void MeasurementEnded()
        {
            if (this.EndMeasurement != null)
            {
                this.EndMeasurement(0);
            }
        }

		/// <summary>
		/// timeElapsed counts milliseconds from startTime, not from the previous call. For example,
		/// with timeElapsed 500 it waits until startTime plus 500 ms, polling the quit event every
		/// 10 ms. It returns false as soon as Stop is signalled and true once that time has passed.
		/// </summary>
		protected bool WaitForNextMeasurement( int timeElapsed )
		{
			if( syncMode )
				return true;

			DateTime next = startTime.AddMilliseconds( timeElapsed );
			// This zero-timeout check catches a Stop even when the target time has already passed
			// and the loop would not run.
			if( quitHandle.WaitOne( 0, false ) )
			{
				return false;
			}

			while( DateTime.Now < next )
			{
				if( quitHandle.WaitOne( 10, false ) )
				{
					return false;
				}
			}
			
			return true;
		}

		protected void ResetStartTime()
		{
			startTime = DateTime.Now;
		}
		public abstract bool GetFeatureSupported( string name );

		public abstract System.Type GetInterfaceType { get; }

		protected abstract void DoMeasurement();
	}
}
