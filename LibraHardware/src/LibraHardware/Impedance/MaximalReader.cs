/*
 * Reads the maximum output levels that the hardware reports for the probe and for the shoulder
 * box, and tracks whether each one is connected. Connection events from ProbeStatusMonitor update
 * two disconnected flags. When a device comes back, the NewMaximalsAvailable event tells listeners
 * to query again. GetMaximal is a lazy iterator: each GetMaxLevel command is sent only when
 * enumeration reaches it, and a device marked disconnected yields an empty sequence.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Impedance
{
	using ProbeStatus = ZALNERO.Common.GeneralHardware.Auxiliary.ProbeStatus;

	class MaximalReader : IMaximalReader
	{
		/// <summary>
		/// Starts with a no-op handler, so the event can be raised without a null check as long as
		/// that handler stays attached.
		/// </summary>
		public event NewMaximalsAvailableDelegate NewMaximalsAvailable = new NewMaximalsAvailableDelegate((status) =>
        {
	        return;
        });

		/// <summary>
		/// Codes written as the first word of a GetMaxLevel request; only ProbeCh1Ipsi and
		/// ContraPhone1Default are used in this class.
		/// </summary>
		private enum MaximalOutputType
		{
			ProbeCh1Ipsi = 1,
			ContraPhone1Default = 4,
			ContraPhone2 = 8,
			StereoHeadsetCh1Left = 16,
			StereoHeadsetCh2Right = 32
		};

		/// <summary>
		/// Codes written as the second word of a GetMaxLevel request; only PureTone, NbNoise and
		/// OtherNoiseStim are sent here.
		/// </summary>
		private enum MaximalStimulusType
		{
			PureTone = 1,
			NbNoise = 2,
			OtherNoiseStim = 4,
			Wbr = 8,
			SoundFile = 16,
			ExtraStim1 = 32,
			ExtraStim2 = 64
		};

		private readonly LibraHardware hardware;
		private bool probeDisconnected = false;
		private bool shoulderBoxDisconnected = false;
		/// <summary>
		/// Last reported shoulder box status, passed to listeners when the probe reconnects so they
		/// still get the shoulder box state.
		/// </summary>
		private ShoulderBoxStatus shoulderBoxStatus = ShoulderBoxStatus.Unknown;

		public MaximalReader(LibraHardware hardware, ProbeStatusMonitor probeStatusMonitor)
		{
			this.hardware = hardware;
			probeStatusMonitor.ProbeStatusEvent += ProbeStatusChanged;
			probeStatusMonitor.ShoulderBoxStatusEvent += OnShoulderBoxStatusEvent;
			// Seeds both flags from the monitor's current state, so GetMaximal behaves correctly
			// before any status event arrives.
			probeDisconnected = !probeStatusMonitor.ProbeConnected;
			shoulderBoxDisconnected = !probeStatusMonitor.ShoulderBoxConnected;
		}

		/// <summary>
		/// A Connected status clears the flag and raises NewMaximalsAvailable. Any other status
		/// raises the event only when the box was marked disconnected and the new status is not
		/// NotConnected. When the box was connected, the flag simply becomes true for NotConnected
		/// and false otherwise.
		/// </summary>
		private void OnShoulderBoxStatusEvent(ShoulderBoxStatus newShoulderBoxStatus)
		{
			shoulderBoxStatus = newShoulderBoxStatus;
			if (newShoulderBoxStatus == ShoulderBoxStatus.Connected)
			{
				if (newShoulderBoxStatus == ShoulderBoxStatus.NotConnected)
				{
					shoulderBoxDisconnected = (newShoulderBoxStatus == ShoulderBoxStatus.NotConnected);
					return;
				}
				shoulderBoxDisconnected = false;
				NewMaximalsAvailable(newShoulderBoxStatus);
				return;
			}
			if (shoulderBoxDisconnected)
			{
				if (newShoulderBoxStatus == ShoulderBoxStatus.NotConnected)
				{
					return;
				}
				shoulderBoxDisconnected = false;
				NewMaximalsAvailable(newShoulderBoxStatus);
				return;
			}
			else
			{
				shoulderBoxDisconnected = (newShoulderBoxStatus == ShoulderBoxStatus.NotConnected);
			}
		}

		/// <summary>
		/// Raises NewMaximalsAvailable only on the change from NotConnected to any other status. A
		/// NotConnected report while connected just sets the flag, and a repeated report of the
		/// same state does nothing.
		/// </summary>
		private void ProbeStatusChanged(ProbeStatus probeStatus)
		{
			if (probeDisconnected)
			{
				if (probeStatus == ProbeStatus.NotConnected)
				{
					return;
				}
				probeDisconnected = false;
				NewMaximalsAvailable(shoulderBoxStatus);
				return;
			}
			else if (probeStatus == ProbeStatus.NotConnected)
			{
				probeDisconnected = true;
			}
		}

		public IEnumerable<IMaximalInfo> GetMaximal(OutputType outputType)
		{
			// One Parameters object carries each request and, after SendCommand, the reply to it,
			// so it is cleared before the next request is written.
			Parameters parameters = new Parameters();
			switch (outputType)
			{
			case OutputType.Probe:
				if (probeDisconnected)
				{
					yield break;
				}

				parameters.Write<short>(MaximalReader.MaximalOutputType.ProbeCh1Ipsi);
				parameters.Write<short>(MaximalReader.MaximalStimulusType.PureTone);
				hardware.SendCommand(Command.GetMaxLevel, ref parameters, false);
				// The reply is read word by word in a fixed order, and the discarded reads skip
				// words that have no entry here, so removing one shifts every later frequency.
				// Levels arrive in tenths and are integer-divided, e.g. 1053 becomes 105.
				parameters.ReadUInt16();
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.PureTone, 500, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.PureTone, 1000, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.PureTone, 2000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 3000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 4000, parameters.ReadUInt16() / 10);
				parameters.Clear();
				parameters.Write<short>(MaximalReader.MaximalOutputType.ProbeCh1Ipsi);
				parameters.Write<short>(MaximalReader.MaximalStimulusType.NbNoise);
				hardware.SendCommand(Command.GetMaxLevel, ref parameters, false);
				parameters.ReadUInt16();
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.NBNoise, 500, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.NBNoise, 1000, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.NBNoise, 2000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 3000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 4000, parameters.ReadUInt16() / 10);
				parameters.Clear();
				parameters.Write<short>(MaximalReader.MaximalOutputType.ProbeCh1Ipsi);
				parameters.Write<short>(MaximalReader.MaximalStimulusType.OtherNoiseStim);
				hardware.SendCommand(Command.GetMaxLevel, ref parameters, false);
				// This reply holds three levels with no frequency; they are yielded with frequency
				// 0 in the order chirp, WBR, sound file.
				yield return new MaximalInfo(SignalType.EcklyedChirp, 0, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.WBR, 0, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.SoundFile, 0, parameters.ReadUInt16() / 10);
				break;
			// The shoulder box reply gives eight levels, from 250 to 8000 Hz, against five for the
			// probe, and its skipped words fall in different places.
			case OutputType.ShoulderBox:
				if (shoulderBoxDisconnected)
				{
					yield break;
				}
				parameters.Write<short>(MaximalReader.MaximalOutputType.ContraPhone1Default);
				parameters.Write<short>(MaximalReader.MaximalStimulusType.PureTone);
				hardware.SendCommand(Command.GetMaxLevel, ref parameters, false);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.PureTone, 250, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 500, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.PureTone, 1000, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.PureTone, 2000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 3000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 4000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 6000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.PureTone, 8000, parameters.ReadUInt16() / 10);
				parameters.Clear();
				parameters.Write<short>(MaximalReader.MaximalOutputType.ContraPhone1Default);
				parameters.Write<short>(MaximalReader.MaximalStimulusType.NbNoise);
				hardware.SendCommand(Command.GetMaxLevel, ref parameters, false);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.NBNoise, 250, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 500, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.NBNoise, 1000, parameters.ReadUInt16() / 10);
				parameters.ReadUInt16();
				yield return new MaximalInfo(SignalType.NBNoise, 2000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 3000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 4000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 6000, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.NBNoise, 8000, parameters.ReadUInt16() / 10);
				parameters.Clear();
				parameters.Write<short>(MaximalReader.MaximalOutputType.ContraPhone1Default);
				parameters.Write<short>(MaximalReader.MaximalStimulusType.OtherNoiseStim);
				hardware.SendCommand(Command.GetMaxLevel, ref parameters, false);
				yield return new MaximalInfo(SignalType.EcklyedChirp, 0, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.WBR, 0, parameters.ReadUInt16() / 10);
				yield return new MaximalInfo(SignalType.SoundFile, 0, parameters.ReadUInt16() / 10);
				break;
			}
		}
	}
}
