namespace Seldavex.Common.CalibrationUiWpf
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Shows a measured level as a bar and a number.
    /// </summary>
    public class MeterControl : UserControl
    {
        private readonly ProgressBar bar = new ProgressBar { Minimum = -40, Maximum = 40, MinWidth = 150, Height = 20 };

        private readonly TextBlock text = new TextBlock { MinWidth = 50, Margin = new Thickness(5, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };

        /// <summary>
        /// Initializes a new instance of the <see cref="MeterControl"/> class.
        /// </summary>
        public MeterControl()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(this.bar);
            panel.Children.Add(this.text);
            this.Content = panel;
        }

        /// <summary>
        /// Gets or sets the shown level.
        /// </summary>
        public double Value
        {
            get { return this.bar.Value; }
            set
            {
                this.bar.Value = value;
                this.text.Text = value.ToString("0.0", CultureInfo.CurrentCulture);
            }
        }
    }
}
