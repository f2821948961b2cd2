namespace ZALNERO.SuiteCommon.SuiteResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ZALNERO.SuiteCommon.SuiteResources.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }
        
        /// <summary>
        ///   Looks up a localized string similar to Password Settings.
        /// </summary>
        public static string StringPasswordDialogCaptionPasswordSettings {
            get {
                return ResourceManager.GetString("StringPasswordDialogCaptionPasswordSettings", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current password:.
        /// </summary>
        public static string CurrentPasswordLabel {
            get {
                return ResourceManager.GetString("CurrentPasswordLabel", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New password:.
        /// </summary>
        public static string NewPasswordLabel {
            get {
                return ResourceManager.GetString("NewPasswordLabel", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm password:.
        /// </summary>
        public static string ConfirmPasswordLabel {
            get {
                return ResourceManager.GetString("ConfirmPasswordLabel", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Password.
        /// </summary>
        public static string ChangePasswordTitle {
            get {
                return ResourceManager.GetString("ChangePasswordTitle", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OkButton {
            get {
                return ResourceManager.GetString("OkButton", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string CancelButton {
            get {
                return ResourceManager.GetString("CancelButton", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current password is incorrect..
        /// </summary>
        public static string IncorrectPassword {
            get {
                return ResourceManager.GetString("IncorrectPassword", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The new password and its confirmation do not match..
        /// </summary>
        public static string CannotConfirmPassword {
            get {
                return ResourceManager.GetString("CannotConfirmPassword", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About {0}.
        /// </summary>
        public static string AboutSuiteName {
            get {
                return ResourceManager.GetString("AboutSuiteName", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suite version:.
        /// </summary>
        public static string SuiteVersionLabel {
            get {
                return ResourceManager.GetString("SuiteVersionLabel", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build version:.
        /// </summary>
        public static string BuildVersion {
            get {
                return ResourceManager.GetString("BuildVersion", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware version:.
        /// </summary>
        public static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string VersionTitle {
            get {
                return ResourceManager.GetString("VersionTitle", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License.
        /// </summary>
        public static string LicenseTitle {
            get {
                return ResourceManager.GetString("LicenseTitle", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This program is protected by copyright law. Unauthorized copying or distribution of this program, or any part of it, is prohibited..
        /// </summary>
        public static string LicenseWarning {
            get {
                return ResourceManager.GetString("LicenseWarning", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copyright © 2009.
        /// </summary>
        public static string CopyrightIa2009 {
            get {
                return ResourceManager.GetString("CopyrightIa2009", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; Hide.
        /// </summary>
        public static string ButtonHide {
            get {
                return ResourceManager.GetString("ButtonHide", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show &gt;.
        /// </summary>
        public static string ButtonShow {
            get {
                return ResourceManager.GetString("ButtonShow", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden protocols.
        /// </summary>
        public static string GroupboxHeaderHiddenProtocols {
            get {
                return ResourceManager.GetString("GroupboxHeaderHiddenProtocols", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shown protocols.
        /// </summary>
        public static string GroupBoxHeaderShownProtocols {
            get {
                return ResourceManager.GetString("GroupBoxHeaderShownProtocols", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show/Hide Protocols.
        /// </summary>
        public static string ShowHideProtocolsDialogHeader {
            get {
                return ResourceManager.GetString("ShowHideProtocolsDialogHeader", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to the current session.
        /// </summary>
        public static string GoToCurrentSessionToolTip {
            get {
                return ResourceManager.GetString("GoToCurrentSessionToolTip", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlock Password Protection.
        /// </summary>
        public static string UnlockProtectionHeader {
            get {
                return ResourceManager.GetString("UnlockProtectionHeader", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password:.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License - serial number {0}.
        /// </summary>
        public static string LicenseDialogHeader {
            get {
                return ResourceManager.GetString("LicenseDialogHeader", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy serial number.
        /// </summary>
        public static string CopySerialNumberButtonText {
            get {
                return ResourceManager.GetString("CopySerialNumberButtonText", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license key is not valid..
        /// </summary>
        public static string textInvalidLicense {
            get {
                return ResourceManager.GetString("textInvalidLicense", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current license:.
        /// </summary>
        public static string CurrentLicense {
            get {
                return ResourceManager.GetString("CurrentLicense", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New license:.
        /// </summary>
        public static string NewLicense {
            get {
                return ResourceManager.GetString("NewLicense", Culture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string ApplyButtonTextNoShortcut {
            get {
                return ResourceManager.GetString("ApplyButtonTextNoShortcut", Culture);
            }
        }
    }
}
