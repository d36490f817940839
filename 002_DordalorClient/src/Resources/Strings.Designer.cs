namespace Dordalor.Client.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dordalor.Client.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string FILE_NAME_IS_INVALID_CANT_DOWNLOAD {
            get {
                return ResourceManager.GetString("FILE_NAME_IS_INVALID_CANT_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string PARTIALLY_DOWNLOADED_FILE_SUFIX {
            get {
                return ResourceManager.GetString("PARTIALLY_DOWNLOADED_FILE_SUFIX", resourceCulture);
            }
        }
    }
}
