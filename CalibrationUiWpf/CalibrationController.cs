namespace Seldavex.Common.CalibrationUiWpf
{
    using System.Windows.Controls;

    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// Creates and stops the calibration measurement of a page.
    /// </summary>
    public class CalibrationController
    {
        private IMeasurement measurement;

        /// <summary>
        /// Creates the calibration measurement <typeparamref name="T"/> on the hardware; the page starts it.
        /// </summary>
        public T Activate<T>(IGeneralHardware hardware) where T : class, IMeasurement
        {
            this.Deactivate();
            var created = hardware.CreateMeasurement<T>();
            this.measurement = created;
            return created;
        }

        /// <summary>
        /// Stops the measurement created by the last Activate.
        /// </summary>
        public void Deactivate()
        {
            this.measurement?.Stop();
            this.measurement = null;
        }

        /// <summary>
        /// Selects the next (or previous) item of the combo box, wrapping around at the ends.
        /// </summary>
        public static void Navigate(bool goForward, ComboBox comboBox)
        {
            int count = comboBox.Items.Count;
            if (count == 0)
            {
                return;
            }

            comboBox.SelectedIndex = (comboBox.SelectedIndex + (goForward ? 1 : count - 1)) % count;
        }
    }
}
