using System.Windows.Forms;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.SuiteCommon.SuiteUi
{
    /// <summary>
    /// Handles showing of messages to the user using the statics MessageBox.Show overrides.
    /// </summary>
    public static class SuiteMessage
    {
        /// <summary>
        /// Gets a value indicating whether a message dialog is currently visible.
        /// </summary>
        public static bool IsDialogVisible { get; private set; }

        /// <summary>
        /// Show a message box.
        /// </summary>
        /// <param name="owner">IWin32Window owner.</param>
        /// <param name="config">Configuration.</param>
        /// <param name="text">Message text.</param>
        /// <param name="mbb">MessageBoxButtons.</param>
        /// <param name="mgi">MessageBoxIcon.</param>
        /// <returns>DialogResult.</returns>
        public static DialogResult Show(IWin32Window owner, IConfiguration config, string text, MessageBoxButtons mbb, MessageBoxIcon mgi)
        {
            // The caption is the suite name alone.
            return Show(owner, text, config.SuiteName, mbb, mgi);
        }

        /// <summary>
        /// Show a message box.
        /// </summary>
        /// <param name="owner">IWin32Window owner.</param>
        /// <param name="config">Configuration.</param>
        /// <param name="moduleId">Module name.</param>
        /// <param name="text">Message text.</param>
        /// <param name="mbb">MessageBoxButtons.</param>
        /// <param name="mgi">MessageBoxIcon.</param>
        /// <returns>DialogResult.</returns>
        public static DialogResult Show(IWin32Window owner, IConfiguration config, ModuleId moduleId, string text, MessageBoxButtons mbb, MessageBoxIcon mgi)
        {
            // The caption joins suite name and module, e.g. "Suite - ModuleId".
            return Show(owner, text, string.Format("{0} - {1}", config.SuiteName, moduleId), mbb, mgi);
        }

        private static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons mbb, MessageBoxIcon mgi)
        {
            // A second message requested while one is open is not shown or queued; callers receive
            // DialogResult.None and must treat it as no answer.
            if (IsDialogVisible)
            {
                return DialogResult.None;
            }

            // The flag is static, so it blocks messages from every owner and module while one box
            // is open.
            IsDialogVisible = true;
            try
            {
                return Common.UI.MessageBox.Show(owner, text, caption, mbb, mgi);
            }
            finally
            {
                IsDialogVisible = false;
            }
        }
    }
}
