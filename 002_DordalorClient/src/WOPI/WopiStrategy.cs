/*
 * Decides whether a synced file may be opened in a browser-based WOPI editor, and builds the URL
 * that opens it. Initialize must run before Start, because every other member reads the service
 * locator it stores. Start loads the supported extensions from the company policy, or a fixed
 * fallback set, and downloads the list of editable extensions. Later company-policy updates
 * refresh the supported set again on the producer thread. CanOpenFileInOfficeOnline checks that
 * set along with the policy, sync and in-use state, and GetOpenFileInOfficeOnlineUrl formats the
 * query string. It adds the storage-endpoint cookie when one is needed and leaves the cookie out
 * of what it logs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Net;
using System.Xml;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Rest;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;

namespace Dordalor.Client.WOPI
{
    using Resources = Dordalor.LinkScheme.Properties.Resources;

    public class WopiStrategy : IWopiStrategy, IInitializable, IStartable
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(WopiStrategy));

        /// <summary>
        /// Maps each of the five lock cases to the text sent as the file-lock-case parameter.
        /// GetWopiFileLockCase rejects any value missing from this table.
        /// </summary>
        private static readonly IReadOnlyDictionary<WopiFileLockCase, string> wopiFileLockCaseUrlParameterValues =
            new Dictionary<WopiFileLockCase, string>
                {
                    {WopiFileLockCase.Unlocked, Resources.WOPIFileLockCase_Unlocked},
                    {WopiFileLockCase.AlreadyLockedInOfficeOnline, Resources.WOPIFileLockCase_AlreadyLockedInOfficeOnline},
                    {WopiFileLockCase.LockOwnerUnlockAndOpen, Resources.WopiFileLockCase_LockOwnerUnlockAndOpen},
                    {WopiFileLockCase.LockOwnerViewOnly, Resources.WopiFileLockCase_LockOwnerViewOnly},
                    {WopiFileLockCase.NonLockOwnerViewOnly, Resources.WopiFileLockCase_NonLockOwnerViewOnly}
                }.AsReadOnly();

        /// <summary>
        /// Address of the WOPI discovery XML that GetWopiEditableFileTypes downloads and scans for
        /// edit actions.
        /// </summary>
        private const string wopiAppActionsXml = "https://onenote.officeapps.live.com/hosting/discovery";

        public const string OPEN_FILE_IN_OFFICE_ONLINE_URL_FORMAT = "/Files/Preview.aspx?syncpoint={0}&version={1}&extension={2}&ownerId={3}&rolId={4}&storageId={5}{6}&source={7}&action={8}&file-lock-case={9}#cookie={10}";

        /// <summary>
        /// Starts empty, so the first non-empty policy list always differs from it in SetEquals and
        /// gets logged and stored. The set is only ever replaced as a whole, so readers see either
        /// the old set or the new one.
        /// </summary>
        private ImmutableHashSet<string> wopiSupportedFileTypes = ImmutableHashSet<string>.Empty;

        // fallback data to assume in case we can't get the company policy
        public static readonly ImmutableHashSet<string> FALLBACK_SUPPORTED_FILE_TYPES =
            new[]
            {
                ".docx",
                ".docm",
                ".dotx",
                ".dotm",
                ".xlsx",
                ".xlsm",
                ".xltx",
                ".xltm",
                ".xlam",
                ".xlsb",
                ".xls",
                ".xlt",
                ".xlm",
                ".xla",
                ".xlc",
                ".xlw",
                ".pptx",
                ".pptm",
                ".ppsx",
                ".ppsm",
                ".potx",
                ".potm",
                ".ppam",
                ".sldx",
                ".sldm",
                ".onetoc2",
                ".pub",
                ".vsdx",
                ".vssx",
                ".vstx",
                ".vsdm",
                ".vssm",
                ".vstm",
                ".doc",
                ".dot",
                ".pot",
                ".pps",
                ".ppt",
                ".one",
                ".onepkg",
                ".vsd",
                ".vss",
                ".vst"
            }.ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Read-only view of the current supported set, with the same case-insensitive matching.
        /// </summary>
        internal IImmutableSet<string> WopiSupportedFileTypes { get { return this.wopiSupportedFileTypes; } }

        private ServiceLocator serviceLocator;

        /// <summary>
        /// Stays null until Start has run GetWopiEditableFileTypes, which always assigns it, either
        /// from the download or from the built-in list.
        /// </summary>
        public IEnumerable<string> WopiEditableFileTypes { get; set; }

        /// <summary>
        /// Keeps the locator for all later calls and re-reads the supported extensions each time
        /// the company policy changes.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            this.serviceLocator.Events.CompanyPolicyUpdated.SubscribeOnProducerThreads(_ => { this.UpdateWopiSupportedFileTypes(); });
        }

        public void Start()
        {
            // Supported types are loaded before the editable types. The editable-types download is
            // a blocking web request, so Start returns only after it finishes or fails.
            this.UpdateWopiSupportedFileTypes();

            this.GetWopiEditableFileTypes();
        }

        /// <summary>
        /// Uses the policy's extension list when a policy is available and the list is non-empty.
        /// Otherwise it logs a warning and installs the fallback set, and it does this on every
        /// call that finds no usable list.
        /// </summary>
        private void UpdateWopiSupportedFileTypes()
        {
            string[] wopiSupportedFileExtensions = null;

            if (this.serviceLocator.Sync.Session.TryGetCompanyPolicy(out Policy companyPolicy))
            {
                wopiSupportedFileExtensions = companyPolicy.WopiSupportedFileTypes.ToArray();
            }

            if (wopiSupportedFileExtensions == null || wopiSupportedFileExtensions.Length == 0)
            {
                log.Warn(Resources.CouldNotGetWopiSupportedFileExtensions + this.FormatSupportedFileTypesForLog(FALLBACK_SUPPORTED_FILE_TYPES) + Resources.WopiSupportedFileTypesAfterPeriod);
                this.wopiSupportedFileTypes = FALLBACK_SUPPORTED_FILE_TYPES;
                return;
            }

            // Normalizes each entry, so "DOCX" and "docx" both become ".docx". The
            // case-insensitive set then merges duplicates.
            var newSupportedFileTypes =
                wopiSupportedFileExtensions.Select(this.NormalizeFileExtension)
                                           .ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);

            // Replaces and logs the set only when its contents really changed, so a repeated
            // policy update with the same list stays silent.
            if (!this.wopiSupportedFileTypes.SetEquals(newSupportedFileTypes))
            {
                log.Info(Resources.NewWopiSupportedFileTypes + this.FormatSupportedFileTypesForLog(newSupportedFileTypes) + Resources.WopiSupportedFileTypesAfterPeriod);
                this.wopiSupportedFileTypes = newSupportedFileTypes;
            }
        }

        /// <summary>
        /// An empty extension counts as unsupported. Null, or text without the leading dot, throws
        /// instead, so callers must pass the form GetExtension returns, such as ".xlsx". Matching
        /// ignores case, so ".XLSX" is also found.
        /// </summary>
        internal virtual bool IsSupportedFileExtension(string fileExtension)
        {
            if (fileExtension == null)
            {
                throw new ArgumentNullException(nameof(fileExtension));
            }

            if (fileExtension == string.Empty)
            {
                return false;
            }

            if (!fileExtension.StartsWith(Constants.DOT))
            {
                throw new ArgumentException(Resources.WopiFileTypeShouldStart, nameof(fileExtension));
            }

            return this.wopiSupportedFileTypes.Contains(fileExtension);
        }

        /// <summary>
        /// Adds a missing leading dot and lowercases the result: "Pptx" becomes ".pptx", and ".DOC"
        /// becomes ".doc".
        /// </summary>
        private string NormalizeFileExtension(string fileExtension)
        {
            return (fileExtension.StartsWith(Constants.DOT) ? fileExtension : Constants.DOT + fileExtension).ToLowerInvariant();
        }

        /// <summary>
        /// Determines if a file can be opened in Office Online.
        /// </summary>
        public CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(SyncPath syncPath)
        {
            if (syncPath == null)
            {
                throw new ArgumentNullException(nameof(syncPath));
            }

            // The checks run in a fixed order and the first one that fails decides the result.
            // Company policy comes first, then the extension, the sync point, the storage
            // endpoint, the cached file's state, and finally local unsaved edits.
            if (this.serviceLocator.Sync.Session.CompanyPolicy.WopiPolicy != WopiPolicy.Enabled)
            {
                return CanOpenFileInOfficeOnlineResult.WopiDisabledForCompany;
            }
            if (this.serviceLocator.Sync.Session.CompanyPolicy.DesktopOpenInOfficeOnlinePolicy == DesktopOpenInOfficeOnlinePolicy.Disabled)
            {
                return CanOpenFileInOfficeOnlineResult.WopiDsiabledForDesktop;
            }

            if (!this.IsSupportedFileExtension(syncPath.GetExtension()))
            {
                return CanOpenFileInOfficeOnlineResult.FileTypeNotSupported;
            }

            SyncPoint syncPoint = this.serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return CanOpenFileInOfficeOnlineResult.NotPartOfASyncPoint;
            }

            if (!this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoint(syncPoint.StorageEndpointId, out StorageEndpoint storageEndpoint))
            {
                return CanOpenFileInOfficeOnlineResult.StorageEndpointNotFound;
            }
            if (!storageEndpoint.SupportsWopi)
            {
                return CanOpenFileInOfficeOnlineResult.WopiDisabledForStorageEndPoint;
            }

            if (!this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out TrackedFile file))
            {
                return CanOpenFileInOfficeOnlineResult.FileNotFound;
            }
            if (file.IsLocalOnly)
            {
                return CanOpenFileInOfficeOnlineResult.FileNotInCloud;
            }
            if (!file.SyncState.IsAny(SyncState.Synchronized, SyncState.VisibleInSyncDrive))
            {
                return CanOpenFileInOfficeOnlineResult.FileNotSynced;
            }

            var fileInUse = this.serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(syncPath);
            // A file with no in-use entry gives null here, which is not Edited, so it passes this
            // check.
            if (fileInUse?.Status == FileInUseStatus.Edited)
            {
                return CanOpenFileInOfficeOnlineResult.FileHasUnsavedEdits;
            }

            return CanOpenFileInOfficeOnlineResult.True;
        }

        /// <summary>
        /// Gets the Dordalor WOPI endpoint URL for opening a file, for use in a browser element.
        /// </summary>
        /// <param name="syncPath">
        /// Path for the file.
        /// </param>
        /// <param name="action">
        /// What to do with the file.
        /// </param>
        /// <param name="fileLockCase">
        /// Constraints for the file lock following Office's APIs and URL parameters - this argument cannot be derived directly from <paramref name="syncPath"/> because the file is not locked until after it is opened. Therefore, the application must act as an intermediary.
        /// </param>
        public string GetOpenFileInOfficeOnlineUrl(SyncPath syncPath, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
        {
            // Expects a file that is present in the cache and has an extension. Substring(1) below
            // removes the dot, turning ".docx" into "docx", and would throw on an empty extension.
            // A path for which CanOpenFileInOfficeOnline returned True meets both conditions.
            TrackedFile file = this.serviceLocator.Cache.SyncDataCache.GetFile(syncPath);
            SyncPoint syncPoint = this.serviceLocator.Sync.SyncPointSet.GetById(file.SyncPointId);
            string storageEndpointCookie = this.GetStorageEndpointCookie(syncPoint);
            string fileExtension = syncPath.GetExtension().Substring(1); // skip dot "."
            string fileLockCaseStr = this.GetWopiFileLockCase(fileLockCase);

            string formatString = Constants.WOPI_OPEN_PATH_FORMAT_WITH_QUERY_STRING;

            string editSourceQS;
            // When the cloud copy has zero length, an extra edit-source value is added to the
            // query. Otherwise that argument is left empty.
            if (file.CloudLength == 0)
            {
                editSourceQS = Constants.EDITSOURCE_FORPREVIEW;
            }
            else
            {
                editSourceQS = string.Empty;
            }

            // The eleven arguments go into the format string in this order. The platform name,
            // with a suffix appended, marks the request source. The cookie is escaped so it can be
            // carried in the URL text.
            string fileUrl = string.Format(
                formatString,
                syncPoint.Id.Id,
                file.CloudVersionId,
                fileExtension,
                syncPoint.OwnerId.ToString(Constants.INVARIANT_LONG),
                syncPoint.Id.RegionalOrchestrationLayerId,
                syncPoint.StorageEndpointId.ToString(Constants.INVARIANT_LONG),
                editSourceQS,
                this.serviceLocator.Platform.PlatformName + Constants.WOPI_SOURCE_PLATFORM_APPEND_STRING,
                action,
                fileLockCaseStr,
                Uri.EscapeDataString(storageEndpointCookie));
            string escapedCookie = Uri.EscapeDataString(storageEndpointCookie);
            // Strips the escaped cookie from the logged copy of the URL. The empty-cookie case is
            // checked first because string.Replace throws when the text to replace is empty.
            string loggedUrl = escapedCookie.Length == 0 ? fileUrl : fileUrl.Replace(escapedCookie, string.Empty);
            log.Info(string.Format(Constants.OPEN_IN_WOPI_LOGGING_MESSAGE, loggedUrl, syncPath));
            return fileUrl;
        }

        /// <summary>
        /// Returns an empty string when the sync point needs no storage authentication, or when
        /// fetching the cookie throws. In both cases the URL is still built, just with an empty
        /// cookie.
        /// </summary>
        private string GetStorageEndpointCookie(SyncPoint syncPoint)
        {
            string cookieData = string.Empty;
            if (syncPoint.RequiresStorageAuthentication)
            {
                try
                {
                    cookieData = this.serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointCookie(syncPoint.StorageEndpointId);
                }
                catch (Exception cookiex)
                {
                    // failing to get the cookie is not fatal, so log it and move on.
                    log.Warn(Resources.WarnAppxGettingStorge, cookiex);
                }
            }

            return cookieData;
        }

        private string FormatSupportedFileTypesForLog(IEnumerable<string> supportedFileTypes)
        {
            // Sorts the extensions so the same set always produces the same log text.
            return supportedFileTypes.OrderBy(ft => ft).Join(", ");
        }

        private string GetWopiFileLockCase(WopiFileLockCase fileLockCase)
        {
            // Any enum value missing from the table, such as an integer cast to WopiFileLockCase,
            // throws ArgumentException here.
            if (!wopiFileLockCaseUrlParameterValues.TryGetValue(fileLockCase, out string urlParameter))
            {
                throw new ArgumentException(string.Format(Resources.UnsupportedWopiFileLockCase, fileLockCase));
            }

            return urlParameter;
        }

        private void GetWopiEditableFileTypes()
        {
            try
            {
                string responseString;
                using (var webClient = new WebClient())
                {
                    responseString = webClient.DownloadString(wopiAppActionsXml);
                }

                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(responseString);

                // Scans every action element in the discovery XML. Only those whose name attribute
                // is "edit" and that carry an ext attribute contribute an entry, so ext="xlsx"
                // becomes ".xlsx". Duplicates and letter case are kept as downloaded.
                var actionNodes = xmlDoc.GetElementsByTagName(@"action");

                var editableFileTypes = new List<string>();
                for (int i = 0; i < actionNodes.Count; i++)
                {
                    if (actionNodes[i].Attributes.GetNamedItem(@"name").Value == @"edit")
                    {
                        if (actionNodes[i].Attributes.GetNamedItem(@"ext") != null)
                        {
                            editableFileTypes.Add(Constants.DOT + actionNodes[i].Attributes.GetNamedItem(@"ext").Value);
                        }
                    }
                }

                // An empty result is replaced by the built-in list, the same as a failed download.
                this.WopiEditableFileTypes =
                    editableFileTypes.Any()
                        ? editableFileTypes
                        : WopiElsSupportedFileTypes;

                return;
            }
            catch
            {
                // Any exception in the try block, including a failed download, malformed XML or an
                // action with no name attribute, ends up here. The built-in list is then used.
                log.Warn("Error downloading desktop editable supported file types. Using default values.");
            }
            this.WopiEditableFileTypes = WopiElsSupportedFileTypes;
        }

        /// <summary>
        /// The built-in editable extensions, used when the downloaded discovery data gives none.
        /// </summary>
        private static readonly IEnumerable<string> WopiElsSupportedFileTypes = new List<string> { ".docx", ".xlsx", ".pptx",".pub", ".docm", ".xlsm", ".pptm", ".potx", ".potm", ".ppam", ".sldx", ".sldm", ".onetoc2" };
    }
}
