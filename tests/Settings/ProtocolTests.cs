/*
 * Builds a protocol with distinct F1 commands on every test's keypad, plus tone noise limits and
 * overlay items, and saves it to XML. The tests load it back, drop setups from the XML to see
 * their defaults, clone it and clear it, comparing keypads through Describe strings. Build and
 * Save feed each of those tests. A further test reads a protocol from a session of the OtoAccess
 * server in the shared fixture.
 */
using System;
using System.Linq;
using System.Xml;
using SELDAVEX.Common.DatabaseInterface;
using Tests.Database;
using Xunit;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.AUD.SettingsData;
using ZALNERO.AUD.SettingsData.KeyboardHandling;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.Common.XmlTools;

namespace Tests.Settings
{
    /// <summary>Also loads a protocol from a session of the stand-in OtoAccess server, so it shares the database tests' server.</summary>
    [Collection("OtoAccess")]
    public class ProtocolTests
    {
        /// <summary>
        /// Given by xUnit from the collection's shared fixture; only the database-session test uses
        /// it.
        /// </summary>
        private readonly OtoAccessFixture fixture;

        public ProtocolTests(OtoAccessFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>The keypad setups of a protocol, each with the command the test puts on F1.</summary>
        private static AudiometerKeyboardSettings[] Keypads(Protocol p) => new[]
        {
            p.SpeechSettings.AudiometerKeyboardSettings, p.QuickSinSettings.AudiometerKeyboardSettings,
            p.MLDSettings.AudiometerKeyboardSettings, p.MHASettings.AudiometerKeyboardSettings,
            p.KnasterSettings.AudiometerKeyboardSettings, p.HLSSettings.AudiometerKeyboardSettings,
            p.SISISettings.AudiometerKeyboardSettings, p.WeberSettings.AudiometerKeyboardSettings,
            p.ANLSettings.AudiometerKeyboardSettings, p.SpeechPerceptionSettings.AudiometerKeyboardSettings,
            p.SpeechPerceptionInNoiseSettings.AudiometerKeyboardSettings
        };

        internal static XmlDocument Save(Protocol protocol)
        {
            XmlDocument document = XmlHelper.CreateDocument("Protocol");
            // The name sits in its own element with the guid as an attribute, beside the Settings
            // element; loading restores both name and guid from this document.
            XmlHelper.AddElement(document.DocumentElement, "ProtocolName", protocol.ProtocolName).SetAttribute("guid", protocol.Guid.ToString());
            protocol.GetSettingsAsXml(XmlHelper.AddElement(document.DocumentElement, "Settings"), true, null);
            return document;
        }

        internal static Protocol Build()
        {
            var protocol = new Protocol { ProtocolName = "P1", Guid = Guid.NewGuid(), Readonly = true, PrintTemplateID = "T7" };
            // GetValues returns the values sorted, so keypad i gets ids[i] with iterators
            // ids[i+20] and ids[i+40]; with eleven keypads the highest index is 50, so CommandIds
            // needs at least 51 values.
            var ids = (CommandIds[])Enum.GetValues(typeof(CommandIds));
            AudiometerKeyboardSettings[] keypads = Keypads(protocol);
            for (int i = 0; i < keypads.Length; i++)
                keypads[i].AddCommand(Key.F1, new Command(ids[i], new[] { ids[i + 20], ids[i + 40] }));
            protocol.ANLSettings.DefaultTalkBackLevel = 42;
            protocol.ANLSettings.OutputChannel2 = OutputChannel.Simulated;
            protocol.ANLSettings.ANL_Text_MCL_BNL = "noise text";
            AmbientNoiseSetup noise = protocol.ToneSettings.AmbientNoiseSetup;
            noise.Active = true;
            noise.IPLimits.Limit250Hz = 11;
            // Nulled here so the load test can check that the bone total limit comes back null
            // rather than as a default.
            noise.BCLimits.LimitTotal = null;
            protocol.ToneSettings.PhonemesSoundOverlaySetup.FontSize = 9;
            protocol.ToneSettings.PhonemesSoundOverlaySetup.ShowPhonemesData = true;
            protocol.ToneSettings.PhonemesSoundOverlaySetup.DataPhonemes.Add(new PhonemesSoundOverlaySetupItem { hz = 500, db = 25, imagestring = "s", textOnly = true });
            protocol.ToneSettings.PhonemesSoundOverlaySetup.DataSound.Add(new PhonemesSoundOverlaySetupItem { hz = 2000, db = 40, imagestring = "img" });
            return protocol;
        }

        private static string Describe(AudiometerKeyboardSettings keypad) =>
            string.Join(";", Enum.GetValues(typeof(Key)).Cast<Key>().SelectMany(k => keypad.GetCommands(k).Select(c => k + ":" + c.Id + "(" + string.Join(",", c.Iterators) + ")")));

        [Fact]
        public void SavedProtocolLoadsBackWithEverySetupKeypadAndOverlay()
        {
            Protocol original = Build();
            Protocol loaded = new Protocol().LoadSettings(Save(original).DocumentElement);

            Assert.Equal("P1", loaded.ProtocolName);
            Assert.Equal(original.Guid, loaded.Guid);
            Assert.True(loaded.Readonly);
            Assert.Equal("T7", loaded.PrintTemplateID);
            // Describe lists every key's commands as key:id(iterators), so equal sequences mean
            // all eleven keypads came back with the same commands and iterators in order.
            Assert.Equal(Keypads(original).Select(Describe), Keypads(loaded).Select(Describe));
            // Guards against both sides being empty: the speech keypad, first in Keypads, got
            // ids[0] on F1.
            Assert.Contains("F1:" + (CommandIds)0, Describe(loaded.SpeechSettings.AudiometerKeyboardSettings));
            Assert.Equal(42, loaded.ANLSettings.DefaultTalkBackLevel);
            Assert.Equal(OutputChannel.Simulated, loaded.ANLSettings.OutputChannel2);
            Assert.Equal("noise text", loaded.ANLSettings.ANL_Text_MCL_BNL);
            AmbientNoiseSetup noise = loaded.ToneSettings.AmbientNoiseSetup;
            Assert.True(noise.Active);
            Assert.Equal(11, noise.Limit250Hz(ConductionTypes.InsertConduction));
            // The air 250 Hz limit was never set and comes back as 60, while the insert value 11
            // survives.
            Assert.Equal(60, noise.Limit250Hz(ConductionTypes.AirConduction));
            Assert.Null(noise.LimitTotal(ConductionTypes.BoneConduction));
            PhonemesSoundOverlaySetup overlay = loaded.ToneSettings.PhonemesSoundOverlaySetup;
            Assert.Equal(9, overlay.FontSize);
            Assert.True(overlay.ShowPhonemes);
            Assert.Equal("s", overlay.DataPhonemes.Single().imagestring);
            Assert.Equal(2000, overlay.DataSound.Single().hz);
        }

        [Fact]
        public void SetupsMissingFromTheXmlGetTheirDefaults()
        {
            XmlDocument document = Save(Build());
            foreach (string name in new[] { "SISISettings", "ToneSettings" })
                document.DocumentElement["Settings"].RemoveChild(document.DocumentElement["Settings"][name]);
            Protocol loaded = new Protocol().LoadSettings(document.DocumentElement);

            Assert.Equal(CommandIds.SISIOutputEnable, loaded.SISISettings.AudiometerKeyboardSettings.GetCommands(Key.F1).Single().Id);
            Assert.Equal(80, loaded.ToneSettings.AmbientNoiseSetup.Limit125Hz(ConductionTypes.InsertConduction));
            Assert.Empty(loaded.ToneSettings.PhonemesSoundOverlaySetup.DataPhonemes);
        }

        [Fact]
        public void CloneCopiesEverySetupDeeply()
        {
            Protocol original = Build();
            // The clone gets an empty Guid rather than the original's.
            var clone = (Protocol)original.Clone();

            Assert.Equal(Guid.Empty, clone.Guid);
            Assert.Equal(Keypads(original).Select(Describe), Keypads(clone).Select(Describe));
            // Every later change goes to the clone only; any keypad, limits object or overlay list
            // shared with the original would show up in the checks that follow.
            foreach (AudiometerKeyboardSettings keypad in Keypads(clone))
                keypad.AddCommand(Key.F2, new Command(CommandIds.Masker));
            clone.ToneSettings.AmbientNoiseSetup.IPLimits.Limit250Hz = 99;
            clone.ToneSettings.PhonemesSoundOverlaySetup.DataPhonemes.Clear();

            Assert.All(Keypads(original), keypad => Assert.DoesNotContain("Masker", Describe(keypad)));
            Assert.Equal(11, original.ToneSettings.AmbientNoiseSetup.IPLimits.Limit250Hz);
            Assert.Single(original.ToneSettings.PhonemesSoundOverlaySetup.DataPhonemes);

            // Clearing empties the keypads but keeps the setups, so the protocol still clones, saves and loads.
            original.ClearProtocol();
            // Clone, save and load in a row on the cleared protocol; an empty Describe means
            // Build's F1 command is gone.
            Protocol cleared = new Protocol().LoadSettings(Save((Protocol)original.Clone()).DocumentElement);
            Assert.Equal("", Describe(cleared.QuickSinSettings.AudiometerKeyboardSettings));
        }

        [Fact]
        public void ProtocolLoadsFromADatabaseSession()
        {
            // Selects entry 1 on the server, then reads the protocol from the current patient's
            // session with id 1.
            this.fixture.Server.Select(1);
            ISession session = this.fixture.Database.CurrentPatient.Sessions.Single(s => s.Id == 1);

            Protocol loaded = new Protocol().LoadSettings(session);
            Assert.Equal("DPOAE 2024-06-01", loaded.ProtocolName);
            Assert.Equal(new Guid("5b1e7c4a-3f0d-4a8e-9c11-2d6f0a7b9e01"), loaded.Guid);
        }
    }
}
