/*
 * Moves a desktop client's settings from the old XML files into the newer SQLite store and XML
 * formats, and can then delete the old files. Upgrade is the only entry point. If the old
 * syncpoints.xml exists, it reads the sync points from it, rewrites them in the new sync-point
 * file, and turns each mapped sync point's settings file into directory and file rows through one
 * data-store modifier that is committed once at the end. Exclusions from settings.xml are
 * converted after that, because folder exclusions are resolved against the sync points collected
 * in createdSyncPoints. Three instance collections carry this state between the steps.
 */
#region #using Directives
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Exclude.Serialized;
using Dordalor.Client.Hash;
using Dordalor.Client.IO;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.Windows.Upgrade.XmlContracts;
using log4net;
using Microsoft.Win32;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

#endregion

namespace Dordalor.Client.Windows.Upgrade
{
    public class XmlToSqliteMigration: IExclusionUpgrader
    {
        /// <summary>
        /// Folder name joined to the user's Personal folder when no root sync-point folder is
        /// stored in the registry yet.
        /// </summary>
        public const string DEFAULT_SYNC_POINT_FOLDER_NAME = "Dordalor Folders";
        private static readonly ILog log = LogManager.GetLogger(typeof(XmlToSqliteMigration));
        private readonly Action<string> logAction;
        private readonly ServiceLocator serviceLocator;
        private readonly string userSettingsDirectoryPath;
        private readonly string userExclusionsPath;
        private readonly string newSyncPointsXmlPath;
        private readonly string oldSyncPointsXmlPath;
        private readonly string userSettingsXmlPath;

        /// <summary>
        /// Caches the row id of every directory created during the run, keyed by path, so each path
        /// is inserted once and children can find their parent's id. The cache is shared across all
        /// sync points.
        /// </summary>
        private Dictionary<SyncPath, long> createdDirectoriesCache = new Dictionary<SyncPath, long>();
        /// <summary>
        /// Caches the row id of every file created, keyed by path, so a file listed more than once
        /// across the settings entries is inserted only once.
        /// </summary>
        private Dictionary<SyncPath, long> createdFilesCache = new Dictionary<SyncPath, long>();
        /// <summary>
        /// Filled while the sync points are read. Exclusion conversion and old-file deletion both
        /// read it later, so it stays empty if the old syncpoints.xml is absent.
        /// </summary>
        private List<SyncPoint> createdSyncPoints = new List<SyncPoint>();

        // Serializer readers
        private SynchronizedDirectorySerializer synchronizedDirectorySerializer = new SynchronizedDirectorySerializer();
        private XmlContracts.ConfigurationSerializer configurationSerializer = new XmlContracts.ConfigurationSerializer();
        private ArrayOfSyncPointSerializer syncPointsSerializer = new ArrayOfSyncPointSerializer();

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlToSqliteMigration"/> class.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        /// <param name="logAction">The log action.</param>
        public XmlToSqliteMigration(ServiceLocator serviceLocator, Action<string> logAction)
        {
            this.serviceLocator = serviceLocator;
            this.logAction = logAction;
            // The old XML files are expected in the same folder as the database file.
            this.userSettingsDirectoryPath = Path.GetDirectoryName(serviceLocator.Paths.DbPath);          
            this.userExclusionsPath = serviceLocator.Paths.UserExclusionsPath;

            // The new sync-point file path comes from the configured paths and may equal the old
            // syncpoints.xml path. DeleteOldFiles checks this before deleting.
            this.newSyncPointsXmlPath = serviceLocator.Paths.SyncPointsPath;
            this.oldSyncPointsXmlPath = Path.Combine(userSettingsDirectoryPath, "syncpoints.xml");
            this.userSettingsXmlPath = Path.Combine(userSettingsDirectoryPath, "settings.xml");
        }

        #region Public interface

        /// <summary>
        /// Must run in this order: sync points first, then exclusions, then optional deletion. The
        /// exclusion step resolves folder exclusions against createdSyncPoints, and deletion uses
        /// the same list to find the per-sync-point files.
        /// </summary>
        public void Upgrade(bool deleteXmlFiles)
        {
            // If there is a syncpoints XML file move syncpoints from the XML file to the database as a first step
            if (File.Exists(this.oldSyncPointsXmlPath))
            {
                // Make sure the default sync-point path is persisted to the registry
                this.UpgradeDefaultSyncPointLocation();

                // One modifier is used for the whole sync-point and file migration, so the rows
                // are written only if Commit below is reached.
                using (var modifier = serviceLocator.IO.DataStore.GetModifier())
                {
                    // Records that an upgrade is still needed; this goes through the same modifier
                    // as the migrated rows.
                    modifier.InsertUpgradeNeeded(Client.Upgrade.UpgradeNeeded.Needed);

                    ReadSyncPoints(x =>
                    {
                        createdSyncPoints.Add(x);
                    });

                    // FileMode.Create truncates any existing file, so the new sync-point file
                    // holds exactly the sync points read from the old file, both mapped and
                    // unmapped.
                    Sync.Serialized.ArrayOfSyncPointSerializer serializer = new Sync.Serialized.ArrayOfSyncPointSerializer();
                    using (FileStream w = File.Open(this.newSyncPointsXmlPath, FileMode.Create))
                    {
                        serializer.Serialize(w, createdSyncPoints.Select(s => s.ToSerialized()).ToArray());
                        w.Flush();
                    }

                    foreach (SyncPoint syncPoint in createdSyncPoints)
                    {
                        // Unmapped sync points are kept in the new sync-point file but have no
                        // directories or files migrated.
                        if (!syncPoint.Mapped)
                        {
                            continue;
                        }

                        // Each sync point's settings file sits in the settings folder and is named
                        // by its regional sync-point id, with no extension.
                        string syncPointSettingsFile = Path.Combine(userSettingsDirectoryPath, syncPoint.Id.RegionalSyncpointId.ToString());
                        try
                        {
                            ReadSyncPointXmlSettingsFile(syncPointSettingsFile, x => this.ConvertDirectoriesAndFiles(x, syncPoint, modifier));
                        }
                        catch (Exception ex)
                        {
                            // A missing or unreadable settings file for one sync point is logged
                            // and skipped, so the other sync points still migrate and the modifier
                            // is still committed.
                            this.logAction(string.Format("Failed to process files for {0}({1}): {2}", syncPoint.Name, syncPoint.Id, ex.Message));
                        }
                    }

                    modifier.Commit();
                }
            }

            // Move exclusions next
            if (File.Exists(this.userSettingsXmlPath))
            {
                // Runs even when no sync points were migrated. In that case createdSyncPoints is
                // empty and folder exclusions are dropped.
                ConvertExclusions(this.userSettingsXmlPath, this.userExclusionsPath);
            }

            if (deleteXmlFiles)
            {
                DeleteOldFiles();
            }
        }

        /// <summary>
        /// Writes a default root folder only when the registry value is absent, so an existing user
        /// choice is kept. The default is the Personal folder joined with "Dordalor Folders".
        /// </summary>
        void UpgradeDefaultSyncPointLocation()
        {
            // Registry.GetValue returns null when the key or the value is missing, because null is
            // passed as the default. Both cases lead to writing the default.
            object rootSyncpoint = Registry_GetValue("HKEY_CURRENT_USER\\Software\\Dordalor\\1.0", "RootSyncPointFolder", null);
            if (null == rootSyncpoint)
            {
                rootSyncpoint = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DEFAULT_SYNC_POINT_FOLDER_NAME);
                Registry_SetValue("HKEY_CURRENT_USER\\Software\\Dordalor\\1.0", "RootSyncPointFolder", rootSyncpoint, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Virtual so that a subclass can replace the registry access, for example in tests.
        /// </summary>
        public virtual object Registry_GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }

        public virtual void Registry_SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            Registry.SetValue(keyName, valueName, value, valueKind);
        }

        /// <summary>
        /// Exclusion ids are assigned in read order starting at 0, from the list count before each
        /// add. The output file is only opened after reading succeeds, so a failed read leaves any
        /// existing exclusions file unchanged. All errors are logged and swallowed.
        /// </summary>
        public void ConvertExclusions(string settingsXmlPath, string exclusionsPath)
        {
            try
            {
                List<Exclude.Serialized.Exclusion> serializedExclusions = new List<Exclude.Serialized.Exclusion>();
                ReadExclusions(settingsXmlPath, (exclusionType, exclusionPattern) =>
                {
                    serializedExclusions.Add(new Exclude.Serialized.Exclusion
                    {
                        Id = serializedExclusions.Count,
                        Pattern = exclusionPattern,
                        ExclusionType = exclusionType,
                    });
                });

                ArrayOfExclusionSerializer serializer = new ArrayOfExclusionSerializer();
                using (FileStream w = File.Open(exclusionsPath, FileMode.Create))
                {
                    serializer.Serialize(w, serializedExclusions.ToArray());
                    w.Flush();
                }
            }
            catch (Exception ex)
            {
                logAction(string.Format("Failed to process exclusions: {0}", ex.Message));
            }
        }
        #endregion

        #region Old file stuff
        /// <summary>
        /// Every delete failure is silently ignored, so deletion is best effort and never stops the
        /// upgrade.
        /// </summary>
        private void DeleteOldFiles()
        {
            // Delete previous sync point settings files
            if (this.newSyncPointsXmlPath != oldSyncPointsXmlPath)
            {
                if (File.Exists(this.oldSyncPointsXmlPath))
                {
                    try { File.Delete(this.oldSyncPointsXmlPath); } catch { }
                }
            }

            if (File.Exists(this.userSettingsXmlPath))
            {
                try { File.Delete(this.userSettingsXmlPath); } catch { }
            }

            foreach (SyncPoint syncPoint in this.createdSyncPoints)
            {
                // The per-sync-point file name here is built from the sync point's Id as a whole.
                string syncPointSettingsFile = Path.Combine(userSettingsDirectoryPath, syncPoint.Id.ToString());
                if (File.Exists(syncPointSettingsFile))
                {
                    try { File.Delete(syncPointSettingsFile); }
                    catch { }
                }
            }
        } 
        #endregion

        #region SyncPoints

        /// <summary>
        /// Returns without calling the action when the file is missing, which leaves no sync points
        /// to migrate.
        /// </summary>
        internal void ReadSyncPoints(Action<SyncPoint> syncPointProcessAction)
        {
            if (!File.Exists(this.oldSyncPointsXmlPath))
            {
                log.Warn("Upgrading from a very old client that does not have Syncpoints.xml. This will force a merge");
                return;
            }

            using (FileStream fsSyncPointsXml = new FileStream(this.oldSyncPointsXmlPath, FileMode.Open, FileAccess.Read))
            {
                using (XmlTextReader spReader = new XmlTextReader(fsSyncPointsXml))
                {
                    // A null resolver stops the reader from fetching external DTDs or entities
                    // referenced by the file.
                    spReader.XmlResolver = null;
                    Rest.SyncPoint[] spArray = syncPointsSerializer.Deserialize(spReader) as Rest.SyncPoint[];

                    this.logAction("Processing syncpoints:");

                    // Fix syncpoints...
                    foreach (var sp in spArray)
                    {
                        // Only mapped entries have their paths corrected; unmapped ones pass
                        // through unchanged to the second loop.
                        if (!sp.Mapped)
                        {
                            continue;
                        }

                        if (SyncPointType.MappedDrive == sp.Type)
                        {
                            // A bare drive such as "D:" becomes "D:\". Without the separator, "D:"
                            // would mean the current directory on that drive, and later
                            // Path.Combine calls would produce drive-relative paths like
                            // "D:folder".
                            if (2 == sp.Path.Length)
                            {
                                if (':' == sp.Path[1])
                                {
                                    sp.Path = sp.Path + Path.DirectorySeparatorChar;
                                }
                            }
                        }
                        else
                        {
                            // Any type other than a mapped drive takes its path from the platform
                            // for that type, replacing the stored path.
                            sp.Path = serviceLocator.Platform.GetPath(sp.Type);
                        }
                    }

                    foreach (var sp in spArray)
                    {
                        // Every entry, mapped or not, is wrapped and flagged for recovery before
                        // it reaches the caller.
                        SyncPoint syncPoint = new SyncPoint(sp);
                        this.logAction(string.Format("\t{0}, {1}", syncPoint.Name, syncPoint.Id));
                        syncPointProcessAction(syncPoint.EnableRecoveryNeeded());
                    }
                }
            }
        }

        #endregion

        #region Settings.xml

        internal void ReadExclusions(string settingsXmlPath, Action<ExclusionType, string> exclusionProcessAction)
        {
            if (!File.Exists(settingsXmlPath))
            {
                throw new FileNotFoundException("Settings.xml file is not found", settingsXmlPath);
            }

            logAction("Processing exclusions:");

            // The patterns are tried in list order and the first match wins, so order matters. The
            // folder pattern would also match partial-file entries, so the partial-file pattern
            // must come before it.
            List<KeyValuePair<System.Text.RegularExpressions.Regex, ExclusionType>> patterns = new List<KeyValuePair<System.Text.RegularExpressions.Regex, ExclusionType>>();
            // Matches an entry that begins with a literal "^" and ends with a literal "$", treated
            // as a whole file name. For example, "^Thumbs\.db$" gives WholeFile with pattern
            // "Thumbs.db" after Regex.Unescape.
            patterns.Add(new KeyValuePair<System.Text.RegularExpressions.Regex, ExclusionType>(new System.Text.RegularExpressions.Regex("^\\^(?<pattern>.+)\\$$", System.Text.RegularExpressions.RegexOptions.Compiled), ExclusionType.WholeFile));
            // Matches entries of the literal form `.*\\[^\\]+\.` followed by text and a trailing
            // "$", treated as an extension. For example, `.*\\[^\\]+\.tmp$` gives PartialFile
            // "tmp".
            patterns.Add(new KeyValuePair<System.Text.RegularExpressions.Regex, ExclusionType>(new System.Text.RegularExpressions.Regex("^\\.\\*\\\\{2}\\[\\^\\\\{2}\\]\\+\\\\\\.(?<pattern>.+)\\$$", System.Text.RegularExpressions.RegexOptions.Compiled), ExclusionType.PartialFile));
            // Matches entries of the literal form `.*\\` followed by text and a trailing "$",
            // treated as a folder name. For example, `.*\\bin$` gives Folder "bin".
            patterns.Add(new KeyValuePair<System.Text.RegularExpressions.Regex, ExclusionType>(new System.Text.RegularExpressions.Regex("^\\.\\*\\\\{2}(?<pattern>.+)\\$$", System.Text.RegularExpressions.RegexOptions.Compiled), ExclusionType.Folder));

            using (FileStream fsSettingsXml = new FileStream(settingsXmlPath, FileMode.Open, FileAccess.Read))
            {
                using (XmlTextReader reader = new XmlTextReader(fsSettingsXml))
                {
                    reader.XmlResolver = null;
                    XmlContracts.Configuration configuration = configurationSerializer.Deserialize(reader) as XmlContracts.Configuration;
                    foreach (var exclusion in configuration.ExcludedFiles)
                    {
                        ExclusionType exclusionType = ExclusionType.Undefined;
                        string exclusionPattern = string.Empty;

                        foreach (var pattern in patterns)
                        {
                            System.Text.RegularExpressions.Match match = pattern.Key.Match(exclusion);
                            if (match.Success)
                            {
                                exclusionType = pattern.Value;
                                // Removes the regex escaping from the captured part, so the stored
                                // pattern is plain text.
                                exclusionPattern = System.Text.RegularExpressions.Regex.Unescape(match.Groups["pattern"].Value);
                                break;
                            }
                        }

                        // An entry that matches no pattern, or yields an empty pattern, is passed
                        // through unchanged as Undefined instead of being dropped.
                        if (string.IsNullOrEmpty(exclusionPattern))
                        {
                            exclusionType = ExclusionType.Undefined;
                            exclusionPattern = exclusion;
                        }

                        this.logAction(string.Format("\t{0}, {1}", exclusionType, exclusionPattern));
                        exclusionProcessAction(exclusionType, exclusionPattern);
                    }

                    foreach (ExcludedFolder folderExclusion in configuration.ExcludedFolders)
                    {
                        // A folder exclusion is kept only if its virtual folder id matches the
                        // regional id of a sync point already read. Unmatched entries and entries
                        // with an empty relative path are skipped.
                        SyncPoint syncPoint = this.createdSyncPoints.FirstOrDefault(sp => sp.Id.RegionalSyncpointId == folderExclusion.VirtualFolderId);
                        if (syncPoint != null && !string.IsNullOrEmpty(folderExclusion.RelativePath))
                        {
                            // Separators are trimmed from the relative path so that it is joined
                            // under the sync point's path rather than treated as rooted.
                            string exclusionPattern = PathUtil.CombineDirectories(syncPoint.Path, folderExclusion.RelativePath.Trim(Path.DirectorySeparatorChar));
                            ExclusionType exclusionType = ExclusionType.FolderPath;
                            this.logAction(string.Format("\t{0}, {1}", exclusionType, exclusionPattern));
                            exclusionProcessAction(exclusionType, exclusionPattern);    
                        }
                    }
                }
            }
        }

        #endregion

        #region SyncPoint Settings

        internal void ReadSyncPointXmlSettingsFile(string syncPointXmlFile, Action<SynchronizedDirectory> processAction)
        {
            if (!File.Exists(syncPointXmlFile))
            {
                // Upgrade catches this exception and logs it for the sync point.
                throw new FileNotFoundException(string.Format("{0} file is not found", Path.GetFileName(syncPointXmlFile)), syncPointXmlFile);
            }

            this.logAction(string.Format("Processing syncpoint settings file: {0}", syncPointXmlFile));
            using (FileStream fs = new FileStream(syncPointXmlFile, FileMode.Open, FileAccess.Read))
            {
                using (XmlTextReader reader = new XmlTextReader(fs))
                {
                    reader.XmlResolver = null;
                    reader.MoveToContent();
                    // Positions the reader on the first SynchronizedDirectory element. Each
                    // Deserialize call below consumes one element and moves the reader on, until
                    // the closing tag of the parent element ends the loop.
                    reader.ReadToDescendant("SynchronizedDirectory");

                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        var result = this.synchronizedDirectorySerializer.Deserialize(reader) as SynchronizedDirectory;
                        if (result != null)
                        {
                            processAction(result);
                        }
                    }
                }
            }
        }

        internal void ConvertDirectoriesAndFiles(SynchronizedDirectory directory, SyncPoint syncPoint, IDataStoreModifier modifier)
        {
            // Separators at either end of the virtual path are trimmed before joining. For
            // example, sync point "C:\Data" and virtual path "\Docs\" give "C:\Data\Docs".
            SyncPath currentSyncPath = new SyncPath(Path.Combine(syncPoint.Path, directory.VirtualPath.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));
            this.logAction(string.Format("\t{0}", currentSyncPath));

            // The directory itself is created before its subdirectories and files, so they can be
            // linked to it through the directory cache.
            EnsureFolderExistsInDatabase(syncPoint, currentSyncPath, modifier);

            var currentSyncPathString = currentSyncPath.OriginalPath;
            // Same bare-drive correction as for sync points. Path.Combine("D:", "x") would give
            // "D:x", so "D:" becomes "D:\" before child names are joined.
            if (currentSyncPathString.Length == 2)
            {
                if (currentSyncPathString[1] == ':')
                {
                    currentSyncPathString = currentSyncPathString + Path.DirectorySeparatorChar;
                }
            }

            // Subdirectories are only registered as rows here. Their own files come from their own
            // SynchronizedDirectory entries.
            foreach (string subdirectory in directory.Directories)
            {
                SyncPath subSyncPath = new SyncPath(Path.Combine(currentSyncPathString, subdirectory));
                EnsureFolderExistsInDatabase(syncPoint, subSyncPath, modifier);
            }

            foreach (SynchronizedFile file in directory.Files)
            {
                SyncPath filePath = new SyncPath(Path.Combine(currentSyncPathString, file.Filename));
                this.logAction(string.Format("\t{0}", filePath));

                long fileId = 0;
                if (!this.createdFilesCache.TryGetValue(filePath, out fileId))
                {
                    // Makes sure the parent folder row exists first, which also gives the parentId
                    // for the new file row.
                    long parentId = EnsureFolderExistsInDatabase(syncPoint, filePath.ParentSyncPath, modifier);
                    // All cloud-side fields are left null because nothing has been uploaded under
                    // the new store. The creation time takes the last-write time because the old
                    // data holds only one timestamp.
                    fileId = modifier.CreateFile(new SyncFile
                    {
                        parentId = parentId,
                        cloudFileId = null,
                        versionId = null,
                        cloudVersionId = null,
                        name = filePath.OriginalName,
                        hash = HashUtil.GetString(file.Hash),
                        cloudHash = null,
                        downloadingHash = null,
                        length = file.LengthWhenHashed,
                        cloudLength = null,
                        creationTimeUtc = file.LastWriteTimeUtc,
                        lastWriteTimeUtc = file.LastWriteTimeUtc,
                        cloudLastWriteTimeUtc = null,
                        active = ActiveState.Active,
                        eTag = null,
                        syncState = FromScanStatus(file),
                        cantChangeReason = null,
                    });

                    createdFilesCache[filePath] = fileId;
                }
            }
        }

        /// <summary>
        /// Returns the cached id if the path was already created. Otherwise it inserts a directory
        /// row. The row is linked to a parent and given a name only when the parent path is already
        /// cached; the first folder created, such as the sync-point root, gets a null parent and a
        /// null name.
        /// </summary>
        private long EnsureFolderExistsInDatabase(SyncPoint syncPoint, SyncPath folderSyncPath, IDataStoreModifier modifier)
        {
            long folderId = 0;
            if (!createdDirectoriesCache.TryGetValue(folderSyncPath, out folderId))
            {
                SyncDir subDirectory = new SyncDir
                {
                    cloudFolderId = null,
                    parentId = null,
                    name = null,
                    active = ActiveState.Active,
                    syncPointId = syncPoint.Id.RegionalSyncpointId,
                    regionalOrchestrationId = syncPoint.Id.RegionalOrchestrationId,
                    syncDirState = SyncDirState.None,
                    cantChangeDirReason = null,
                    metaDataRecoveryReason = MetaDataRecoveryReason.None,
                };

                long cachedParentFolderId = 0;
                if (createdDirectoriesCache.TryGetValue(folderSyncPath.ParentSyncPath, out cachedParentFolderId))
                {
                    subDirectory.parentId = cachedParentFolderId;
                    subDirectory.name = folderSyncPath.OriginalName;
                }

                folderId = modifier.CreateDirectory(subDirectory);
                createdDirectoriesCache[folderSyncPath] = folderId;
            }
            return folderId;
        }

        private SyncState FromScanStatus(SynchronizedFile synchronizedFile)
        {
            // Both the Scanned and Uploaded flags must be set to count as synchronized. This check
            // comes first, so such a file is Synchronized even when it has no hash.
            if ((synchronizedFile.ScanStatus & (ScanStatus.Scanned | ScanStatus.Uploaded)) == (ScanStatus.Scanned | ScanStatus.Uploaded))
            {
                return SyncState.Synchronized;
            }
            // A file without a hash is treated as known only on the local file system.
            if (null == synchronizedFile.Hash)
            {
                return SyncState.FsSynced;
            }
            if (0 == synchronizedFile.Hash.Length)
            {
                return SyncState.FsSynced;   
            }
            // A hashed file that is out of date becomes Pending. Any other hashed file becomes
            // New.
            if ((synchronizedFile.ScanStatus & ScanStatus.OutOfDate) == ScanStatus.OutOfDate)
            {
                return SyncState.Pending;
            }
            return SyncState.New;
        } 
        #endregion
    }
}
