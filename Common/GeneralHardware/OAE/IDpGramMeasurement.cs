namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>A DPOAE test over frequencies.</summary>
    public interface IDpGramMeasurement : IDpMeasurement
    {
        void AddMeasurePoint(DPGramPoint newPoint);
    }
}
