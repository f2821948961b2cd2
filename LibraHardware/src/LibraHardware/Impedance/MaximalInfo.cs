/*
 * Holds one maximum output level together with its signal type and frequency; the properties are
 * set only by the constructor, and MaximalReader creates these objects from hardware replies.
 */
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Libra.Common.LibraHardware.Impedance	
{
	class MaximalInfo : IMaximalInfo
	{
		public MaximalInfo(SignalType signalType, int frequency, int maxLevel)
		{
			this.SignalType = signalType;
			this.Frequency = frequency;
			this.MaxLevel = maxLevel;
		}

        public int Frequency { get; private set; }
        public SignalType SignalType { get; private set; }
        public int MaxLevel { get; private set; }
    }
}
