namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.ModuleSelection
{
    /// <summary>
    /// Chooses the module a suite starts with: the default choice.
    /// </summary>
    public class DefaultModuleSelector
    {
    }
}
