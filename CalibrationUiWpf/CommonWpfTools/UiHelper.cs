namespace ZALNERO.Common.CommonWpfTools
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Markup;

    /// <summary>
    /// Helpers for WPF user interfaces.
    /// </summary>
    public static class UiHelper
    {
        /// <summary>
        /// Whether the culture was already set; WPF allows the override only once.
        /// </summary>
        private static bool cultureSet;

        /// <summary>
        /// Makes WPF format bound values (dates, numbers) with the current culture instead of en-US.
        /// </summary>
        public static void SetCultureInfo()
        {
            if (cultureSet)
            {
                return;
            }

            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            cultureSet = true;
        }
    }
}
