namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// Creates the suite's modules.
    /// </summary>
    public class ModuleCreator
    {
    }
}
