namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// Creates the suite's instrument.
    /// </summary>
    public class HardwareCreator
    {
    }
}
