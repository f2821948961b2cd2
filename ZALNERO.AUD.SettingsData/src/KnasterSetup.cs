using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Setup of the Knaster (Kamiak) test: its audiometer keypad.
    /// </summary>
    public class KnasterSetup : AudiometerKeyboardSetup
    {
        public KnasterSetup() : base(TestType.Kamiak)
        {
        }
    }
}
