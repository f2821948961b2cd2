/*
 * Drives a DPOAE transducer calibration through SetDpPuretoneLevelCalibration commands. Start
 * registers for microphone gain events, loads the calibration limits for the current transducer,
 * output, signal and frequency, switches the tone on and picks a starting calibration value.
 * Setting CalibrationValue resends the level at once, CalculateGain requests a gain and checks it
 * against norms, and Stop switches the tone off. Every request begins with output, frequency index
 * and calibration level from GetParameters, followed by five shorts whose meaning depends on the
 * caller.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE.Calibration;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using System;

namespace ZALNERO.Libra.Common.LibraHardware.Oae.Calibration
{
	internal sealed class TransducerCalibration : 
		MeasurementBase, ITransducerCalibration
	{
		public int Frequency { get; set; } = 125;

		public TransducerCalibration(IHardware hardware)
			: base(hardware)
		{
			setup = hardware.GetInterface<IDpoaeSetup>();
			standard = hardware.GetInterface<IDpoaeStandard>();
			calibrationNorms = hardware.GetInterface<ICalibrationNorms>();
		}

		private OutputTransducer output;
		public new OutputTransducer Output
		{
			get
			{
				return output;
			}
			set
			{
				output = value;
				// GetParameters and the calibration info lookup both use transducerType, so set
				// Output before Start or CalculateGain; until then the field keeps its default
				// value.
				transducerType = setup[output];
			}
		}

		public ZALNERO.Common.GeneralHardware.OAE.SignalType Signal { get; set; }
		public double CalibrationLevel { get; set; } = double.NaN;

		private TransducerType transducerType;
		private double calibrationValue;
		private double max;
		private double calibrationMax;

		private readonly IDpoaeSetup setup;
		private readonly IDpoaeStandard standard;
		private readonly ZALNERO.Common.GeneralHardware.OAE.Calibration.ICalibrationNorms calibrationNorms;

		public void UpdateConfiguration()
		{
			// Restarts the measurement so the calibration info and level are loaded again for the
			// current settings.
			Stop();
			Start();
		}

		public double CalibrationValue
		{
			get { return calibrationValue; }
			set
			{
				calibrationValue = value;
				// Setting the property sends the new level immediately; Start assigns the field
				// directly when it must not send.
				SendCalibration();
			}
		}

		public double MinCalibrationValue
		{
			get { return 0.0; }
		}

		public double MaxCalibrationValue
		{
			get { return 30.0; }
		}

		private const double ReferenceLevel = 105;

		public void CalculateGain()
		{
			Parameters parameters = GetParameters(true);
			parameters.Write<short>((short)0);
			// Requested level in tenths, relative to the 105 reference; e.g. a calibration value
			// of 30 gives (105 - 30) * 10 = 750. Convert.ToInt16 throws OverflowException outside
			// the short range.
			parameters.Write<short>(System.Convert.ToInt16(((ReferenceLevel - calibrationValue) * 10)));
			parameters.Write<short>((short)1);
			parameters.Write<short>(this.max * 10);
			parameters.Write<short>((short)1);
			hardware.Communication.SendCommand((ushort)Command.SetDpPuretoneLevelCalibration, ref parameters);

			// Four reply words are skipped; the fifth is the gain in tenths, e.g. 123 becomes
			// 12.3.
			parameters.ReadInt16();
			parameters.ReadInt16();
			parameters.ReadInt16();
			parameters.ReadInt16();
			Gain = parameters.ReadInt16() / 10.0;
			ProbeMichrophoneResult(Gain);

			double min = calibrationNorms.GetProbeMicrophoneGainNormMin(Frequency);
			if (Gain < min)
			{
				ProbeMichrophoneGainOutOfRange(
					ErrorRange.BelowAbsolutNormMinimum, min);
			}

			// This local max is the norm maximum, separate from the field this.max sent in the
			// request.
			double max = calibrationNorms.GetProbeMicrophoneGainNormMax(Frequency);
			if (Gain > max)
			{
				ProbeMichrophoneGainOutOfRange(
					ErrorRange.AboveAbsolutNormMaximum, max);
			}
		}

		public double Gain
		{
			get;
			private set;
		}

		public override bool GetFeatureSupported(string name)
		{
			switch (name)
			{
				case "Signal":
				case "Frequency":
				case "CalibrationLevel":
				case "CalibrationValue":
				case "MinCalibrationValue":
				case "MaxCalibrationValue":
					return true;
			}
			return false;
		}


		public override System.Type GetInterfaceType
		{
			get { return typeof(ITransducerCalibration); }
		}


		public override int MeasurementId
		{
			get { return 1073938433; }
		}

		protected override void Start(IStandardCommunication comm, bool commandLogMode)
		{
			comm.SetEventReceiver((ushort)Events.MicrophoneGainDpoae, MicrophoneGainMeasured);

			// Get calibration information for current setting
			CalibrationInfo info = standard.GetCalibrationInfo(transducerType, output, Signal, Frequency);
			// MaxLevelSPL is only a first value; it is replaced below by the maximum the hardware
			// reports.
			max = info.MaxLevelSPL;

			calibrationMax = info.CalibrationMax;
			CorrectCalibrationLevel();

			Parameters parameters = GetParametersOnOff(1);
			comm.SendCommand((ushort)Command.SetDpPuretoneLevelCalibration, ref parameters);
			parameters.ReadInt16();
			parameters.ReadInt16();
			// Reply layout: two skipped words, then current level, maximum level and gain, all in
			// tenths.
			double currentLevel = (parameters.ReadInt16()) / 10.0;
			max = (parameters.ReadInt16()) / 10.0;
			Gain = (parameters.ReadInt16()) / 10.0;
			ProbeMichrophoneResult(Gain);

			// Determine starting level
			if ((currentLevel <= 50) || (currentLevel > 150))
			{
				// Current level is not ok, start with default level 30 db
				calibrationValue = 30.0;
				SendCalibration();
			}
			else
			{
				// A current level inside (50, 150] is kept and converted back to a calibration
				// value, e.g. 95 with calibrationMax 65 gives 30; assigning the field avoids
				// sending it again.
				calibrationValue = currentLevel - calibrationMax;
			}
		}

		protected override void Stop(IStandardCommunication comm)
		{
			// The receiver is removed even when nothing else is sent, so no gain events arrive
			// after Stop.
			comm.RemoveEventReceiver((ushort)Events.MicrophoneGainDpoae);
			if (!running || !comm.Connected)
			{
				return;
			}
			CorrectCalibrationLevel();
			Parameters parameters = GetParametersOnOff(0);
			comm.SendCommand((ushort)Command.SetDpPuretoneLevelCalibration, ref parameters);
		}

		private Parameters GetParameters(bool throwException)
		{
			// Only CalculateGain asks for an exception on an undefined or unknown hardware
			// transducer type; the other callers send the request anyway.
			HwTransducerType hwTransducerType = DpoaeSetup.ToHardwareType(transducerType);
			if (hwTransducerType == HwTransducerType.Undefined || hwTransducerType == HwTransducerType.Unknown)
			{
				if (throwException)
				{
					throw new System.NotSupportedException();
				}
			}
			Parameters parameters = new Parameters();
			parameters.Write<short>(DpoaeSetup.ToHardwareOutput(output));
			// Sends the index of Frequency in StandardFrequencies, e.g. 1000 gives 4; a frequency
			// not in the table gives the negative complement from BinarySearch, e.g. 1200 gives
			// -6.
			parameters.Write<short>(System.Array.BinarySearch(StandardFrequencies, Frequency));
			parameters.Write<short>(CalibrationLevel * 10);
			return parameters;
		}

		private Parameters GetParametersOnOff(short onOffFlag)
		{
			Parameters parameters = GetParameters(false);
			parameters.Write<short>((short)0);
			parameters.Write<short>((short)0);
			parameters.Write<short>((short)0);
			parameters.Write<short>(max * 10);
			parameters.Write<short>(onOffFlag);
			return parameters;
		}

		private void SendCalibration()
		{
			// The hardware level is the calibration value plus calibrationMax, e.g. 30 + 65 = 95,
			// sent as 950.
			double level = calibrationValue + calibrationMax;
			Parameters parameters = GetParameters(false);
			parameters.Write<short>((short)1);
			parameters.Write<short>(level * 10);
			parameters.Write<short>((short)0);
			parameters.Write<short>(max * 10);
			parameters.Write<short>((short)1);
			hardware.Communication.SendCommand((ushort)Command.SetDpPuretoneLevelCalibration, ref parameters);
		}

		/// <summary>
		/// Handles MicrophoneGainDpoae events: the first word is a gain in tenths, forwarded to
		/// ProbeMichrophoneResult without updating Gain.
		/// </summary>
		private void MicrophoneGainMeasured(
			ushort command, Parameters parameters,
			System.IO.Stream stream, int length)
		{
			ProbeMichrophoneResult(parameters.ReadInt16() / 10.0);
		}

		private void CorrectCalibrationLevel()
		{
			// Double.MinValue is treated like NaN, as an unset level.
			if (Double.IsNaN(CalibrationLevel) || CalibrationLevel == Double.MinValue)
			{
				CalibrationLevel = standard.GetDefaultCalibrationLevel(transducerType, output, Signal, Frequency);
			}
		}

		/// <summary>
		/// Must stay sorted in ascending order for the BinarySearch in GetParameters.
		/// </summary>
		private static readonly int[] StandardFrequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };
        public event MichrophoneResultDelegate ProbeMichrophoneResult = new MichrophoneResultDelegate((gain) =>
        {
	        return;
        });
        public event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange = new MichrophoneRangeDelegate((range, level) =>
        {
	       return;
        });
        public event MichrophoneRangeDelegate CalibrationValueRangeChanged =new  MichrophoneRangeDelegate((range, level) =>
        {
	     return;
        });
    }
}
