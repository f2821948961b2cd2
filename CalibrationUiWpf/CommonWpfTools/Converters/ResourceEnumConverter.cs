namespace ZALNERO.Common.CommonWpfTools.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Windows.Data;

    /// <summary>
    /// Shows an enum value as the text stored under "&lt;Enum&gt;_&lt;Value&gt;" in the given resource managers.
    /// </summary>
    public class ResourceEnumConverter : IValueConverter
    {
        /// <summary>
        /// The resource managers searched in order.
        /// </summary>
        private static ResourceManager[] resourceManagers = new ResourceManager[0];

        /// <summary>
        /// Sets the resource managers searched for the texts.
        /// </summary>
        public static ResourceManager[] ResourceManagers
        {
            set { resourceManagers = value ?? new ResourceManager[0]; }
        }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Enum))
            {
                return value;
            }

            string key = value.GetType().Name + "_" + value;
            return resourceManagers.Select(manager => manager.GetString(key, culture)).FirstOrDefault(text => text != null) ?? value.ToString();
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
