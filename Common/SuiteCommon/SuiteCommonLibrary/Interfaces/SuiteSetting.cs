/*
 * Keeps one ModuleSetting for each module id given at construction and turns any change event from
 * them into HasUnsavedSettings becoming true. HasUnsavedSettings notifies its own listeners only
 * when its value flips, so a run of module edits raises one notification until a caller sets it
 * back to false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces
{
    /// <summary>
    /// The suite's settings: one <see cref="ModuleSetting"/> a module. A change of a module
    /// setting marks the settings unsaved.
    /// </summary>
    public class SuiteSetting : INotifyPropertyChanged
    {
        private readonly Dictionary<ModuleId, ModuleSetting> moduleSettings = new Dictionary<ModuleId, ModuleSetting>();
        private bool hasUnsavedSettings;

        /// <summary>
        /// Duplicate ids make Add throw ArgumentException.
        /// </summary>
        public SuiteSetting(IEnumerable<ModuleId> moduleIds)
        {
            foreach (ModuleId moduleId in moduleIds)
            {
                var setting = new ModuleSetting(moduleId);
                // Any property change, whatever its name, marks the settings unsaved.
                setting.PropertyChanged += (sender, e) => this.HasUnsavedSettings = true;
                this.moduleSettings.Add(moduleId, setting);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool HasUnsavedSettings
        {
            get { return this.hasUnsavedSettings; }
            set
            {
                if (this.hasUnsavedSettings != value)
                {
                    this.hasUnsavedSettings = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.HasUnsavedSettings)));
                }
            }
        }

        /// <summary>Gets the settings of a module of the suite.</summary>
        public ModuleSetting GetModuleSetting(ModuleId moduleId)
        {
            // An id not given at construction throws KeyNotFoundException.
            return this.moduleSettings[moduleId];
        }
    }
}
