namespace Dordalor.LinkScheme.Properties {
    /// <summary>
    ///   The link scheme's strongly-typed resource class (the texts the online editor strategy logs,
    ///   throws and puts in its addresses).
    /// </summary>
    internal class Resources {

        /// <summary>
        /// Built on first use without a lock. Concurrent first calls may each build a manager; the
        /// one stored last is kept, and both read the same resources.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until set. GetString with a null culture looks up in the current UI culture of the
        /// calling thread.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the name the resources are embedded under.
                    // Otherwise the first lookup throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dordalor.LinkScheme.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Static, so a value set here changes the culture for every property of this class on all
        /// threads.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property looks up its key exactly as spelled. GetString returns null for a key it
        /// cannot find in any fallback culture.
        /// </summary>
        internal static string WOPIFileLockCase_Unlocked {
            get {
                return ResourceManager.GetString("WOPIFileLockCase_Unlocked", resourceCulture);
            }
        }

        internal static string WOPIFileLockCase_AlreadyLockedInOfficeOnline {
            get {
                return ResourceManager.GetString("WOPIFileLockCase_AlreadyLockedInOfficeOnline", resourceCulture);
            }
        }

        /// <summary>
        /// Keys differ in case ("WOPI…" above, "Wopi…" here). Lookups are case-sensitive unless
        /// IgnoreCase is set, so each key must be kept as it stands.
        /// </summary>
        internal static string WopiFileLockCase_LockOwnerUnlockAndOpen {
            get {
                return ResourceManager.GetString("WopiFileLockCase_LockOwnerUnlockAndOpen", resourceCulture);
            }
        }

        internal static string WopiFileLockCase_LockOwnerViewOnly {
            get {
                return ResourceManager.GetString("WopiFileLockCase_LockOwnerViewOnly", resourceCulture);
            }
        }

        internal static string WopiFileLockCase_NonLockOwnerViewOnly {
            get {
                return ResourceManager.GetString("WopiFileLockCase_NonLockOwnerViewOnly", resourceCulture);
            }
        }

        internal static string CouldNotGetWopiSupportedFileExtensions {
            get {
                return ResourceManager.GetString("CouldNotGetWopiSupportedFileExtensions", resourceCulture);
            }
        }

        internal static string NewWopiSupportedFileTypes {
            get {
                return ResourceManager.GetString("NewWopiSupportedFileTypes", resourceCulture);
            }
        }

        internal static string WopiSupportedFileTypesAfterPeriod {
            get {
                return ResourceManager.GetString("WopiSupportedFileTypesAfterPeriod", resourceCulture);
            }
        }

        internal static string WopiFileTypeShouldStart {
            get {
                return ResourceManager.GetString("WopiFileTypeShouldStart", resourceCulture);
            }
        }

        internal static string WarnAppxGettingStorge {
            get {
                return ResourceManager.GetString("WarnAppxGettingStorge", resourceCulture);
            }
        }

        internal static string UnsupportedWopiFileLockCase {
            get {
                return ResourceManager.GetString("UnsupportedWopiFileLockCase", resourceCulture);
            }
        }
    }
}
