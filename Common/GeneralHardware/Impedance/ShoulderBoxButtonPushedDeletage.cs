namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>A shoulder-box button was pushed.</summary>
    public delegate void ShoulderBoxButtonPushedDeletage(int button);
}
