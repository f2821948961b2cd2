namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>A DPOAE test over levels at one frequency.</summary>
    public interface IDpIoMeasurement : IDpMeasurement
    {
        void AddMeasurePoint(DPIoPoint newPoint);
    }
}
