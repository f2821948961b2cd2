/*
 * Holds the settings for one DPOAE test point and turns them into the Parameters payload sent to
 * the hardware.
 */
using ZALNERO.Common.StandardCommunication;


namespace ZALNERO.Libra.Common.LibraHardware.Oae
{
	public class ExecutionPoint
	{
		public enum Type
		{
			DPIO,
			DPGram
		}



		public enum Sequence
		{
			NewSequence = 0,
			AddPoint = 1,
		}

		public Type PointType { get; set; }
		public string Guid { get; set; }
		public int F2 { get; set; }
		public int L1 { get; set; }
		public int SignalNoiseRelation { get; set; }

		public int MinimumLevel { get; set; }
		public int Stability { get; set; }
		public int MinimumResidualNoise { get; set; }
		public bool Mandatory { get; set; }
		public Sequence TestSequence { get; set; }
		public int MaximumTestPointTime { get; set; }
		public float ReliabilityToHardware { get; set; }

		public int DpBin { get; set; }
		public int F1Bin { get; set; }
		public int F2Bin { get; set; }

		public double BinWidth { get; set; }
		public double F2F1Ratio { get; set; }

		/// <summary>
		/// BinWidth defaults to 5383.0 / 1000 = 5.383. GetParameters does not send BinWidth, the
		/// bin fields, F2F1Ratio or Guid.
		/// </summary>
		public ExecutionPoint()
		{
			L1 = 0;
			F2 = 0;
			SignalNoiseRelation = 5;
			MinimumLevel = 0;
			Stability = 0;
			MinimumResidualNoise = 0;
			Mandatory = false;
			TestSequence = Sequence.NewSequence;
			MaximumTestPointTime = 30;
			ReliabilityToHardware = 497.3768F;
			F1Bin = 0;
			F2Bin = 0;
			DpBin = 0;
			BinWidth = 5383.0 / 1000;
		}

		public Parameters GetParameters()
		{
			Parameters parameters = new Parameters();

			// The first word is F2 for a DPGram point and L1 for a DPIO point.
			if (PointType == Type.DPGram)
			{
				parameters.Write<ushort>(F2);
			}
			else
			{
				parameters.Write<ushort>(L1);
			}

			// After that come minimum level, signal-noise relation, residual noise, stability and
			// the mandatory flag as bytes (signed where sbyte), one zero byte, then sequence, time
			// limit and reliability as shorts.
			parameters.Write<sbyte>(MinimumLevel);
			parameters.Write<byte>(SignalNoiseRelation);
			parameters.Write<sbyte>(MinimumResidualNoise);
			parameters.Write<byte>(Stability);
			parameters.Write<byte>(Mandatory ? 1 : 0);
			parameters.Write<byte>((byte)0);
			parameters.Write<short>(TestSequence);
			parameters.Write<short>(MaximumTestPointTime);
			// Rounded to a whole number, e.g. the default 497.3768 is sent as 497.
			parameters.Write<short>(System.Math.Round(ReliabilityToHardware, 0));

			return parameters;
		}
	}
}
