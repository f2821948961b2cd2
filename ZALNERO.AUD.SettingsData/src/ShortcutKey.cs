/*
 * Holds one keyboard shortcut: a test type, a command, optional sub-commands, a default key name
 * and an optional custom key name. It is read from an XML element with Command, Key and Test
 * children, plus optional CustomKey and Commands/SubCommand children. Save writes it back in that
 * same shape under a new Shortcut element. Key names are kept as strings and turned into Keys
 * values by the GetKeys extension, and a non-empty custom key wins over the default.
 */
using ZALNERO.AUD.AUDCommon.Enums;
using ZALNERO.Common.AudiogramSuiteAndModuleInterface;
using System.Xml;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.AUD.SettingsData
{
	public class ShortcutKey
	{
        #region "public get-set properties"
        
        public TestType KeyType { get; set; }
		public CommandIds Key { get; set; }
        public ZALNERO.AUD.SettingsData.KeyboardHandling.Command Keylist { get; set; }
        public string Value { get; set; }
        public string CustomValue { get; set; }

        /// <summary>
        /// The setter stores the enum name, so a flag combination such as Control plus S becomes
        /// "S, Control", which Enum.Parse in GetKeys reads back.
        /// </summary>
        public Keys GetDefaultShortcut { get { return Value.GetKeys(); } set { Value = value.ToString(); } }
        public Keys GetCustomShortcut { get { return CustomValue.GetKeys(); } }
        /// <summary>
        /// Null and empty custom values both fall back to the default, so Value "F5" with
        /// CustomValue "" gives Keys.F5.
        /// </summary>
        public Keys GetUsedShortcutKey { get { return string.IsNullOrEmpty(CustomValue) ? Value.GetKeys() : CustomValue.GetKeys(); } }


        #endregion

        #region "Constrcutor"
        public ShortcutKey(XmlElement elm)
        {
          
            Value = XmlHelper.SelectSingleNode(elm, "Key").InnerText;
            // Enum.Parse throws ArgumentException when the text matches no member name, so a bad
            // Test or Command value stops construction.
            KeyType = (TestType)System.Enum.Parse(typeof(TestType), XmlHelper.SelectSingleNode(elm, "Test").InnerText);
            Key = (CommandIds)System.Enum.Parse(typeof(CommandIds), XmlHelper.SelectSingleNode(elm, "Command").InnerText);

            // Without a CustomKey element, CustomValue stays null, which GetUsedShortcutKey treats
            // like an empty string.
            if (XmlHelper.SelectSingleNode(elm, "CustomKey") != null)    
            {
                CustomValue = XmlHelper.SelectSingleNode(elm, "CustomKey").InnerText;
            }
            
                // Keylist is set only when a Commands element exists and otherwise stays null.
                if (XmlHelper.SelectSingleNode(elm, "Commands") != null)
                {
                    var subCommandNodes = XmlHelper.SelectNodes(elm, "Commands/SubCommand");
                    var commandList = new List<CommandIds>();


                    foreach (XmlNode subCommand in subCommandNodes)
                    {
                        // Empty SubCommand elements are skipped rather than parsed.
                        if (subCommand.InnerText != "")
                        {
                            commandList.Add((CommandIds)System.Enum.Parse(typeof(CommandIds), subCommand.InnerText));
                        }
                    }
                         Keylist = new ZALNERO.AUD.SettingsData.KeyboardHandling.Command(Key, commandList.AsEnumerable());
                   
                }
        }
        public ShortcutKey(Keys key, CommandIds commandId, TestType testType)
        {
            Key = commandId;
            Keylist = new ZALNERO.AUD.SettingsData.KeyboardHandling.Command(commandId);
            Value = key.ToString();
            KeyType = testType;
            // An empty custom value means the default key is the one in use.
            CustomValue = "";
        }
        public ShortcutKey(Keys key, CommandIds commandId, ZALNERO.AUD.SettingsData.KeyboardHandling.Command commandList, TestType testType)
        {
     
            Key = commandId;
            Keylist = commandList;
            Value = key.ToString();
            KeyType = testType;
            CustomValue = "";
        }
        #endregion
      
        #region "public methods"
      
        /// <summary>
        /// Each call appends a new Shortcut element, so saving twice into the same parent writes
        /// duplicates; Commands is written even when Keylist is null.
        /// </summary>
        public void Save(XmlElement elm)
        {
            
            XmlElement shortcut = XmlHelper.AddElement(elm, "Shortcut");

			XmlHelper.AddElement(shortcut, "Command", Key.ToString());
			XmlHelper.AddElement(shortcut, "Key", Value);
            XmlHelper.AddElement(shortcut, "Test", KeyType.ToString());
			XmlHelper.AddElement(shortcut, "CustomKey", CustomValue);

            XmlElement subCommands = XmlHelper.AddElement(shortcut, "Commands");

            if (Keylist != null)
            {
                foreach (var iterator in Keylist.Iterators)
                {
                    XmlHelper.AddElement(subCommands, "SubCommand", iterator.ToString());
                }
            }
        }
        #endregion
    }

    public static class Ext
    {
        /// <summary>
        /// A null or empty name yields Keys.None, and any other name must parse or an exception is
        /// thrown.
        /// </summary>
        public static Keys GetKeys(this string keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return Keys.None;
            }
            else
                return (Keys)System.Enum.Parse(typeof(Keys), keyName);
        }
    }
}
