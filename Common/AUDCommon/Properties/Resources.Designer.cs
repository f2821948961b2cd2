namespace ZALNERO.AUD.AUDCommon.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The Common project embeds this .resx under its root namespace and folder.
                    resourceMan = new global::System.Resources.ResourceManager("ZALNERO.Common.AUDCommon.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ANL_InstructionText_Start {
            get {
                return ResourceManager.GetString("ANL_InstructionText_Start", resourceCulture);
            }
        }
        
        public static string ANL_InstructionText_MCL_Low {
            get {
                return ResourceManager.GetString("ANL_InstructionText_MCL_Low", resourceCulture);
            }
        }
        
        public static string ANL_InstructionText_MCL_High {
            get {
                return ResourceManager.GetString("ANL_InstructionText_MCL_High", resourceCulture);
            }
        }
        
        public static string ANL_InstructionText_MCL {
            get {
                return ResourceManager.GetString("ANL_InstructionText_MCL", resourceCulture);
            }
        }
        
        public static string ANL_InstructionText_BNL {
            get {
                return ResourceManager.GetString("ANL_InstructionText_BNL", resourceCulture);
            }
        }
    }
}
