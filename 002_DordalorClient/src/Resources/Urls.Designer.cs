namespace Dordalor.Client.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Urls {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Urls() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dordalor.Client.Resources.Urls", typeof(Urls).Assembly);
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
        
        internal static string CanMapAtPath_ChildAlreadyMapped_HelpUrl_Windows {
            get {
                return ResourceManager.GetString("CanMapAtPath_ChildAlreadyMapped_HelpUrl_Windows", resourceCulture);
            }
        }
        
        internal static string CanMapAtPath_RestrictHelpUrl {
            get {
                return ResourceManager.GetString("CanMapAtPath_RestrictHelpUrl", resourceCulture);
            }
        }
        
        internal static string CanShareSyncPath_SFSHelpUrl {
            get {
                return ResourceManager.GetString("CanShareSyncPath_SFSHelpUrl", resourceCulture);
            }
        }
        
        internal static string SyncDrive_Windows_HelpUrl {
            get {
                return ResourceManager.GetString("SyncDrive_Windows_HelpUrl", resourceCulture);
            }
        }
        
        internal static string SyncStatus_Exclusion_UrlFormat {
            get {
                return ResourceManager.GetString("SyncStatus_Exclusion_UrlFormat", resourceCulture);
            }
        }
        
        internal static string SyncStatus_Issue_UrlFormat {
            get {
                return ResourceManager.GetString("SyncStatus_Issue_UrlFormat", resourceCulture);
            }
        }
        
        internal static string SyncStatus_UnanticipatedFailure {
            get {
                return ResourceManager.GetString("SyncStatus_UnanticipatedFailure", resourceCulture);
            }
        }
    }
}
