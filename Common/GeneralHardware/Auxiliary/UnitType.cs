namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>A unit of the hardware with its own serial number; the values go to the device.</summary>
    public enum UnitType
    {
        ProbeSet,
        ShoulderboxSet,
        Mainboard,
        PreampTransducer,
    }
}
