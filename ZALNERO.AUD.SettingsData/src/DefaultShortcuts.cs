/*
 * Builds the default keyboard shortcut tables for each test type, creating a new list of
 * ShortcutKey entries on every call. GetDefaultShortcuts is the public entry point. It switches on
 * the TestType it extends and either hands off to a private builder or returns an empty list for
 * types that have no table. Each entry pairs a System.Windows.Forms.Keys value with a CommandIds
 * value and the test type its builder serves; modifier flags such as Shift or Alt are OR'd into
 * the key code. Many entries also carry a KeyboardHandling.Command. GetRestrictedShortcutKeys is a
 * separate public list of Common-tagged entries that the switch never returns. The builders below
 * read no fields and build their lists only from constants, so callers can use them in any order.
 */
using System.Collections.Generic;
using Enums = ZALNERO.AUD.AUDCommon.Enums;


namespace ZALNERO.AUD.SettingsData {
    /// <summary>
    /// New logic to return a list of test default key combinations using the enum as a look up
    /// </summary>
    public static partial class DefaultShortcuts {
        /// <summary>
        /// We return an empty list if something goes wrong, so calling will have to check for a blank return and revert to default logic if so.
        /// </summary>
        public static List<ShortcutKey> GetDefaultShortcuts(this ZALNERO.Common.AudiogramSuiteAndModuleInterface.TestType type) {
            // Each case either returns its builder's list directly or breaks out to the empty-list
            // return after the switch. NotApplicable, BKSPEECH, Denoising, HINT, DSP and FLT all
            // break. Any value without a case, such as an integer cast to TestType that matches no
            // named member, reaches default and also gets the empty list.
            switch (type) {
                case Common.AudiogramSuiteAndModuleInterface.TestType.Common:
                    return GetDefaultCommonShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.NotApplicable:
                    break;
                case Common.AudiogramSuiteAndModuleInterface.TestType.Tone:
                    return GetDefaultToneShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.Speech:
                    return GetDefaultSpeechShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.MLD:
                    return GetDefaultMLDShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.Weber:
                    return GetDefaultWeberShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.SISI:
                    return GetDefaultSISIShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.HLS:
                    return GetDefaultHLSShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.MHA:
                    return GetDefaultMHAShortcuts();
                // The Kamiak member is served by the builder named GetDefaultKansterShortcuts, so
                // search by that builder name, not the enum member, when editing this table.
                case Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak:
                    return GetDefaultKansterShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN:
                    return GetDefaultQuickSINShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.BKSPEECH:
                    break;
                case Common.AudiogramSuiteAndModuleInterface.TestType.ToneDecay:
                    return GetDefaultToneDecayShortcuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.Denoising:
                    break;
                case Common.AudiogramSuiteAndModuleInterface.TestType.HINT:
                    break;
                case Common.AudiogramSuiteAndModuleInterface.TestType.DSP:
                    break;
                case Common.AudiogramSuiteAndModuleInterface.TestType.FLT:
                    break;
                // The ANL, SIQ and SIN builders are spelled with a capital C in ShortCuts, unlike
                // the other builders, which matters when searching for them.
                case Common.AudiogramSuiteAndModuleInterface.TestType.ANL:
                    return GetDefaultANLShortCuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.SIQ:
                    return GetDefaultSIQShortCuts();
                case Common.AudiogramSuiteAndModuleInterface.TestType.SIN:
                    return GetDefaultSINShortCuts();
                default:
                    break;
            }
            // Only the break cases and default get here, and this empty list is what the summary
            // asks callers to test for before they fall back to their own logic. A new list is
            // created on each call, so a caller that adds to it does not change the result of
            // later calls.
            return new List<ShortcutKey>();
        }

        /// <summary>
        /// ANL table. The plain letters D, F, G, H and J use the three-argument constructor with no
        /// Command object. The four level keys also pass a Command built from the same CommandIds
        /// value. In the Keys enumeration Next is the Page Down key and Prior is Page Up. Here,
        /// therefore, Page Down raises By5LevelUp and Page Up raises By5LevelDown.
        /// </summary>
        private static List<ShortcutKey> GetDefaultANLShortCuts() {

            return new List<ShortcutKey>() {
                new ShortcutKey(System.Windows.Forms.Keys.D, Enums.CommandIds.SpeechTriggerClipboardOriginal,Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.F, Enums.CommandIds.CenterSpeakerHandle,Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.G, Enums.CommandIds.SpeakerActivationContinuous,Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.H, Enums.CommandIds.SpeakerActivationOff,Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.J, Enums.CommandIds.SpeakerActivationBurst,Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.Down, Enums.CommandIds.By10LevelDown, new KeyboardHandling.Command(Enums.CommandIds.By10LevelDown),Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.Up, Enums.CommandIds.By10LevelUp, new KeyboardHandling.Command(Enums.CommandIds.By10LevelUp),Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.Next, Enums.CommandIds.By5LevelUp, new KeyboardHandling.Command(Enums.CommandIds.By5LevelUp),Common.AudiogramSuiteAndModuleInterface.TestType.ANL),
                new ShortcutKey(System.Windows.Forms.Keys.Prior, Enums.CommandIds.By5LevelDown, new KeyboardHandling.Command(Enums.CommandIds.By5LevelDown),Common.AudiogramSuiteAndModuleInterface.TestType.ANL)
            };

        }

        /// <summary>
        /// SIQ table. It has the same six keys and commands, in the same order, as the SIN table
        /// below, and differs only in the TestType tag on each entry. Right and Left step Increase
        /// and Decrease, and the arrow and page keys change level by 10 and 5. Every entry passes a
        /// Command built from its own CommandIds value.
        /// </summary>
        private static List<ShortcutKey> GetDefaultSIQShortCuts() {

            return new List<ShortcutKey>() {

                new ShortcutKey(System.Windows.Forms.Keys.Right, Enums.CommandIds.Increase,new KeyboardHandling.Command(Enums.CommandIds.Increase),Common.AudiogramSuiteAndModuleInterface.TestType.SIQ),
                new ShortcutKey(System.Windows.Forms.Keys.Left, Enums.CommandIds.Decrease,new KeyboardHandling.Command(Enums.CommandIds.Decrease),Common.AudiogramSuiteAndModuleInterface.TestType.SIQ),
                new ShortcutKey(System.Windows.Forms.Keys.Down, Enums.CommandIds.By10LevelDown, new KeyboardHandling.Command(Enums.CommandIds.By10LevelDown),Common.AudiogramSuiteAndModuleInterface.TestType.SIQ),
                new ShortcutKey(System.Windows.Forms.Keys.Up, Enums.CommandIds.By10LevelUp, new KeyboardHandling.Command(Enums.CommandIds.By10LevelUp),Common.AudiogramSuiteAndModuleInterface.TestType.SIQ),
                new ShortcutKey(System.Windows.Forms.Keys.Prior, Enums.CommandIds.By5LevelDown, new KeyboardHandling.Command(Enums.CommandIds.By5LevelDown),Common.AudiogramSuiteAndModuleInterface.TestType.SIQ),
                new ShortcutKey(System.Windows.Forms.Keys.Next, Enums.CommandIds.By5LevelUp, new KeyboardHandling.Command(Enums.CommandIds.By5LevelUp),Common.AudiogramSuiteAndModuleInterface.TestType.SIQ),

            };
        }

        /// <summary>
        /// SIN table, with the same layout as SIQ above. Nothing links the two lists, so an edit to
        /// one of them leaves the other unchanged.
        /// </summary>
        private static List<ShortcutKey> GetDefaultSINShortCuts() {

            return new List<ShortcutKey>() {

                new ShortcutKey(System.Windows.Forms.Keys.Right, Enums.CommandIds.Increase,new KeyboardHandling.Command(Enums.CommandIds.Increase),Common.AudiogramSuiteAndModuleInterface.TestType.SIN),
                new ShortcutKey(System.Windows.Forms.Keys.Left, Enums.CommandIds.Decrease,new KeyboardHandling.Command(Enums.CommandIds.Decrease),Common.AudiogramSuiteAndModuleInterface.TestType.SIN),
                new ShortcutKey(System.Windows.Forms.Keys.Down, Enums.CommandIds.By10LevelDown, new KeyboardHandling.Command(Enums.CommandIds.By10LevelDown),Common.AudiogramSuiteAndModuleInterface.TestType.SIN),
                new ShortcutKey(System.Windows.Forms.Keys.Up, Enums.CommandIds.By10LevelUp, new KeyboardHandling.Command(Enums.CommandIds.By10LevelUp),Common.AudiogramSuiteAndModuleInterface.TestType.SIN),
                new ShortcutKey(System.Windows.Forms.Keys.Prior, Enums.CommandIds.By5LevelDown, new KeyboardHandling.Command(Enums.CommandIds.By5LevelDown),Common.AudiogramSuiteAndModuleInterface.TestType.SIN),
                new ShortcutKey(System.Windows.Forms.Keys.Next, Enums.CommandIds.By5LevelUp, new KeyboardHandling.Command(Enums.CommandIds.By5LevelUp),Common.AudiogramSuiteAndModuleInterface.TestType.SIN),

            };
        }

        /// <summary>
        /// don't ask how these got in here
        /// </summary>
        public static List<ShortcutKey> GetRestrictedShortcutKeys() {

            // Tagged Common and returned separately from GetDefaultShortcuts. None of these seven
            // Keys values appears in the Common table. D1 to D4 are the top-row digit keys, which
            // are distinct from the NumPad codes QuickSIN uses. Keys.Menu is the Alt key itself
            // and Keys.ControlKey is the Ctrl key itself, and each is OR'd here with the Control
            // modifier flag. TestSelectWindowClosed appears twice, once for the ControlKey
            // combination and once for Space.
            return new List<ShortcutKey> {
                new ShortcutKey(System.Windows.Forms.Keys.D1, Enums.CommandIds.NR_cmd_left, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                new ShortcutKey(System.Windows.Forms.Keys.D2, Enums.CommandIds.NR_cmd_step_left, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                new ShortcutKey(System.Windows.Forms.Keys.D3, Enums.CommandIds.CommitChanges, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                new ShortcutKey(System.Windows.Forms.Keys.D4, Enums.CommandIds.wAttenuationInfoIncrement, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                new ShortcutKey(System.Windows.Forms.Keys.Menu | System.Windows.Forms.Keys.Control, Enums.CommandIds.InterTestModeLeft, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                new ShortcutKey(System.Windows.Forms.Keys.ControlKey | System.Windows.Forms.Keys.Control, Enums.CommandIds.TestSelectWindowClosed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                new ShortcutKey(System.Windows.Forms.Keys.Space, Enums.CommandIds.TestSelectWindowClosed, Common.AudiogramSuiteAndModuleInterface.TestType.Common)
            };
        }

        /// <summary>
        /// Default quicksin shortcuts are number listening list related commands
        /// </summary>
        private static List<ShortcutKey> GetDefaultQuickSINShortcuts() {
            // QuickSIN table, mapping NumPad0 through NumPad5 to six commands, each with a Command
            // object as well. The keypad codes are different Keys values from the top-row digits,
            // so they do not collide with the D1 to D4 restricted entries or with the D5 and D7
            // keys used by MHA.
            return new List<ShortcutKey>
                {
                    new ShortcutKey(System.Windows.Forms.Keys.NumPad0, Enums.CommandIds.QuickSINScoreZero, new KeyboardHandling.Command(Enums.CommandIds.QuickSINNumberZero),Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN),
                    new ShortcutKey(System.Windows.Forms.Keys.NumPad1, Enums.CommandIds.QuickSINScoreOne, new KeyboardHandling.Command(Enums.CommandIds.QuickSINNumberOne),Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN),
                    new ShortcutKey(System.Windows.Forms.Keys.NumPad2, Enums.CommandIds.QuickSINScoreTwo, new KeyboardHandling.Command(Enums.CommandIds.QuickSINNumberTwo),Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN),
                    new ShortcutKey(System.Windows.Forms.Keys.NumPad3, Enums.CommandIds.QuickSINScoreThree, new KeyboardHandling.Command(Enums.CommandIds.QuickSINNumberThree),Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN),
                    new ShortcutKey(System.Windows.Forms.Keys.NumPad4, Enums.CommandIds.QuickSINNumberFour, new KeyboardHandling.Command(Enums.CommandIds.QuickSINNumberFour),Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN),
                    new ShortcutKey(System.Windows.Forms.Keys.NumPad5, Enums.CommandIds.QuickSINNumberFive, new KeyboardHandling.Command(Enums.CommandIds.QuickSINNumberFive), Common.AudiogramSuiteAndModuleInterface.TestType.QuickSIN)
                };
        }

        /// <summary>
        /// SISI table. The arrow keys move the slider. L and R map to SetLeft and SetRight, the
        /// same commands the Common table gives those plain letters. The four gain toggles use F1
        /// with Alt and F2 to F4 with Shift, so their Keys values differ from the plain F1 to F4
        /// procedure keys in the Common table. Every entry here passes a Command object.
        /// </summary>
        private static List<ShortcutKey> GetDefaultSISIShortcuts() {
            return new List<ShortcutKey>()
                {
                    new ShortcutKey(System.Windows.Forms.Keys.Left, Enums.CommandIds.SliderLeft, new KeyboardHandling.Command(Enums.CommandIds.SliderLeft),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.Right, Enums.CommandIds.SliderRight, new KeyboardHandling.Command(Enums.CommandIds.SliderRight),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.L, Enums.CommandIds.SetLeft, new KeyboardHandling.Command(Enums.CommandIds.SetLeft),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.R, Enums.CommandIds.SetRight, new KeyboardHandling.Command(Enums.CommandIds.SetRight),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Alt, Enums.CommandIds.Gain1Toggle, new KeyboardHandling.Command(Enums.CommandIds.Gain1Toggle),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.F2 | System.Windows.Forms.Keys.Shift, Enums.CommandIds.Gain5Toggle, new KeyboardHandling.Command(Enums.CommandIds.Gain5Toggle),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.Shift, Enums.CommandIds.Gain3Toggle, new KeyboardHandling.Command(Enums.CommandIds.Gain3Toggle),Common.AudiogramSuiteAndModuleInterface.TestType.SISI),
                    new ShortcutKey(System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Shift, Enums.CommandIds.Gain2Toggle,  new KeyboardHandling.Command(Enums.CommandIds.Gain2Toggle),Common.AudiogramSuiteAndModuleInterface.TestType.SISI)
                };
        }

        /// <summary>
        /// Kamiak table. The six Alt+letter entries (D, F, G, H, J, K) are distinct values from the
        /// plain D to J letters that ANL uses. Shift+M for MaskerOnlyToggleToggle and Shift+B for
        /// BinauralRedBoxExtra also appear, with the same keys, in the MHA and HLS tables. Shift+B
        /// is the only entry here built without a Command object.
        /// </summary>
        private static List<ShortcutKey> GetDefaultKansterShortcuts() {
            return new List<ShortcutKey>
            {
                new ShortcutKey(System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Alt, Enums.CommandIds.AUD_cmd_diotico, new KeyboardHandling.Command(Enums.CommandIds.AUD_cmd_diotico),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Alt, Enums.CommandIds.AUD_cmd_fildecod, new KeyboardHandling.Command(Enums.CommandIds.AUD_cmd_fildecod),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Alt, Enums.CommandIds.AUD_cmd_goldman, new KeyboardHandling.Command(Enums.CommandIds.AUD_cmd_goldman),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Alt, Enums.CommandIds.AUD_cmd_hotnoise, new KeyboardHandling.Command(Enums.CommandIds.AUD_cmd_hotnoise),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Alt, Enums.CommandIds.AUD_cmd_jens, new KeyboardHandling.Command(Enums.CommandIds.AUD_cmd_jens),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.K | System.Windows.Forms.Keys.Alt, Enums.CommandIds.AUD_cmd_killion, new KeyboardHandling.Command(Enums.CommandIds.AUD_cmd_killion),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift, Enums.CommandIds.MaskerOnlyToggleToggle, new KeyboardHandling.Command(Enums.CommandIds.MaskerOnlyToggleToggle),Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak),
                new ShortcutKey(System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Shift, Enums.CommandIds.BinauralRedBoxExtra,Common.AudiogramSuiteAndModuleInterface.TestType.Kamiak)
            };
        }

        /// <summary>
        /// MLD table. The plain arrows move the slider, and S maps to SetLeftRight, as the plain S
        /// does in the Common table. Every entry carries a Command built from its own id.
        /// </summary>
        private static List<ShortcutKey> GetDefaultMLDShortcuts() {
            // The two trigger entries, Shift+Left and Shift+Right, differ from the plain Left and
            // Right slider entries only by the Shift modifier.
            return new List<ShortcutKey>
            {
                new ShortcutKey(System.Windows.Forms.Keys.Left, Enums.CommandIds.SliderLeft,new KeyboardHandling.Command(Enums.CommandIds.SliderLeft),Common.AudiogramSuiteAndModuleInterface.TestType.MLD),
                new ShortcutKey(System.Windows.Forms.Keys.Right, Enums.CommandIds.SliderRight, new KeyboardHandling.Command(Enums.CommandIds.SliderRight),Common.AudiogramSuiteAndModuleInterface.TestType.MLD),
                new ShortcutKey(System.Windows.Forms.Keys.S, Enums.CommandIds.SetLeftRight, new KeyboardHandling.Command(Enums.CommandIds.SetLeftRight),Common.AudiogramSuiteAndModuleInterface.TestType.MLD),
                new ShortcutKey(System.Windows.Forms.Keys.Left | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerMLDLeft, new KeyboardHandling.Command(Enums.CommandIds.TriggerMLDLeft),Common.AudiogramSuiteAndModuleInterface.TestType.MLD),
                new ShortcutKey(System.Windows.Forms.Keys.Right | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerMLDRight, new KeyboardHandling.Command(Enums.CommandIds.TriggerMLDRight),Common.AudiogramSuiteAndModuleInterface.TestType.MLD)

            };
        }

        /// <summary>
        /// MHA table, built with successive Add calls instead of a collection initializer; the list
        /// keeps insertion order either way. Shift+M, Shift+F and Shift+G drive the three toggles.
        /// The top-row D5 and D7 keys use the Command constructor that also takes an array of
        /// CommandIds.
        /// </summary>
        private static List<ShortcutKey> GetDefaultMHAShortcuts() {
            var scs = new List<ShortcutKey>();
            scs.Add(new ShortcutKey(System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift, Enums.CommandIds.MaskerOnlyToggleToggle, new KeyboardHandling.Command(Enums.CommandIds.MaskerOnlyToggleToggle),Common.AudiogramSuiteAndModuleInterface.TestType.MHA));
            scs.Add(new ShortcutKey(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Shift, Enums.CommandIds.FILToggle, new KeyboardHandling.Command(Enums.CommandIds.FILToggle),Common.AudiogramSuiteAndModuleInterface.TestType.MHA));
            scs.Add(new ShortcutKey(System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Shift, Enums.CommandIds.GainTableToggle, new KeyboardHandling.Command(Enums.CommandIds.GainTableToggle),Common.AudiogramSuiteAndModuleInterface.TestType.MHA));
            // The entry is tagged ChangeHLB, and its Command is built from that same id together
            // with the two-element array toHLB1, toHLB2.
            scs.Add(new ShortcutKey(System.Windows.Forms.Keys.D5, Enums.CommandIds.ChangeHLB, new KeyboardHandling.Command(Enums.CommandIds.ChangeHLB, new Enums.CommandIds[] { Enums.CommandIds.toHLB1, Enums.CommandIds.toHLB2 }),Common.AudiogramSuiteAndModuleInterface.TestType.MHA));
            // The entry itself is tagged ChangeLimitation, while its Command is built from
            // ToggleLimitation with AddLimitation and RemoveLimitation in its array. All four ids
            // belong to this one D7 key, so renaming any of them means updating this line.
            scs.Add(new ShortcutKey(System.Windows.Forms.Keys.D7, Enums.CommandIds.ChangeLimitation, new KeyboardHandling.Command(Enums.CommandIds.ToggleLimitation, new[] {Enums.CommandIds.AddLimitation, Enums.CommandIds.RemoveLimitation}),Common.AudiogramSuiteAndModuleInterface.TestType.MHA));
            // Shift+B uses the three-argument constructor here, as it does in the HLS and Kamiak
            // tables, so it carries no Command object.
            scs.Add(new ShortcutKey(System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Shift, Enums.CommandIds.BinauralRedBoxExtra, Common.AudiogramSuiteAndModuleInterface.TestType.MHA));
            return scs;
        }

        /// <summary>
        /// HLS table. It is one of three two-entry tables, with Weber and ToneDecay, holding only
        /// Shift+M and Shift+B, both built without a Command object. The same two keys and commands
        /// appear in the MHA and Kamiak tables under their own test types.
        /// </summary>
        private static List<ShortcutKey> GetDefaultHLSShortcuts() {
            return new List<ShortcutKey>
            {
                new ShortcutKey(System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift, Enums.CommandIds.MaskerOnlyToggleToggle, Common.AudiogramSuiteAndModuleInterface.TestType.HLS),
                 new ShortcutKey(System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Shift, Enums.CommandIds.BinauralRedBoxExtra,Common.AudiogramSuiteAndModuleInterface.TestType.HLS)
            };
        }

        /// <summary>
        /// Common table of 37 entries, all built with the three-argument constructor, so none of
        /// them carries a Command object. F1 to F10 select procedures, F11 maps to Masker and F12
        /// to Test. Both S and Return map to SetLeftRight, so two keys raise the same command.
        /// Plain B maps to BoneConductionOff, while Shift+B is used by HLS, MHA and Kamiak. The
        /// plain letters L, R and S also appear in the SISI and MLD tables with the same commands.
        /// </summary>
        private static List<ShortcutKey> GetDefaultCommonShortcuts() {
            // Plain, Shift and Alt forms of one letter are three distinct values because the
            // modifier bits are part of the Keys value. E, E|Shift and E|Alt here are an example.
            // In this set Up maps to By10LevelDown and Down to By10LevelUp, and Prior maps to
            // By5LevelUp and Next to By5LevelDown. ANL, SIQ and SIN pair the same keys the other
            // way round, so changing a direction here does not carry over to them.
            return
                new List<ShortcutKey> {
                    new ShortcutKey(System.Windows.Forms.Keys.F1, Enums.CommandIds.ProcedureNRPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F2, Enums.CommandIds.ProcedureUNCPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F3, Enums.CommandIds.ProcedureNU_RPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F4, Enums.CommandIds.ProcedureU_LPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F5, Enums.CommandIds.ProcedureMCLPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F6, Enums.CommandIds.Procedure2ALTPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F7, Enums.CommandIds.ProcedureHughsonWestlakePressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F8, Enums.CommandIds.ProcedureManualPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F9, Enums.CommandIds.Procedure2ROVPressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F10, Enums.CommandIds.ProcedureLRSameTimePressed, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F11, Enums.CommandIds.Masker, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.F12, Enums.CommandIds.Test, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Alt, Enums.CommandIds.ReflexSearchToggle, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Alt, Enums.CommandIds.SummationToggle, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Alt, Enums.CommandIds.PhaseToggle, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.B, Enums.CommandIds.BoneConductionOff, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.E, Enums.CommandIds.CommitAndEpochChange, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.N, Enums.CommandIds.CommitAndNextTest, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.S, Enums.CommandIds.SetLeftRight, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.L, Enums.CommandIds.SetLeft, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.R, Enums.CommandIds.SetRight, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.Return, Enums.CommandIds.SetLeftRight, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.Up, Enums.CommandIds.By10LevelDown, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.Down, Enums.CommandIds.By10LevelUp, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.Prior, Enums.CommandIds.By5LevelUp, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.Next, Enums.CommandIds.By5LevelDown, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.D6 | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerMasker, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerLeft, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerNone, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerRight, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerSpeaker, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Shift, Enums.CommandIds.TriggerTone, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.T, Enums.CommandIds.ToneToggle, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.Z, Enums.CommandIds.ToggleProcedure, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.X, Enums.CommandIds.FadeToggle, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Alt, Enums.CommandIds.EquivalentPressureIncrement, Common.AudiogramSuiteAndModuleInterface.TestType.Common),
                    new ShortcutKey(System.Windows.Forms.Keys.W, Enums.CommandIds.WaveDispAutoScaleNumericUpDown, Common.AudiogramSuiteAndModuleInterface.TestType.Common)
                          
                };
        }

        /// <summary>
        /// Weber table. The arrow keys map to WeberSliderLeft and WeberSliderRight, Weber's own
        /// slider ids, not the SliderLeft and SliderRight used by SISI, MLD and ToneDecay. Neither
        /// entry carries a Command object.
        /// </summary>
        private static List<ShortcutKey> GetDefaultWeberShortcuts() {
            return new List<ShortcutKey>
            {
                new ShortcutKey(System.Windows.Forms.Keys.Left, Enums.CommandIds.WeberSliderLeft, Common.AudiogramSuiteAndModuleInterface.TestType.Weber),
                new ShortcutKey(System.Windows.Forms.Keys.Right, Enums.CommandIds.WeberSliderRight, Common.AudiogramSuiteAndModuleInterface.TestType.Weber)
            };
        }

        /// <summary>
        /// ToneDecay table, holding only the two arrow keys. They map to SliderLeft and
        /// SliderRight, each with a Command, matching the first two entries of the SISI and MLD
        /// tables.
        /// </summary>
        private static List<ShortcutKey> GetDefaultToneDecayShortcuts() {
            return new List<ShortcutKey>
            {
                new ShortcutKey(System.Windows.Forms.Keys.Left, Enums.CommandIds.SliderLeft, new KeyboardHandling.Command(Enums.CommandIds.SliderLeft),Common.AudiogramSuiteAndModuleInterface.TestType.ToneDecay),
                new ShortcutKey(System.Windows.Forms.Keys.Right, Enums.CommandIds.SliderRight, new KeyboardHandling.Command(Enums.CommandIds.SliderRight),Common.AudiogramSuiteAndModuleInterface.TestType.ToneDecay)

            };
        }

    }
}
