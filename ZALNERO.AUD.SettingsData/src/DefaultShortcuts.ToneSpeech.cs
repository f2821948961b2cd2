using System.Collections.Generic;

namespace ZALNERO.AUD.SettingsData {
    /// <summary>
    /// The tone and speech halves of the default shortcut sets.
    /// </summary>
    public static partial class DefaultShortcuts {
        /// <summary>
        /// The tone test has no default shortcuts of its own.
        /// </summary>
        private static List<ShortcutKey> GetDefaultToneShortcuts() {
            return new List<ShortcutKey>();
        }

        /// <summary>
        /// The speech test has no default shortcuts of its own.
        /// </summary>
        private static List<ShortcutKey> GetDefaultSpeechShortcuts() {
            return new List<ShortcutKey>();
        }
    }
}
