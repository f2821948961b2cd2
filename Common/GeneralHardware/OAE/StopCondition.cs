namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>When a DP test stops; the values go to the device.</summary>
    public enum StopCondition
    {
        FirstTestPoint = 0,
        Signal_To_Noise_Relation = 1,
        AllTestPoints_Passed_Or_TimeOut = 2,
    }
}
