namespace Seldavex.Common.CalibrationUiWpf
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Adjusts a calibration value with a slider and minus/plus buttons; the range is 0..40 dB unless set
    /// (the Libra's click monitor starts at 30 dB).
    /// </summary>
    public class AdjustControl : UserControl
    {
        private readonly Slider slider = new Slider { Minimum = 0, Maximum = 40, MinWidth = 150, VerticalAlignment = VerticalAlignment.Center };

        private readonly TextBlock text = new TextBlock { MinWidth = 50, VerticalAlignment = VerticalAlignment.Center, TextAlignment = TextAlignment.Right };

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustControl"/> class.
        /// </summary>
        public AdjustControl()
        {
            var minus = new RepeatButton { Content = "-", MinWidth = 25 };
            var plus = new RepeatButton { Content = "+", MinWidth = 25 };
            minus.Click += (sender, e) => this.Change(-1);
            plus.Click += (sender, e) => this.Change(1);
            this.slider.ValueChanged += (sender, e) =>
            {
                this.text.Text = this.slider.Value.ToString("0.0", CultureInfo.CurrentCulture);
                this.ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(minus);
            panel.Children.Add(this.slider);
            panel.Children.Add(plus);
            panel.Children.Add(this.text);
            this.Content = panel;
            this.text.Text = this.slider.Value.ToString("0.0", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Occurs when the value changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Gets or sets the value; the slider keeps it to Minimum..Maximum.
        /// </summary>
        public double Value
        {
            get { return this.slider.Value; }
            set { this.slider.Value = value; }
        }

        /// <summary>
        /// Changes the value by the given number of 0.1 steps (one minus/plus click each), limited to Minimum..Maximum.
        /// </summary>
        public void Change(int steps)
        {
            this.Value += 0.1 * steps;
        }

        /// <summary>
        /// Gets or sets the smallest value.
        /// </summary>
        public double Minimum
        {
            get { return this.slider.Minimum; }
            set { this.slider.Minimum = value; }
        }

        /// <summary>
        /// Gets or sets the largest value.
        /// </summary>
        public double Maximum
        {
            get { return this.slider.Maximum; }
            set { this.slider.Maximum = value; }
        }
    }
}
