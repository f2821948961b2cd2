/*
 * A measurement whose public events ignore duplicate subscriptions. Start(ProbeCheckType) records
 * the check type and sets a first-run flag, which the first OnRawProbeDataReady call clears. It
 * reports measurement id 0, supports no named features and presents itself as IMeasurement.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
	class ProbeCheckEngine : MeasurementBase
	{
		public delegate void EndPostProbeCheckDelegate();
		public delegate void EndPreProbeCheckDelegate();
		public delegate void EndProbeCheckDelegate();

		public event ProbeDataReadyDelegate ProbeDataReady
		{
			add
			{
				// A handler already in the invocation list is not added again, so subscribing
				// twice still gives one call; remove takes the handler out as usual.
				if (probeDataReady == null || !ContainsDelegate(probeDataReady.GetInvocationList(), value))
				{
					probeDataReady += value;
				}
			}
			remove { probeDataReady -= value; }
		}

		public event EndPreProbeCheckDelegate EndPreProbeCheck
		{
			add
			{
				if (endPreProbeCheck == null || !ContainsDelegate(endPreProbeCheck.GetInvocationList(), value))
				{
					endPreProbeCheck += value;
				}
			}
			remove { endPreProbeCheck -= value; }
		}

		public event EndPostProbeCheckDelegate EndPostProbeCheck
		{
			add
			{
				if (endPostProbeCheck == null || !ContainsDelegate(endPostProbeCheck.GetInvocationList(), value))
				{
					endPostProbeCheck += value;
				}
			}
			remove { endPostProbeCheck -= value; }
		}

		public event EndProbeCheckDelegate EndProbeCheck
		{
			add
			{
				if (endProbeCheck == null || !ContainsDelegate(endProbeCheck.GetInvocationList(), value))
				{
					endProbeCheck += value;
				}
			}
			remove { endProbeCheck -= value; }
		}

		/// <summary>
		/// Delegate.Equals compares target and method, so a new delegate wrapping the same method
		/// on the same object counts as already present.
		/// </summary>
		static bool ContainsDelegate(System.Collections.Generic.IEnumerable<Delegate> list, Delegate value)
		{
			foreach (var d in list)
			{
				if (d.Equals(value)) return true;
			}
			return false;
		}

		ProbeDataReadyDelegate probeDataReady;
		EndPreProbeCheckDelegate endPreProbeCheck;
		EndPostProbeCheckDelegate endPostProbeCheck;
		EndProbeCheckDelegate endProbeCheck;

		/// <summary>
		/// Set by Start and cleared by the first OnRawProbeDataReady, so it marks the first data
		/// callback.
		/// </summary>
		bool firstRun;

		ProbeCheckType probeCheckType;

		public ProbeCheckEngine(IHardware hardware) : base(hardware)
		{
		}

		void OnRawProbeDataReady()
		{
			if (firstRun)
			{
				// It seems the first result has missing bytes...
				firstRun = false;
			}
		}

		void Listen()
		{
		}

		public void Start(ProbeCheckType inProbeCheckType)
		{
			probeCheckType = inProbeCheckType;

			firstRun = true;
		}

		public override int MeasurementId
		{
			get { return 0; }
		}

		public override bool GetFeatureSupported(string name)
		{
			return false;
		}

		public override Type GetInterfaceType
		{
			get { return typeof(IMeasurement); }
		}

		protected override void Start(ZALNERO.Common.StandardCommunication.IStandardCommunication comm, bool commandLogMode)
		{
		}
	}
}
