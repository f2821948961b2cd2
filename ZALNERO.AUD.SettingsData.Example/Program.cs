/*
 * Round-trips each kind of setting through storage into a fresh object, so the printed values show
 * what survived. Main runs three steps in a fixed order that share only the output folder. The
 * protocol step writes its XML document by hand and reads it back with Protocol.LoadSettings, the
 * shortcut step rebinds one Common shortcut and imports the saved file into a second
 * ShortcutManager, and the global step saves one instance and prints another.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.AUD.SettingsData.KeyboardHandling;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData.Example
{
    /// <summary>
    /// Builds a protocol, the PC shortcuts and the global AUD settings, saves each, loads it back
    /// and prints what was loaded. The files go to the folder given as the first argument (default:
    /// the temp folder); the global settings go where GlobalAUDSettings keeps them.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            // Creating a folder that already exists does nothing, and this makes sure the later
            // file saves have a folder to write into.
            Directory.CreateDirectory(folder);
            SaveAndLoadProtocol(Path.Combine(folder, "Protocol.xml"));
            SaveAndLoadShortcuts(Path.Combine(folder, "Shortcuts.xml"));
            SaveAndLoadGlobalSettings();
        }

        private static void SaveAndLoadProtocol(string file)
        {
            var protocol = new Protocol { ProtocolName = "Example", Guid = Guid.NewGuid(), Readonly = true, PrintTemplateID = "Report1" };
            protocol.ANLSettings.DefaultTalkBackLevel = 45;
            protocol.ANLSettings.CD_Name = "Story CD";
            // F1 gets PresentStimulus with two iterator ids, which the keypad loop below prints in
            // parentheses after the command id.
            protocol.SpeechSettings.AudiometerKeyboardSettings.AddCommand(Key.F1, new Command(CommandIds.PresentStimulus, new[] { CommandIds.Add5, CommandIds.Subtract5 }));
            protocol.ToneSettings.AmbientNoiseSetup.Active = true;
            protocol.ToneSettings.AmbientNoiseSetup.BCLimits.Limit1000Hz = 30;
            protocol.ToneSettings.PhonemesSoundOverlaySetup.DataPhonemes.Add(new PhonemesSoundOverlaySetupItem { hz = 1000, db = 30, imagestring = "a", textOnly = true });

            // Load reads the name and guid from ProtocolName and the setups from Settings.
            XmlDocument document = XmlHelper.CreateDocument("Protocol");
            XmlHelper.AddElement(document.DocumentElement, "ProtocolName", protocol.ProtocolName).SetAttribute("guid", protocol.Guid.ToString());
            protocol.GetSettingsAsXml(XmlHelper.AddElement(document.DocumentElement, "Settings"), true, null);
            document.Save(file);

            var loadedDocument = new XmlDocument();
            loadedDocument.Load(file);
            // Loading into a new Protocol means any value the XML does not carry shows its
            // default. The SIN ratio printed below is never set here, for example.
            Protocol loaded = new Protocol().LoadSettings(loadedDocument.DocumentElement);

            Console.WriteLine($"Protocol '{loaded.ProtocolName}' {loaded.Guid} read-only={loaded.Readonly} print template={loaded.PrintTemplateID} ({file})");
            Console.WriteLine($"  ANL: talk back level {loaded.ANLSettings.DefaultTalkBackLevel}, CD '{loaded.ANLSettings.CD_Name}'");
            Console.WriteLine($"  SIN: startup signal to noise ratio {loaded.SpeechPerceptionInNoiseSettings.StartupSignalToNoiseRatio}");
            // Every Key value is tried, and keys with no commands print nothing, so an empty
            // keypad prints no keypad lines.
            foreach (Key key in Enum.GetValues(typeof(Key)))
            {
                var commands = loaded.SpeechSettings.AudiometerKeyboardSettings.GetCommands(key).ToList();
                if (commands.Count > 0)
                    Console.WriteLine($"  Speech keypad {key}: " + string.Join(", ", commands.Select(c => c.Id + (c.Iterators.Any() ? " (" + string.Join(", ", c.Iterators) + ")" : ""))));
            }
            AmbientNoiseSetup noise = loaded.ToneSettings.AmbientNoiseSetup;
            // Only the BC limit at 1 kHz was set above, to 30, so the BC figure checks that value,
            // while the AC figure is whatever the loaded setup holds.
            Console.WriteLine($"  Ambient noise active={noise.Active} {noise.Standard}: 1 kHz AC {noise.Limit1000Hz(ConductionTypes.AirConduction)} dB, BC {noise.Limit1000Hz(ConductionTypes.BoneConduction)} dB");
            foreach (var item in loaded.ToneSettings.PhonemesSoundOverlaySetup.DataPhonemes)
                Console.WriteLine($"  Phoneme '{item.imagestring}' at {item.hz} Hz, {item.db} dB");
        }

        private static void SaveAndLoadShortcuts(string file)
        {
            var manager = new ShortcutManager();
            // The first lookup fills in the default shortcuts.
            manager.GetShortcutDictionary(TestType.Common);
            // First throws if the Common list has no ToneToggle entry.
            ShortcutKey shortcut = manager.GetShortcutList(TestType.Common).First(s => s.Key == CommandIds.ToneToggle);
            // If Ctrl+T is rejected, the shortcut keeps its default binding and is saved
            // unchanged.
            if (manager.CheckIfKeyValid(TestType.Common, Keys.T | Keys.Control))
            {
                // Keys is a flags enum, so this string is "T, Control".
                shortcut.CustomValue = (Keys.T | Keys.Control).ToString();
                manager.UpdateShortcut(shortcut);
            }
            manager.SaveShortcutsToFile(file);

            var imported = new ShortcutManager();
            // The defaults are seeded before importing, just as for the first manager.
            imported.GetShortcutDictionary(TestType.Common);
            imported.ImportShortcuts(file);
            Console.WriteLine($"Shortcuts ({file}):");
            // Only the Common, MHA and ANL types are printed.
            foreach (var type in new[] { TestType.Common, TestType.MHA, TestType.ANL })
                foreach (var pair in imported.GetShortcutDictionaryIds(type))
                    Console.WriteLine($"  {type,-7} {pair.Key,-24} {pair.Value}");
        }

        private static void SaveAndLoadGlobalSettings()
        {
            var settings = new GlobalAUDSettings { SaveIPasAC = true, UseGermanSpeechConversion = false };
            settings.Save();
            // The printed flags come from this separate instance, not from the one that was saved.
            var loaded = new GlobalAUDSettings();
            Console.WriteLine($"Global AUD settings: SaveIPasAC={loaded.SaveIPasAC} UseGermanSpeechConversion={loaded.UseGermanSpeechConversion}");
        }
    }
}
