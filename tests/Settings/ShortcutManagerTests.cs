/*
 * Checks the shortcut manager's default key tables per test type, its key checks, and a customised
 * key. That key goes through update, save to a file, restore to defaults and import into a second
 * manager. Each test builds its own manager, so no key tables carry over between them.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.AUD.SettingsData;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;

namespace Tests.Settings
{
    public class ShortcutManagerTests
    {
        [Fact]
        public void DefaultsArePerTestTypeAndLookupNeedsNoPriorCall()
        {
            var manager = new ShortcutManager();
            // The first dictionary lookup fills in the defaults of every test type.
            var mha = manager.GetShortcutDictionary(TestType.MHA);
            Assert.Equal(Keys.D7, manager.GetShortcutKey(TestType.MHA, CommandIds.ChangeLimitation));
            // One command maps to different keys per test type: 7 for MHA, Keys.Zoom for Tone.
            Assert.Equal(Keys.Zoom, manager.GetShortcutKey(TestType.Tone, CommandIds.ChangeLimitation));
            Assert.Equal(CommandIds.ToggleLimitation, mha[Keys.D7].Id);
            // MHA's D7 entry is a toggle whose iterators are the add and remove commands.
            Assert.Equal(new[] { CommandIds.AddLimitation, CommandIds.RemoveLimitation }, mha[Keys.D7].Iterators.ToArray());
            Assert.Equal(CommandIds.ProcedureNRPressed, manager.GetShortcutDictionaryIds(TestType.Common)[Keys.F1]);
            Assert.Equal(CommandIds.Increase, manager.GetShortcutDictionaryIds(TestType.SIN)[Keys.Right]);
            Assert.Equal(CommandIds.QuickSINNumberZero, manager.GetShortcutDictionary(TestType.QuickSIN)[Keys.NumPad0].Id);
            Assert.Equal(Keys.D, manager.GetShortcutKey(TestType.ANL, CommandIds.SpeechTriggerClipboardOriginal));
        }

        [Fact]
        public void KeyChecksRefuseRestrictedAndUsedKeys()
        {
            var manager = new ShortcutManager();
            manager.GetShortcutDictionary(TestType.Common);

            // Shift+Q is restricted while plain Q is not, so modifier bits are part of the check.
            Assert.True(manager.CheckIfKeyIsRestricted(Keys.Q | Keys.Shift));
            Assert.False(manager.CheckIfKeyIsRestricted(Keys.Q));
            Assert.False(manager.CheckIfKeyValid(TestType.Weber, Keys.Q | Keys.Shift));
            // Weber refuses restricted keys and keys already bound: F1 holds a common command,
            // Left is Weber's default slider key; plain Q is accepted.
            Assert.False(manager.CheckIfKeyValid(TestType.Weber, Keys.F1));
            Assert.False(manager.CheckIfKeyValid(TestType.Weber, Keys.Left));
            Assert.True(manager.CheckIfKeyValid(TestType.Weber, Keys.Q));
            Assert.False(manager.CheckIfKeyValid(TestType.Common, Keys.Left));
        }

        [Fact]
        public void CustomKeysUpdateRestoreAndTravelThroughAFile()
        {
            var manager = new ShortcutManager();
            manager.GetShortcutDictionary(TestType.Common);
            ShortcutKey weberLeft = manager.GetShortcutList(TestType.Weber).Single(s => s.Key == CommandIds.WeberSliderLeft);
            // The custom value is the Keys flags string, here "Q, Control", which UpdateShortcut
            // turns back into the key the dictionary is indexed by.
            weberLeft.CustomValue = (Keys.Q | Keys.Control).ToString();
            manager.UpdateShortcut(weberLeft);
            Assert.Equal(CommandIds.WeberSliderLeft, manager.GetShortcutDictionaryIds(TestType.Weber)[Keys.Q | Keys.Control]);

            string file = Path.GetTempFileName();
            try
            {
                manager.SaveShortcutsToFile(file);
                // Restoring puts Weber's slider back on Left in this manager, but the file saved
                // just before keeps the custom key.
                manager.RestoreToDefaultShortcuts();
                Assert.Equal(Keys.Left, manager.GetShortcutKey(TestType.Weber, CommandIds.WeberSliderLeft));

                var imported = new ShortcutManager();
                imported.GetShortcutDictionary(TestType.Common);
                imported.ImportShortcuts(file);
                Assert.Equal(Keys.Q | Keys.Control, imported.GetShortcutKey(TestType.Weber, CommandIds.WeberSliderLeft));
                // The import applies the custom key while the key that was not customised keeps
                // its default.
                Assert.Equal(Keys.Right, imported.GetShortcutKey(TestType.Weber, CommandIds.WeberSliderRight));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
