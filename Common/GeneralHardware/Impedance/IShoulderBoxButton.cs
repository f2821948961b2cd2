namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>The buttons of the shoulder box.</summary>
    public interface IShoulderBoxButton
    {
        event ShoulderBoxButtonPushedDeletage ShoulderBoxButtonPushed;
    }
}
