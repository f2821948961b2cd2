namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// Creates the user interface of the suite's modules.
    /// </summary>
    public class ModuleUiCreator
    {
    }
}
