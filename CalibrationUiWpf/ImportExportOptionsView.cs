namespace Seldavex.Common.CalibrationUiWpf
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// Lets the user choose the calibration sets to import or export; every set starts checked.
    /// </summary>
    public class ImportExportOptionsView : UserControl
    {
        private readonly CheckBox[] checkBoxes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportOptionsView"/> class.
        /// </summary>
        /// <param name="options">The sets offered.</param>
        public ImportExportOptionsView(ImportExportOption[] options)
        {
            this.checkBoxes = options.Select(
                option => new CheckBox
                {
                    Content = Properties.Resources.ResourceManager.GetString("ImportExportOption_" + option) ?? option.ToString(),
                    Tag = option,
                    IsChecked = true,
                    Margin = new Thickness(3)
                }).ToArray();
            var panel = new StackPanel();
            foreach (CheckBox checkBox in this.checkBoxes)
            {
                panel.Children.Add(checkBox);
            }

            this.Content = panel;
        }

        /// <summary>
        /// Gets the checked sets.
        /// </summary>
        public ImportExportOption CheckedOptions
        {
            get
            {
                return this.checkBoxes.Where(checkBox => checkBox.IsChecked == true)
                    .Aggregate(ImportExportOption.None, (options, checkBox) => options | (ImportExportOption)checkBox.Tag);
            }
        }
    }
}
