/*
 * Binds keyboard keys to ordered lists of Command objects for one test type, and stores those
 * bindings as XML. Load rebuilds the map from an "AudiometerKeyboardSettings" element, or falls
 * back to hard-coded defaults chosen by testType when that element is missing. Save writes the
 * same structure back, and Clone copies the settings by running Save and then Load. AddCommand and
 * RemoveCommand change one key's list, raise SettingsChanged and then call the observers
 * registered for that key. Commands added through Load or AddCommand also report their own
 * iterator changes through SettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData.KeyboardHandling
{
    public class AudiometerKeyboardSettings : ICloneable
    {
        /// <summary>
        /// Each key maps to its commands in order. GetCommands hands out these lists directly, so
        /// callers see later additions and removals.
        /// </summary>
        private readonly Dictionary<Key, IList<Command>> keyMap = new Dictionary<Key, IList<Command>>();
        /// <summary>
        /// Per-key callbacks are invoked only by AddCommand and RemoveCommand. Load and
        /// SetupDefault replace keyMap without calling them.
        /// </summary>
        private readonly Dictionary<Key, IList<CommandListChangedDelegate>> observers = new Dictionary<Key, IList<CommandListChangedDelegate>>();
        /// <summary>
        /// Changing this value does not rebuild keyMap. It only matters when Load later finds no
        /// settings element and builds defaults, or when Clone constructs a copy.
        /// </summary>
        private TestType testType;

	    public AudiometerKeyboardSettings(TestType testType)
	    {
		    this.testType = testType;
	    }

	    public TestType TestType
        {
            get { return testType; }
            set { testType = value; }
        }

        public void Load(XmlElement root)
        {
            // The map is emptied first because both SetupDefault and the loop below use
            // Dictionary.Add, which throws if a key is already present.
            keyMap.Clear();
            XmlElement settingsNode = XmlHelper.SelectSingleNode(root, "AudiometerKeyboardSettings");
            if (settingsNode == null)
            {
                SetupDefault();
                return;
            }
            XmlNodeList keys = XmlHelper.SelectNodes(settingsNode, "Key");
            // If the lookup yields null, Load returns with an empty map and does not use the
            // defaults. The defaults apply only when the settings element itself is absent.
            if (keys == null)
                return;
            foreach (XmlElement keyXml in keys)
            {
                // Enum.Parse matches the attribute against the Key names that Save writes. It
                // throws on an unknown name, which leaves keyMap holding only the keys read so
                // far.
                var key = (Key)Enum.Parse(typeof(Key), keyXml.GetAttribute("name"));
                // If the same key name appears twice in the XML, Add throws here.
                keyMap.Add(key, new List<Command>());
                foreach (XmlElement commandXml in XmlHelper.SelectNodes(keyXml, "Command"))
                {
                    var command = new Command(commandXml);
                    keyMap[key].Add(command);
                    // Load subscribes the same two handlers as AddCommand. RemoveCommand later
                    // detaches them from the commands.
                    command.IteratorAdded += CommandIteratorChanged;
                    command.IteratorRemoved += CommandIteratorChanged;
                }                
            }
        }

        /// <summary>
        /// This method needs an empty keyMap, which Load guarantees by clearing it. F5, F10 and F4
        /// are bound for every test type. The first switch binds F1/F2 and the second switch binds
        /// numpad keys, each per type. For example, Bekesy ends with seven keys: F5, F10, F4, F1,
        /// F2, NumpadEnter and NumpadAdd. A type with no case in either switch gets only the three
        /// function keys.
        /// </summary>
        private void SetupDefault()
        {
            keyMap.Add(Key.F5, new List<Command> { new Command(CommandIds.CCPSettings) });
            keyMap.Add(Key.F10, new List<Command> { new Command(CommandIds.FrmLumps) });
            keyMap.Add(Key.F4, new List<Command> { new Command(CommandIds.ElectrodeTestCalibrate) });
            // UncomfortableLevels and Screening have no case here, so they get no F1/F2 binding.
            switch (testType)
            {
                case TestType.Ascending:
                case TestType.Bekesy:
                case TestType.TwoDown:
                    keyMap.Add(Key.F1, new List<Command> { new Command(CommandIds.StimulusOutputEnable) });
                    keyMap.Add(Key.F2, new List<Command> { new Command(CommandIds.StimulusOutputDisable) });
                    break;
                case TestType.SISIExecution:
                    keyMap.Add(Key.F2, new List<Command> { new Command(CommandIds.SISIOutputDisable) });
                    keyMap.Add(Key.F1, new List<Command> { new Command(CommandIds.SISIOutputEnable) });
                    break;
                case TestType.InterleavedMasking:
                    keyMap.Add(Key.F2, new List<Command> { new Command(CommandIds.StimulusOutputDisableInterleaved, new List<CommandIds> { CommandIds.StimulusOutputDisable_5, CommandIds.StimulusOutputDisable_3, CommandIds.StimulusOutputDisable_4, CommandIds.StimulusOutputDisable_2, CommandIds.StimulusOutputDisable_1 }) });
                    keyMap.Add(Key.F1, new List<Command> { new Command(CommandIds.StimulusOutputEnableInterleaved, new List<CommandIds> { CommandIds.StimulusOutputEnable_1, CommandIds.StimulusOutputEnable_5, CommandIds.StimulusOutputEnable_4, CommandIds.StimulusOutputEnable_3, CommandIds.StimulusOutputEnable_2 }) });
                    break;
                case TestType.HfTA:
                    keyMap.Add(Key.F1, new List<Command> { new Command(CommandIds.HFTAPulse) });
                    keyMap.Add(Key.F2, new List<Command> { new Command(CommandIds.HFTAContinuous) });
                    break;
            }
            // The default arm returns at once, so types not listed below keep only the function
            // keys. The return statements in the other arms have the same effect as break, because
            // nothing follows the switch.
            switch (testType)
            {
                default:
                    return;
                case TestType.Ascending:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS10dB, CommandIds.IncreaseAttenuationDBFS15dB, CommandIds.IncreaseAttenuationDBFS1Hz, CommandIds.IncreaseAttenuationDBFS05Hz, CommandIds.IncreaseAttenuationDBFS20dB, CommandIds.IncreaseAttenuationDBFS25dB, CommandIds.IncreaseAttenuationDBFS30dB }) });
                    keyMap.Add(Key.NumpadAdd, new List<Command> { new Command(CommandIds.Add025, new List<CommandIds> { CommandIds.Add05, CommandIds.Add1, CommandIds.Add2, CommandIds.Add5, CommandIds.Add10, CommandIds.AddIncrement, CommandIds.AddSpeedsUpTo8, CommandIds.AddNextLevel }) });
                    keyMap.Add(Key.NumpadMinus, new List<Command> { new Command(CommandIds.Subtract, new List<CommandIds> { CommandIds.Subtract5, CommandIds.Subtract10, CommandIds.Subtract1, CommandIds.Subtract2 }) });
                    keyMap.Add(Key.NumpadDivide, new List<Command> { new Command(CommandIds.FrequencyFlip, new List<CommandIds> { CommandIds.FlipPulse, CommandIds.Flip300ms, CommandIds.Flip600ms, CommandIds.Flip900ms, CommandIds.FlipWarble }) });
                    break;
                case TestType.Bekesy:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS25dB }) });
                    keyMap.Add(Key.NumpadAdd, new List<Command> { new Command(CommandIds.Add025, new List<CommandIds> { CommandIds.Add1, CommandIds.AddIncrement }) });
                    break;
                case TestType.TwoDown:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS10dB, CommandIds.IncreaseAttenuationDBFS25dB, CommandIds.IncreaseAttenuationDBFS30dB }) });
                    keyMap.Add(Key.NumpadAdd, new List<Command> { new Command(CommandIds.Add025, new List<CommandIds> { CommandIds.Add05, CommandIds.Add1, CommandIds.Add10, CommandIds.AddIncrement, CommandIds.AddNextLevel }) });
                    keyMap.Add(Key.NumpadMinus, new List<Command> { new Command(CommandIds.Subtract, new List<CommandIds> { CommandIds.Subtract5, CommandIds.Subtract10 }) });
                    keyMap.Add(Key.NumpadDivide, new List<Command> { new Command(CommandIds.FrequencyFlip, new List<CommandIds> { CommandIds.Flip600ms, CommandIds.Flip900ms }) });
                    return;
                case TestType.SISIExecution:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS10dB, CommandIds.IncreaseAttenuationDBFS15dB, CommandIds.IncreaseAttenuationDBFS1Hz, CommandIds.IncreaseAttenuationDBFS05Hz, CommandIds.IncreaseAttenuationDBFS20dB, CommandIds.IncreaseAttenuationDBFS25dB, CommandIds.IncreaseAttenuationDBFS30dB }) });
                    keyMap.Add(Key.NumpadAdd, new List<Command> { new Command(CommandIds.Add025, new List<CommandIds> { CommandIds.Add05, CommandIds.Add1, CommandIds.Add2, CommandIds.Add5, CommandIds.Add10, CommandIds.AddIncrement, CommandIds.AddSpeedsUpTo8, CommandIds.AddNextLevel }) });
                    keyMap.Add(Key.NumpadMinus, new List<Command> { new Command(CommandIds.Subtract, new List<CommandIds> { CommandIds.Subtract2, CommandIds.Subtract05, CommandIds.SubtractDecrement, CommandIds.SubtractSpeedsUpTo8, CommandIds.SubtractRecordOnly, CommandIds.SubtractNextLevel, CommandIds.SubtractDecrementTdown, CommandIds.Subtract025Tdown }) });
                    keyMap.Add(Key.NumpadDivide, new List<Command> { new Command(CommandIds.FrequencyFlip, new List<CommandIds> { CommandIds.Flip900ms, CommandIds.FlipDouble, CommandIds.ChangeDirection, CommandIds.Flip1200ms, CommandIds.Flip1500ms, CommandIds.FlipContinuous, CommandIds.FlipNarrowBand, CommandIds.FlipReverse }) });
                    break;
                // UncomfortableLevels gets no NumpadAdd binding. It has only Enter, Minus and
                // Divide.
                case TestType.UncomfortableLevels:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS10dB, CommandIds.IncreaseAttenuationDBFS2Hz }) });
                    keyMap.Add(Key.NumpadMinus, new List<Command> { new Command(CommandIds.Subtract, new List<CommandIds> { CommandIds.Subtract05, CommandIds.SubtractDecrement, CommandIds.SubtractSpeedsUpTo8, CommandIds.SubtractRecordOnly, CommandIds.SubtractDecrementTdown, CommandIds.Subtract025Tdown }) });
                    keyMap.Add(Key.NumpadDivide, new List<Command> { new Command(CommandIds.FrequencyFlip, new List<CommandIds> { CommandIds.FlipDouble, CommandIds.ChangeDirection, CommandIds.Flip1200ms, CommandIds.Flip1500ms, CommandIds.FlipNarrowBand, CommandIds.FlipReverse }) });
                    break;
                case TestType.InterleavedMasking:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS10dB, CommandIds.IncreaseAttenuationDBFS25dB, CommandIds.IncreaseAttenuationDBFS30dB }) });
                    keyMap.Add(Key.NumpadAdd, new List<Command> { new Command(CommandIds.Add025, new List<CommandIds> { CommandIds.Add05, CommandIds.Add1, CommandIds.Add10, CommandIds.AddIncrement }) });
                    keyMap.Add(Key.NumpadMinus, new List<Command> { new Command(CommandIds.Subtract, new List<CommandIds> { CommandIds.Subtract05, CommandIds.SubtractDecrement, CommandIds.SubtractSpeedsUpTo8, CommandIds.SubtractRecordOnly, CommandIds.SubtractDecrementTdown, CommandIds.Subtract025Tdown }) });
                    keyMap.Add(Key.NumpadDivide, new List<Command> { new Command(CommandIds.FrequencyFlip, new List<CommandIds> { CommandIds.FlipDouble, CommandIds.ChangeDirection, CommandIds.Flip1200ms, CommandIds.Flip1500ms, CommandIds.FlipNarrowBand, CommandIds.FlipReverse }) });
                    return;
                case TestType.HfTA:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS05Hz, CommandIds.HFTAPresentButton }) });
                    keyMap.Add(Key.NumpadMinus, new List<Command> { new Command(CommandIds.Subtract, new List<CommandIds> { CommandIds.Subtract05, CommandIds.SubtractDecrement, CommandIds.SubtractSpeedsUpTo8, CommandIds.SubtractRecordOnly, CommandIds.SubtractDecrementTdown, CommandIds.Subtract025Tdown }) });
                    keyMap.Add(Key.NumpadDivide, new List<Command> { new Command(CommandIds.FrequencyFlip, new List<CommandIds> { CommandIds.FlipDouble, CommandIds.ChangeDirection, CommandIds.Flip1200ms, CommandIds.Flip1500ms, CommandIds.FlipNarrowBand, CommandIds.FlipReverse }) });
                    return;
                // Screening binds only NumpadEnter and NumpadAdd.
                case TestType.Screening:
                    keyMap.Add(Key.NumpadEnter, new List<Command> { new Command(CommandIds.PresentStimulus, new List<CommandIds> { CommandIds.IncreaseAttenuationDBFS5dB, CommandIds.IncreaseAttenuationDBFS10dB, CommandIds.IncreaseAttenuationDBFS05Hz, CommandIds.IncreaseAttenuationDBFS20dB, CommandIds.IncreaseAttenuationDBFS25dB, CommandIds.IncreaseAttenuationDBFS30dB }) });
                    keyMap.Add(Key.NumpadAdd, new List<Command> { new Command(CommandIds.Add025, new List<CommandIds> { CommandIds.Add05, CommandIds.Add1, CommandIds.Add2, CommandIds.Add5, CommandIds.Add10, CommandIds.AddIncrement, CommandIds.AddNextLevel }) });
                    return;
            }
        }

        /// <summary>
        /// Every map entry becomes one "Key" child whose name attribute is the enum name, followed
        /// by each command's own SaveTo output. Load reverses this with Enum.Parse and the
        /// Command(XmlElement) constructor. A key whose list is empty is still written, so Load
        /// recreates it with an empty list.
        /// </summary>
        public void Save(XmlElement root)
        {
            XmlElement settingsNode = XmlHelper.AddElement(root, "AudiometerKeyboardSettings");
            foreach (var keyValue in keyMap)
            {
                XmlElement keyXml = XmlHelper.AddElement(settingsNode, "Key");
                XmlHelper.AddAttribute(keyXml, "name", keyValue.Key.ToString());
                foreach (var command in keyValue.Value)
                    command.SaveTo(keyXml);
            }
        }

        /// <summary>
        /// An unmapped key yields a new empty list rather than null, so callers can always
        /// enumerate the result.
        /// </summary>
        public IEnumerable<Command> GetCommands(Key key)
        {
            if (!keyMap.ContainsKey(key))
                return new List<Command>();
            return keyMap[key];
        }

        /// <summary>
        /// Duplicates are not checked. Adding the same command twice lists it twice and subscribes
        /// the handlers twice, so each of its iterator changes then raises SettingsChanged twice.
        /// </summary>
        public void AddCommand(Key key, Command command)
        {
            if (keyMap.ContainsKey(key))
                keyMap[key].Add(command);
            else
            {
                keyMap.Add(key, new List<Command>
                {
                    command
                });
            }
            // SettingsChanged is raised before the key's observers run, so general listeners are
            // notified first.
            if (SettingsChanged != null)
                SettingsChanged();

            command.IteratorAdded += CommandIteratorChanged;
            command.IteratorRemoved += CommandIteratorChanged;

            if (!observers.ContainsKey(key))
                return;
            foreach (var observer in observers[key])
                observer();
        }

        /// <summary>
        /// The iterator argument is ignored. Any iterator added to or removed from a bound command
        /// counts as a settings change.
        /// </summary>
        private void CommandIteratorChanged(CommandIds iterator)
        {
            if (SettingsChanged != null)
                SettingsChanged();
        }

        /// <summary>
        /// An unknown key or a command missing from the list returns silently, and no events fire.
        /// List.Remove drops only the first matching entry.
        /// </summary>
        public void RemoveCommand(Key key, Command command)
        {
            if (!keyMap.ContainsKey(key))
                return;
            if (!keyMap[key].Contains(command))
                return;
            keyMap[key].Remove(command);
            // The handlers are detached so that a removed command no longer raises SettingsChanged
            // for this object.
            command.IteratorAdded -= CommandIteratorChanged;
            command.IteratorRemoved -= CommandIteratorChanged;
            if (SettingsChanged != null)
                SettingsChanged();

            if (!observers.ContainsKey(key))
                return;
            foreach (var observer in observers[key])
                observer();
        }

        public event SettingsChangedDelegate SettingsChanged;

        /// <summary>
        /// The copy is built by serializing into a temporary element and loading it back. Its
        /// commands are therefore new objects constructed from XML. SettingsChanged subscribers,
        /// observers and SelectedKey are not carried over. If keyMap is empty, Save still writes
        /// the settings element, so Load finds it with zero keys and the clone stays empty instead
        /// of receiving defaults.
        /// </summary>
        public object Clone()
        {
            var result = new AudiometerKeyboardSettings(testType);
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("tmp");
            Save(root);
            result.Load(root);
            return result;
        }

        /// <summary>
        /// This holds default(Key) until it is set. AddCommandToSelectedKey uses whatever value is
        /// current.
        /// </summary>
        public Key SelectedKey { get; set; }

        public void AddCommandToSelectedKey(Command command)
        {
            AddCommand(SelectedKey, command);
        }

        /// <summary>
        /// The same delegate can be registered more than once for a key, and it is then called once
        /// per registration.
        /// </summary>
        public void AddObserver(Key key, CommandListChangedDelegate commandListChangedDelegate)
        {
            if (!observers.ContainsKey(key))
                observers.Add(key, new List<CommandListChangedDelegate>());
            observers[key].Add(commandListChangedDelegate);
        }

        /// <summary>
        /// Only one registration is removed per call. The key's list stays in the dictionary even
        /// when it becomes empty.
        /// </summary>
        public void RemoveObserver(Key key, CommandListChangedDelegate commandListChangedDelegate)
        {
            if (!observers.ContainsKey(key))
                return;
            if (!observers[key].Contains(commandListChangedDelegate))
                return;
            observers[key].Remove(commandListChangedDelegate);
        }
    }
}
