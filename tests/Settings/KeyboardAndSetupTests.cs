/*
 * Round-trips keypad, noise-limit, overlay, monitor and general settings through a new XML root
 * element. Each test then checks that values come back, that defaults appear where nothing was
 * written, and that clones don't share state with the original. The keypad test also counts change
 * events and per-key observer calls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.AUD.SettingsData;
using ZALNERO.AUD.SettingsData.KeyboardHandling;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.Common.XmlTools;

namespace Tests.Settings
{
    public class KeyboardAndSetupTests
    {
        private static XmlElement NewRoot() => XmlHelper.CreateDocument("Root").DocumentElement;

        [Fact]
        public void KeypadCommandsNotifyObserversSaveLoadAndClone()
        {
            var keypad = new AudiometerKeyboardSettings(TestType.Bekesy);
            int changed = 0, f1 = 0, f2 = 0;
            keypad.SettingsChanged += () => changed++;
            keypad.AddObserver(Key.F1, () => f1++);
            keypad.AddObserver(Key.F2, () => f2++);

            var present = new Command(CommandIds.PresentStimulus, new[] { CommandIds.Add5 });
            keypad.AddCommand(Key.F1, present);
            keypad.SelectedKey = Key.F2;
            keypad.AddCommandToSelectedKey(new Command(CommandIds.Masker));
            // Same id but no iterators does not match the stored command, so nothing is removed
            // and no event fires: counts stay at 2 changes, 1 F1 call, 1 F2 call.
            keypad.RemoveCommand(Key.F1, new Command(CommandIds.PresentStimulus));
            Assert.Equal(new[] { 2, 1, 1 }, new[] { changed, f1, f2 });
            // Removing and re-adding the stored instance each fire SettingsChanged and the F1
            // observer once: 2+2 = 4 changes, 1+2 = 3 F1 calls, F2 still 1.
            keypad.RemoveCommand(Key.F1, present);
            keypad.AddCommand(Key.F1, present);
            Assert.Equal(new[] { 4, 3, 1 }, new[] { changed, f1, f2 });

            XmlElement root = NewRoot();
            keypad.Save(root);
            var loaded = new AudiometerKeyboardSettings(TestType.Bekesy);
            loaded.Load(root);
            Command loadedPresent = loaded.GetCommands(Key.F1).Single();
            Assert.Equal(CommandIds.PresentStimulus, loadedPresent.Id);
            Assert.Equal(new[] { CommandIds.Add5 }, loadedPresent.Iterators.ToArray());
            Assert.Equal(CommandIds.Masker, loaded.GetCommands(Key.F2).Single().Id);

            // The clone carries over F1's command but has its own keypad: adding to F4 on the
            // clone leaves the original's F4 empty.
            var clone = (AudiometerKeyboardSettings)keypad.Clone();
            clone.AddCommand(Key.F4, new Command(CommandIds.Test));
            Assert.Single(clone.GetCommands(Key.F1));
            Assert.Empty(keypad.GetCommands(Key.F4));
        }

        [Fact]
        public void AmbientNoiseLimitsArePerConductionType()
        {
            var noise = new AmbientNoiseSetup { Active = true };
            noise.ACLimits.Limit500Hz = 31;
            noise.BCLimits.Limit500Hz = 32;
            noise.IPLimits.Limit500Hz = null;
            XmlElement root = NewRoot();
            noise.SaveSettings(root);
            // Saving a second time into the same root still loads back the values set above.
            noise.SaveSettings(root);

            var loaded = new AmbientNoiseSetup();
            loaded.LoadSettings(root);
            Assert.True(loaded.Active);
            Assert.Equal(31, loaded.Limit500Hz(ConductionTypes.AirConduction));
            // A combined flag value is answered with the air-conduction limit, 31, not bone's 32.
            Assert.Equal(31, loaded.Limit500Hz(ConductionTypes.BoneConduction | ConductionTypes.InsertConduction));
            Assert.Equal(32, loaded.Limit500Hz(ConductionTypes.BoneConduction));
            // A limit saved as null stays null instead of taking a default, while the insert 4000
            // Hz limit, never set, loads as 57.
            Assert.Null(loaded.Limit500Hz(ConductionTypes.InsertConduction));
            Assert.Equal(57, loaded.Limit4000Hz(ConductionTypes.InsertConduction));
        }

        [Fact]
        public void OverlayAndComparisonMonitorLoadWhatTheySaved()
        {
            var overlay = new PhonemesSoundOverlaySetup(null) { ShowSoundData = true, FontSize = 14 };
            overlay.DataPhonemes.Add(new PhonemesSoundOverlaySetupItem { hz = 250, db = 20, imagestring = "m", textOnly = true });
            overlay.DataSound.Add(new PhonemesSoundOverlaySetupItem { hz = 4000, db = 50, imagestring = "bird" });
            XmlElement root = NewRoot();
            // Both calls add a child to the root; the one written with false loads back with an
            // empty sound list, as LastChild below shows.
            overlay.SaveDataXML(root, true);
            overlay.SaveDataXML(root, false);

            var withImages = new PhonemesSoundOverlaySetup((XmlElement)root.FirstChild);
            Assert.True(withImages.ShowSound);
            Assert.Equal(14, withImages.FontSize);
            Assert.Equal(250, withImages.DataPhonemes.Single().hz);
            Assert.Equal("bird", withImages.DataSound.Single().imagestring);
            Assert.Empty(new PhonemesSoundOverlaySetup((XmlElement)root.LastChild).DataSound);

            var monitor = new QuickSINComparisonMonitorSetting("m1") { X = 5, Y = -3, Width = 640, Height = 480, WindowState = FormWindowState.Maximized, ExpandReadPanel = true };
            monitor.Save(root);
            // The monitor is rebuilt from the element found under its xmlName, including the
            // negative Y and the maximized state.
            var loaded = new QuickSINComparisonMonitorSetting(root[QuickSINComparisonMonitorSetting.xmlName]);
            Assert.Equal(new object[] { "m1", 5, -3, 640, 480, FormWindowState.Maximized, true },
                new object[] { loaded.Id, loaded.X, loaded.Y, loaded.Width, loaded.Height, loaded.WindowState, loaded.ExpandReadPanel });
        }

        [Fact]
        public void SettingsGiveDefaultsWhenMissingAndReadBackWhenPresent()
        {
            XmlElement settings = NewRoot();
            Assert.False(settings.GetSettingAsBool(SettingsDataEnum.MonitorOnSpeaker));
            Assert.Equal(FilterMode.Filter_Through_SP_PC, settings.GetSettingAsEnum<FilterMode>(SettingsDataEnum.FilterMode));
            Assert.Equal(Guid.Empty, settings.GetSettingAsGuid(SettingsDataEnum.LastActiveProtocol));
            // The getter also wrote its default into the element: a MonitorOnSpeaker child now
            // exists holding false.
            Assert.Equal("false", settings[SettingsDataEnum.MonitorOnSpeaker.ToString()].InnerText);

            Guid last = Guid.NewGuid();
            XmlElement stored = settings.OwnerDocument.CreateElement("LastActiveProtocol");
            stored.InnerText = last.ToString();
            // Afterwards only one LastActiveProtocol child exists, so SaveData replaced the
            // default the Guid getter wrote earlier instead of adding a second.
            settings.SaveData(SettingsDataEnum.LastActiveProtocol, stored);
            settings[SettingsDataEnum.MonitorOnSpeaker.ToString()].InnerText = "true";
            Assert.Equal(last, settings.GetSettingAsGuid(SettingsDataEnum.LastActiveProtocol));
            Assert.True(settings.GetSettingAsBool(SettingsDataEnum.MonitorOnSpeaker));
            Assert.Single(settings.SelectNodes("LastActiveProtocol"));
            // A list setting that is missing comes back as an element with no children.
            Assert.Empty(settings.GetSettingAsXmlElement(SettingsDataEnum.HiddenProtocols).ChildNodes.Cast<XmlNode>());
        }
    }
}
