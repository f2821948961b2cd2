namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The result of a DP test; the values come from the device.</summary>
    public enum TestStatusType
    {
        NA = 0,
        OK = 1,
        Pass = 2,
        Refer = 3,
        UserAborted = 4,
    }
}
