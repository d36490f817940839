/*
 * Reads a WebDrive disk cache made of a SQLite index database (ctinfo.db), one SQLite .dir
 * database per folder, and data files named by item id. The constructor resolves the root under
 * the drive cache path's MDSCT folder. It uses the current volume label, or the deprecated label
 * when that folder is missing. FindAllItems loads every cache_items row and sets each file's
 * PathInCache. It takes each file's length from its parent folder's .dir database, or from the
 * data file on disk. DeleteItem removes one row. Connections are opened lazily and reused until
 * Dispose closes them all.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace Dordalor.Client.Upgrade
{
    internal class WebDriveCacheManager : IWebDriveCacheManager, IDisposable
    {
        internal const string DEPRECATED_VOLUME_LABEL = "SyncDrive";

        private readonly string cacheDbFilePath;

        private readonly string dirDbFilePathFormat;

        private readonly string filePathFormat;

        /// <summary>
        /// Keyed by folder id. Each .dir database gets one connection, added on its first lookup
        /// and kept until Dispose.
        /// </summary>
        private readonly Dictionary<long, SQLiteConnection> dirDbConnections = new Dictionary<long, SQLiteConnection>();

        private SQLiteConnection cacheDbConnection;

        private bool disposed;

        private static readonly ILog log = LogManager.GetLogger(typeof(WebDriveCacheManager));

        public bool DatabaseExists
        {
            get { return File.Exists(this.cacheDbFilePath); }
        }

        public string RootFolderPath { get; }

        public WebDriveCacheManager(ServiceLocator serviceLocator)
        {
            var diskPath = Path.Combine(serviceLocator.Paths.DriveCachePath, "MDSCT");
            this.RootFolderPath = Path.Combine(diskPath, serviceLocator.Drive.DriveHandler.VolumeLabel);
            // The fallback folder's existence is not checked. If neither folder exists,
            // DatabaseExists is false and the first database access throws.
            if(!serviceLocator.IO.FileSystemAdapter.GetDirectory(new Client.Cache.SyncPath(this.RootFolderPath)).Exists)
            {
                this.RootFolderPath = Path.Combine(diskPath, WebDriveCacheManager.DEPRECATED_VOLUME_LABEL);
            }

            this.cacheDbFilePath = Path.Combine(this.RootFolderPath, "ctinfo.db");
            // Example: folder id 42 maps to root\info\42.dir, and file id 7 maps to
            // root\files\7.data.
            this.dirDbFilePathFormat = Path.Combine(this.RootFolderPath, @"info\{0}.dir");
            this.filePathFormat = Path.Combine(this.RootFolderPath, @"files\{0}.data");
        }

        public ICollection<WebDriveItem> FindAllItems()
        {
            var itemMap = new Dictionary<string, WebDriveItem>();

            var cacheDbConnection = this.GetOrCreateCacheDbConnection();
            using(var cmd = new SQLiteCommand(@"SELECT * FROM cache_items", cacheDbConnection))
            {
                using(var reader = cmd.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        var item = this.ReadRecord(reader);
                        // Items are keyed by full name, so a later row with the same name replaces
                        // an earlier one.
                        itemMap[item.FileName] = item;
                    }
                }
            }

            var result = new List<WebDriveItem>();
            foreach(var item in itemMap.Values)
            {
                // Directories skip the size lookup and the file check and are always included in
                // the result.
                if(!item.Attributes.HasFlag(FileAttributes.Directory))
                {
                    WebDriveItem parentDir;
                    // The parent is found by matching the directory part of the name against
                    // another item's full name; "docs\a.txt" uses the item named "docs". Without a
                    // match, the length stays unset and comes from the disk file below.
                    if(itemMap.TryGetValue(Path.GetDirectoryName(item.FileName), out parentDir))
                    {
                        item.Length = this.GetFileSize(Path.GetFileName(item.FileName), parentDir.Id);
                    }

                    item.PathInCache = string.Format(this.filePathFormat, item.Id);

                    var fileInfo = new FileInfo(item.PathInCache);
                    // A file whose data file is missing is logged and left out of the result.
                    if(!fileInfo.Exists)
                    {
                        WebDriveCacheManager.log.Error($@"File doesn't exist in cache folder - ""{item.PathInCache}"", name - ""{item.FileName}"", skipping it.");
                        continue;
                    }

                    // The on-disk size is used only when the parent's .dir database gave no size.
                    if(!item.Length.HasValue)
                    {
                        item.Length = fileInfo.Length;
                    }
                }

                result.Add(item);
            }

            return result;
        }

        public void DeleteItem(long id)
        {
            var cacheDbConnection = this.GetOrCreateCacheDbConnection();
            using(var cmd = new SQLiteCommand(@"DELETE FROM cache_items WHERE id=$id", cacheDbConnection))
            {
                cmd.Parameters.AddWithValue("id", id);
                cmd.ExecuteNonQuery();
            }
        }

        private SQLiteConnection GetOrCreateCacheDbConnection()
        {
            if(this.cacheDbConnection == null)
            {
                if(!this.DatabaseExists)
                {
                    // Callers can check DatabaseExists beforehand to avoid this exception on first
                    // use.
                    throw new FileNotFoundException(@"Cache database file doesn't exist at path - """ + this.cacheDbFilePath + @"""");
                }

                this.cacheDbConnection = new SQLiteConnection($@"URI=file:{this.cacheDbFilePath}");
                this.cacheDbConnection.Open();
            }

            return this.cacheDbConnection;
        }

        private SQLiteConnection GetOrCreateDirDbConnection(long folderId)
        {
            SQLiteConnection dirDbConnection;
            if(!this.dirDbConnections.TryGetValue(folderId, out dirDbConnection))
            {
                var filePath = string.Format(this.dirDbFilePathFormat, folderId);
                dirDbConnection = new SQLiteConnection($@"URI=file:{filePath}");
                dirDbConnection.Open();
                // The connection stays cached even if later queries on it fail.
                this.dirDbConnections[folderId] = dirDbConnection;
            }

            return dirDbConnection;
        }

        private long? GetFileSize(string fileName, long parentFolderId)
        {
            try
            {
                var dirDbConnection = this.GetOrCreateDirDbConnection(parentFolderId);
                using(var cmd = new SQLiteCommand(@"SELECT * FROM dir_items WHERE basename=$fileName", dirDbConnection))
                {
                    cmd.Parameters.AddWithValue("fileName", fileName);
                    using(var reader = cmd.ExecuteReader())
                    {
                        // Only the first row matching the basename is used.
                        if(reader.Read())
                        {
                            return ((long)reader["filesize"]);
                        }

                        WebDriveCacheManager.log.Warn($@"Failed to get file size for - ""{fileName}"" in dir db - ""{string.Format(this.dirDbFilePathFormat, parentFolderId)}""");
                        return null;
                    }
                }
            }
            catch(SQLiteException ex)
            {
                WebDriveCacheManager.log.Warn($@"Failed to get parsable dir db - ""{string.Format(this.dirDbFilePathFormat, parentFolderId)}"". Error - ""{ex.Message}""");
                return null;
            }
        }

        private WebDriveItem ReadRecord(SQLiteDataReader reader)
        {
            // Timestamps are Windows file times converted to UTC. Attributes are read as a 64-bit
            // integer and narrowed to int before the cast to FileAttributes.
            return new WebDriveItem
            {
                Id = (long)reader["id"],
                FileName = (string)reader["name"],
                CreationTimeUtc = DateTime.FromFileTimeUtc((long)reader["creation_date"]),
                LastWriteTimeUtc = DateTime.FromFileTimeUtc((long)reader["last_modified"]),
                LastAccessTimeUtc = DateTime.FromFileTimeUtc((long)reader["last_access"]),
                Attributes = (FileAttributes)(int)(long)reader["attributes"]
            };
        }

        public void Dispose()
        {
            // The disposed flag makes repeat calls do nothing.
            if(!this.disposed)
            {
                this.cacheDbConnection?.Dispose();
                foreach(var dirDbConnection in this.dirDbConnections.Values)
                {
                    dirDbConnection.Dispose();
                }

                this.disposed = true;
            }
        }
    }
}
