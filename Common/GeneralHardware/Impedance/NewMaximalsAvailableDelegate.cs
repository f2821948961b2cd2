using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>New maximal levels can be read.</summary>
    public delegate void NewMaximalsAvailableDelegate(ShoulderBoxStatus status);
}
