namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The shoulder box status changed.</summary>
    public delegate void ShoulderBoxStatusDelegate(ShoulderBoxStatus status);
}
