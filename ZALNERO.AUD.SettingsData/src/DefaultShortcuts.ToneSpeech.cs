using System.Collections.Generic;

namespace ZALNERO.AUD.SettingsData {
    /// <summary>
    /// The tone and speech halves of the default shortcut sets.
    /// </summary>
    public static partial class DefaultShortcuts {
        /// <summary>
        /// No file names keys of the tone test's own (the comments that tell where a key is
        /// shared never name a tone set), so it has none.
        /// </summary>
        private static List<ShortcutKey> GetDefaultToneShortcuts() {
            return new List<ShortcutKey>();
        }

        /// <summary>
        /// No file names keys of the speech test's own, so it has none.
        /// </summary>
        private static List<ShortcutKey> GetDefaultSpeechShortcuts() {
            return new List<ShortcutKey>();
        }
    }
}
