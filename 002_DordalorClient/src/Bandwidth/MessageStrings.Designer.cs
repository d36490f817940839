namespace Dordalor.Client.Bandwidth {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class MessageStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MessageStrings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dordalor.Client.Bandwidth.MessageStrings", typeof(MessageStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AnotherDeviceCurrentUserFormat {
            get {
                return ResourceManager.GetString("AnotherDeviceCurrentUserFormat", resourceCulture);
            }
        }

        internal static string BandwdithPolicyMissedFromPolicies {
            get {
                return ResourceManager.GetString("BandwdithPolicyMissedFromPolicies", resourceCulture);
            }
        }

        internal static string BandwdithUnlimited {
            get {
                return ResourceManager.GetString("BandwdithUnlimited", resourceCulture);
            }
        }

        internal static string CurrentDevice {
            get {
                return ResourceManager.GetString("CurrentDevice", resourceCulture);
            }
        }

        internal static string DownloadBandwidthLimitChangedFrom {
            get {
                return ResourceManager.GetString("DownloadBandwidthLimitChangedFrom", resourceCulture);
            }
        }

        internal static string EmptyNetworkMask {
            get {
                return ResourceManager.GetString("EmptyNetworkMask", resourceCulture);
            }
        }

        internal static string InvalidCIDR {
            get {
                return ResourceManager.GetString("InvalidCIDR", resourceCulture);
            }
        }

        internal static string InvalidMaskFormat {
            get {
                return ResourceManager.GetString("InvalidMaskFormat", resourceCulture);
            }
        }

        internal static string MaximumDownloadBytesPerSecondMustBe {
            get {
                return ResourceManager.GetString("MaximumDownloadBytesPerSecondMustBe", resourceCulture);
            }
        }

        internal static string MaximumUploadBytesPerSecond {
            get {
                return ResourceManager.GetString("MaximumUploadBytesPerSecond", resourceCulture);
            }
        }

        internal static string MegaBitsPerSecond {
            get {
                return ResourceManager.GetString("MegaBitsPerSecond", resourceCulture);
            }
        }

        internal static string NetworkInfos {
            get {
                return ResourceManager.GetString("NetworkInfos", resourceCulture);
            }
        }

        internal static string NetworkMaskisNotPresentInRegex {
            get {
                return ResourceManager.GetString("NetworkMaskisNotPresentInRegex", resourceCulture);
            }
        }

        internal static string NetworkName {
            get {
                return ResourceManager.GetString("NetworkName", resourceCulture);
            }
        }

        internal static string OfficeOnline {
            get {
                return ResourceManager.GetString("OfficeOnline", resourceCulture);
            }
        }

        internal static string OtherApplicationFormat {
            get {
                return ResourceManager.GetString("OtherApplicationFormat", resourceCulture);
            }
        }

        internal static string OtherUserFormat {
            get {
                return ResourceManager.GetString("OtherUserFormat", resourceCulture);
            }
        }

        internal static string SyncBlockedInConflictWithSettingForNetworkType {
            get {
                return ResourceManager.GetString("SyncBlockedInConflictWithSettingForNetworkType", resourceCulture);
            }
        }

        internal static string SyncNotBlockedInConflictWithSettingForNetworkType {
            get {
                return ResourceManager.GetString("SyncNotBlockedInConflictWithSettingForNetworkType", resourceCulture);
            }
        }

        internal static string ThisIsProbablyABug {
            get {
                return ResourceManager.GetString("ThisIsProbablyABug", resourceCulture);
            }
        }

        internal static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }

        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        internal static string UnknownOrigin {
            get {
                return ResourceManager.GetString("UnknownOrigin", resourceCulture);
            }
        }

        internal static string UploadBandwidthLimitChangedFrom {
            get {
                return ResourceManager.GetString("UploadBandwidthLimitChangedFrom", resourceCulture);
            }
        }
    }
}
