/*
 * Holds one module's visibility and enabled flags, both true at start, and raises PropertyChanged
 * only when a flag really changes.
 */
using System.ComponentModel;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces
{
    /// <summary>
    /// The settings of one module: whether it has a tab and whether it can be used.
    /// </summary>
    public class ModuleSetting : INotifyPropertyChanged
    {
        private bool isVisible = true;
        private bool isEnabled = true;

        public ModuleSetting(ModuleId moduleId)
        {
            this.ModuleId = moduleId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ModuleId ModuleId { get; }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.Set(ref this.isVisible, value, nameof(this.IsVisible)); }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.Set(ref this.isEnabled, value, nameof(this.IsEnabled)); }
        }

        /// <summary>
        /// Assigning the current value does nothing, so setting IsVisible to true on a new instance
        /// raises no event. The field is written before the event so that handlers read the new
        /// value.
        /// </summary>
        private void Set(ref bool field, bool value, string name)
        {
            if (field != value)
            {
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
