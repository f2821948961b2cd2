using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.AUD.SettingsData.KeyboardHandling;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using ZALNERO.Common.XmlTools;
using System.Windows.Forms;

namespace ZALNERO.AUD.SettingsData
{
    /// <summary>
    /// Shortcut Manager
    /// </summary>
    public class ShortcutManager
    {
        /// <summary>
        /// These keys can never be assigned. Matching is by exact value including modifiers, so
        /// Keys.Q|Keys.Shift is blocked but plain Keys.Q and Keys.D1|Keys.Control are not.
        /// </summary>
        private List<Keys> restrictedKeys = new List<Keys>()
        {
            Keys.D1,
            Keys.D2,
            Keys.D3,
            Keys.D4,
            Keys.ControlKey|Keys.Control,
            Keys.Menu|Keys.Control,
            Keys.Space,
            Keys.Q|Keys.Shift,
        };

        /// <summary>
        /// Master list of the shortcuts of every test type; this list is what gets saved. The two
        /// dictionaries below are per-type caches built from it and must be cleared whenever it
        /// changes.
        /// </summary>
        private List<ShortcutKey> functionKeyShortcuts = new List<ShortcutKey>();
        private Dictionary<TestType, Dictionary<Keys, Command>> dictionarys = new Dictionary<TestType, Dictionary<Keys, Command>>();
        private Dictionary<TestType, Dictionary<Keys, CommandIds>> dictionarysIds = new Dictionary<TestType, Dictionary<Keys, CommandIds>>();


        /// <summary>
        /// Gets the shortcut dictionary.
        /// </summary>
        /// <param name="type">Type of test that is selected</param>
        /// <returns>Returns Dictionary of commands with keys</returns>
        public Dictionary<Keys, Command> GetShortcutDictionary(TestType type)
        {
            // The cached dictionary itself is returned, so callers share the same instance.
            if (dictionarys.ContainsKey(type)) return dictionarys[type];
            var dict = new Dictionary<Keys, Command>();
            // Fills in missing defaults and drops stale entries before the dictionary is built.
            CheckIfAllShortKeyAreInTheList();
            foreach (var shortcut in functionKeyShortcuts.Where(q => q.KeyType == type).ToList())
            {
                // Add throws ArgumentException if two shortcuts of this type share the same used
                // key.
                dict.Add(shortcut.GetUsedShortcutKey, shortcut.Keylist);
            }
            dictionarys.Add(type, dict);
            return dict;
        }

        /// <summary>
        /// Gets the first Shortcut that has a specified Command
        /// </summary>
        /// <param name="type">Type of test that is selected</param>
        /// <param name="command">Command that needs to be found</param>
        /// <returns>Returns Keys</returns>
        public Keys GetShortcutKey(TestType type, CommandIds command)
        {
            // Builds the cache for this type when it is not there yet.
            foreach (var pair in GetShortcutDictionaryIds(type))
            {
                if (pair.Value == command) return pair.Key;
            }
            // Keys.Zoom is returned when no key of this type maps to the command.
            return Keys.Zoom;
        }

        /// <summary>
        /// Gets the ShortcutDictionary of Command IDs
        /// </summary>
        /// <param name="type">Type of test that is selected</param>
        /// <returns>Returns dictionary of Key as Key and CommandId as Value</returns>
        public Dictionary<Keys, CommandIds> GetShortcutDictionaryIds(TestType type)
        {
            if (dictionarysIds.ContainsKey(type)) return dictionarysIds[type];

            var dict = new Dictionary<Keys, CommandIds>();
            // Unlike GetShortcutDictionary, this does not reconcile the list with the defaults
            // first.
            foreach (var shortcut in functionKeyShortcuts.Where(q => q.KeyType == type).ToList())
            {
                dict.Add(shortcut.GetUsedShortcutKey, shortcut.Key);
            }
            dictionarysIds.Add(type, dict);
            return dict;
        }

        /// <summary>
        /// Gets the ShortcutList.(Meaning list of all shortcuts(ShortcutKey))
        /// </summary>
        /// <param name="type">Type of test that is selected</param>
        /// <returns>Returns a list that contains all shortcuts(ShortcutKey)</returns>
        public List<ShortcutKey> GetShortcutList(TestType type)
        {
            return functionKeyShortcuts.Where(q => q.KeyType == type).ToList();
        }

        #region Settings Functions

        /// <summary>
        /// Loads the shortcuts from the settings xml.
        /// </summary>
        /// <param name="settingsElement">Parent Xml element</param>
        /// <returns>Returns True if something has changed</returns>
        internal bool LoadShortcuts(XmlElement settingsElement)
        {
            // Loaded entries are appended to the current list rather than replacing it.
            if (XmlHelper.SelectNodes(settingsElement, "PCShortcutKeys/Shortcut") != null && XmlHelper.SelectNodes(settingsElement, "PCShortcutKeys/Shortcut").Count > 0)
            {
                foreach (XmlNode xNode in XmlHelper.SelectNodes(settingsElement, "PCShortcutKeys/Shortcut"))
                {
                    var loadedShortcutKey = new ShortcutKey((XmlElement)xNode);
                    functionKeyShortcuts.Add(loadedShortcutKey);
                }
            }
            // Returns true when the reconciliation removed, added or cleared any entry.
            return CheckIfAllShortKeyAreInTheList();

        }

        /// <summary>
        /// Change shortcut
        /// </summary>
        /// <param name="testType">Type of test that is selected</param>
        /// <param name="keys">keys</param>
        /// <param name="command">command</param>
        public void ChangeShortcuts(TestType testType, Keys keys, Command command)
        {
            // Only the cached dictionary changes; the master list and the saved XML keep the old
            // mapping, and the change is gone when the caches are next cleared.
            if (GetShortcutDictionary(testType).ContainsKey(keys))
            {
                GetShortcutDictionary(testType)[keys] = command;
                return;
            }
            GetShortcutDictionary(testType).Add(keys, command);
        }

        /// <summary>
        /// Checks if all key in the shortcutkey list are in settings
        /// </summary>
        /// <returns>Returns True if something changed</returns>
        private bool CheckIfAllShortKeyAreInTheList()
        {
            var somethingChanged = false;

            // Each test type is reconciled separately, and a type not listed here is never filled
            // with defaults. somethingChanged is shared, so once one type changes, every later
            // type also gets the clash check in CheckShortcut.
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.Common).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.Common), ref somethingChanged, TestType.Common);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.Tone).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.Tone), ref somethingChanged, TestType.Tone);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.Speech).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.Speech), ref somethingChanged, TestType.Speech);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.MLD).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.MLD), ref somethingChanged, TestType.MLD);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.Weber).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.Weber), ref somethingChanged, TestType.Weber);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.SISI).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.SISI), ref somethingChanged, TestType.SISI);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.HLS).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.HLS), ref somethingChanged, TestType.HLS);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.MHA).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.MHA), ref somethingChanged, TestType.MHA);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.Kamiak).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.Kamiak), ref somethingChanged, TestType.Kamiak);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.QuickSIN).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.QuickSIN), ref somethingChanged, TestType.QuickSIN);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.ToneDecay).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.ToneDecay), ref somethingChanged, TestType.ToneDecay);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.ANL).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.ANL), ref somethingChanged, TestType.ANL);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.SIQ).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.SIQ), ref somethingChanged, TestType.SIQ);
            CheckShortcut(functionKeyShortcuts.Where(q => q.KeyType == TestType.SIN).ToList(), DefaultShortcuts.GetDefaultShortcuts(TestType.SIN), ref somethingChanged, TestType.SIN);

            return somethingChanged;
        }

        /// <summary>
        /// Checks the Current ShortcutKey list if its same as our actual list(without button user has changed)
        /// </summary>
        /// <param name="currentKeys">Current List</param>
        /// <param name="defaultKeys">User default List</param>
        /// <param name="somethingChanged">Boolean if something has changed</param>
        /// <param name="testType">Test</param>
        private void CheckShortcut(List<ShortcutKey> currentKeys, List<ShortcutKey> defaultKeys, ref bool somethingChanged, TestType testType)
        {
            // An entry is kept only if the defaults hold the same command with the same default
            // shortcut. currentKeys is a snapshot, so removing from the master list does not
            // disturb this loop.
            for (var i = 0; i < currentKeys.Count; i++)
            {
                if (defaultKeys.Count(Q => Q.Key == currentKeys[i].Key && Q.GetDefaultShortcut == currentKeys[i].GetDefaultShortcut) == 0)
                {
                    functionKeyShortcuts.Remove(currentKeys[i]);
                    somethingChanged = true;
                }
            }
            // A default is added only for a command that had no entry of this type at all.
            for (var i = 0; i < defaultKeys.Count; i++)
            {
                if (currentKeys.Count(Q => Q.Key == defaultKeys[i].Key) == 0)
                {
                    functionKeyShortcuts.Add(defaultKeys[i]);
                    somethingChanged = true;
                }
            }

            if (somethingChanged)
            {
                var clashing = new List<ShortcutKey>();
                // After any change, shortcuts of this type whose used keys coincide get their
                // custom value cleared. Every member of a clashing group is cleared, not just one.
                var checkList = functionKeyShortcuts.Where(Q => Q.KeyType == testType).ToList();
                for (var i = 0; i < checkList.Count(); i++)
                {
                    if (functionKeyShortcuts.Where(Q => Q.KeyType == testType && Q.GetUsedShortcutKey == checkList[i].GetUsedShortcutKey).Count() > 1) clashing.Add(checkList[i]);
                }
                for (var i = 0; i < clashing.Count; i++)
                {
                    clashing[i].CustomValue = "";
                }

            }
        }

        /// <summary>
        /// Gets my settings as XML element
        /// </summary>
        /// <param name="generalSettingsElement">Parent XmlElement</param>
        internal void saveAsXML(XmlElement generalSettingsElement)
        {
            // A single PCShortcutKeys element holds the shortcuts of all types. LoadShortcuts and
            // LoadShortcutsToList read it back through PCShortcutKeys/Shortcut.
            var PCShortcutElement = XmlHelper.AddElement(generalSettingsElement, "PCShortcutKeys");
            foreach (var item in functionKeyShortcuts)
            {
                item.Save(PCShortcutElement);
            }
        }

        #endregion

        #region Value Updates

        /// <summary>
        /// Updates the shortcut
        /// </summary>
        /// <param name="value">current shortcut that has changed</param>
        public void UpdateShortcut(ShortcutKey value)
        {
            // The caches hold values from before the change and are rebuilt on the next Get call.
            dictionarys.Clear();
            dictionarysIds.Clear();
            // value must already be in the list; otherwise IndexOf gives -1 and the indexer throws
            // ArgumentOutOfRangeException.
            functionKeyShortcuts[functionKeyShortcuts.IndexOf(value)] = value;
        }

        /// <summary>
        /// Restores to default shortcuts
        /// </summary>
        public void RestoreToDefaultShortcuts()
        {
            dictionarys.Clear();
            dictionarysIds.Clear();
            foreach (var item in functionKeyShortcuts)
            {
                // This clears the custom values of every test type at once.
                item.CustomValue = "";
            }
        }

        /// <summary>
        /// Saves an xml file with keyboard shortcuts
        /// </summary>
        /// <param name="file">path of file</param>
        public void SaveShortcutsToFile(string file)
        {
            // This is the same main/PCShortcutKeys layout that ImportShortcuts reads.
            var xmlDoc = XmlHelper.CreateDocument("IAShortcuts");
            var generalSetupElement = XmlHelper.AddElement(xmlDoc.DocumentElement, "main");
            saveAsXML(generalSetupElement);
            xmlDoc.Save(file);
        }
        #endregion

        #region check keys

        /// <summary>
        /// Checks to see if the key is available, is not reserved and is not in use
        /// </summary>
        /// <param name="testType">Type of test</param>
        /// <param name="keyData">keys</param>
        /// <returns>Returns False if is not able to change a specified key</returns>
        public bool CheckIfKeyValid(TestType testType, Keys keyData)
        {
            // For a specific type, a key is refused when it is restricted, used by a shortcut of
            // type Common, or already used within that type. For Common, the key must be unused by
            // every type, since a Common shortcut blocks the key for all other types.
            if (restrictedKeys.Contains(keyData)) return false;

            if (testType != TestType.Common)
            {
                if (functionKeyShortcuts.Count(Q => Q.KeyType == TestType.Common && Q.GetUsedShortcutKey == keyData) != 0) return false;
            }
            if (testType == TestType.Common)
            {
                if (functionKeyShortcuts.Count(Q => Q.GetUsedShortcutKey == keyData) == 0) return true;
            }
            else
            {
                if (functionKeyShortcuts.Count(Q => Q.KeyType == testType && Q.GetUsedShortcutKey == keyData) == 0) return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if a key is allowed to be cleared
        /// </summary>
        /// <param name="testType">Type of test</param>
        /// <param name="keyData">keys</param>
        /// <returns>Returns false if a key is restricted and cannot be cleared</returns>
        public bool CheckIfKeyValidForClear(TestType testType, Keys keyData)
        {
            if (restrictedKeys.Contains(keyData)) return false;

            // Unlike CheckIfKeyValid, shortcuts of type Common are not consulted here.
            return functionKeyShortcuts.Count(Q => Q.KeyType == testType && Q.GetUsedShortcutKey == keyData) == 0;
        }

        /// <summary>
        /// Checks if any shortkey restricts the key
        /// </summary>
        /// <param name="keyData">keys</param>
        /// <returns>Returns True or false</returns>
        public bool CheckIfKeyIsUsed(Keys keyData)
        {
            return functionKeyShortcuts.Count(Q => Q.GetUsedShortcutKey == keyData) != 0;
        }

        /// <summary>
        /// Checks if any shortkey restricts the key
        /// </summary>
        /// <param name="keyData">keys</param>
        /// <returns>Returns testtype where key was found</returns>
        public TestType CheckWhereKeyIsUsed(Keys keyData)
        {
            // FirstOrDefault yields null for an unused key and the KeyType access then throws, so
            // call this only after CheckIfKeyIsUsed(keyData) returns true.
            return functionKeyShortcuts.FirstOrDefault(Q => Q.GetUsedShortcutKey == keyData).KeyType;
        }

        /// <summary>
        /// Checks if any shortkey restricts the key
        /// </summary>
        /// <param name="testType">Type of test</param>
        /// <param name="keyData">keys</param>
        /// <returns>Returns True or false</returns>
        public bool CheckIfKeyIsUsed(TestType testType, Keys keyData)
        {
            // Only Common shortcuts are checked, so for type Common itself the answer is always false.
            if (testType != TestType.Common)
            {
                if (functionKeyShortcuts.Count(Q => Q.KeyType == TestType.Common && Q.GetUsedShortcutKey == keyData) != 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Check if key is restricted
        /// </summary>
        /// <param name="keyData">keys</param>
        /// <returns>Returns True or false</returns>
        public bool CheckIfKeyIsRestricted(Keys keyData)
        {
            return restrictedKeys.Contains(keyData);
        }


        #endregion


        #region Accelerator Import

        /// <summary>
        /// Imports a custom accelerator from an xml file into settings
        /// </summary>
        /// <param name="fileName">Name of the xml file</param>
        public void ImportShortcuts(string fileName)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(fileName);
            var generalSettingsElement = XmlHelper.SelectSingleNode(xmlDoc.DocumentElement, "main") as XmlElement;
            var importedShortcuts = LoadShortcutsToList(generalSettingsElement);


            foreach (var item in importedShortcuts)
            {
                // Only custom values are taken over, and only for entries already present with the
                // same type and command. File entries without such a match are ignored, and
                // nothing is added or removed.
                var current = functionKeyShortcuts.FirstOrDefault(Q => Q.KeyType == item.KeyType && Q.Key == item.Key && Q.CustomValue != item.CustomValue);
                if (current != null)
                {
                    current.CustomValue = item.CustomValue;
                }
            }
            // The caches are cleared after the loop so the imported values show on the next Get
            // call.
            dictionarys.Clear();
            dictionarysIds.Clear();
        }

        internal List<ShortcutKey> LoadShortcutsToList(XmlElement settingsElement)
        {
            var shortcuts = new List<ShortcutKey>();

            if (XmlHelper.SelectNodes(settingsElement, "PCShortcutKeys/Shortcut") != null && XmlHelper.SelectNodes(settingsElement, "PCShortcutKeys/Shortcut").Count > 0)
            {
                foreach (XmlNode xNode in XmlHelper.SelectNodes(settingsElement, "PCShortcutKeys/Shortcut"))
                {
                    var loadedShortcutKey = new ShortcutKey((XmlElement)xNode);
                    shortcuts.Add(loadedShortcutKey);
                }
            }

            return shortcuts;
        }
        #endregion

    }
}
