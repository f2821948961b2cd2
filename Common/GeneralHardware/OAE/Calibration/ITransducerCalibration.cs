/*
 * Extends IMeasurement for calibrating one DPOAE probe output. Frequency, output, signal, target
 * level and value are set, Gain is read back, and events report the microphone gain and values
 * outside their norms.
 */
namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>Calibration of a DPOAE probe output.</summary>
    public interface ITransducerCalibration : IMeasurement
    {
        int Frequency { get; set; }
        OutputTransducer Output { get; set; }
        OAE.SignalType Signal { get; set; }
        double CalibrationLevel { get; set; }
        double CalibrationValue { get; set; }
        double Gain { get; }
        event MichrophoneResultDelegate ProbeMichrophoneResult;
        event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange;
        event MichrophoneRangeDelegate CalibrationValueRangeChanged;
        void UpdateConfiguration();
        void CalculateGain();
    }
}
