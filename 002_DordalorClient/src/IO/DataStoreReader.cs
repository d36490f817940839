/*
 * Reads the SyncDir, SyncFile and UpgradesNeeded tables row by row into cache objects and
 * UpgradeNeeded values. All three queries share one connection, which is opened through the
 * service locator's DataStoreConnector on first use and then kept in a field. Dispose passes that
 * connection to PerformCleanup and, unless closeConnection is false, disposes it. Each query
 * method is an iterator, so no SQL runs until the caller starts enumerating. The command and data
 * reader stay open until enumeration ends or the enumerator is disposed, so sequences should be
 * consumed before this reader is disposed.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Properties;
using Dordalor.Client.Upgrade;

namespace Dordalor.Client.IO
{
    public class DataStoreReader : IDataStoreReader
    {
        /// <summary>
        /// Protected so subclasses can reach the same IO services; Dispose also uses it to find the
        /// connector for cleanup.
        /// </summary>
        protected readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Set lazily by OpenOrUseConnection and shared by every query; it stays null if no
        /// sequence was ever enumerated, and then Dispose does nothing.
        /// </summary>
        private System.Data.IDbConnection connection = null;

        /// <summary>
        /// When false, Dispose still runs PerformCleanup but leaves the connection undisposed.
        /// </summary>
        public bool closeConnection = true;

        public DataStoreReader(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Opens a connection only on the first call and returns the same instance afterwards, so
        /// all queries made through one reader share it.
        /// </summary>
        protected System.Data.IDbConnection OpenOrUseConnection()
        {
            if (null == connection)
            {
                connection = serviceLocator.IO.DataStoreConnector.OpenConnection(
                    );
            }
            return connection;
        }

        public IEnumerable<Cache.SyncDir> GetAllSyncDirs()
        {
            // Because the method uses yield return, this line first runs at the initial MoveNext,
            // not when GetAllSyncDirs is called.
            using (var command = OpenOrUseConnection().CreateCommand())
            {
                command.CommandText = @"SELECT
                        Id,
                        ParentId,
                        CloudFolderId,
                        Name,
                        SyncPointId,
                        Active,
                        SyncStatus,
                        CantChangeReason,
                        MetaDataRecoveryReason,
                        RegionalOrchestrationLayerId
                    FROM
                        SyncDir";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Values are read by position, so these ordinals must follow the SELECT
                        // list order; for example, Active is column 5, read as a byte and cast to
                        // ActiveState. Enum casts do not check the value, so a stored number with
                        // no matching member still becomes an enum value.
                        yield return new Cache.SyncDir
                        {
                            id = reader.GetInt64(0),
                            parentId = reader.GetNullableInt64(1),
                            cloudFolderId = reader.GetNullableInt64(2),
                            name = reader.GetStringOrNull(3),
                            syncPointId = reader.GetInt64(4),
                            active = (ActiveState)(reader.GetByte(5)),
                            syncDirState = (SyncDirState)(reader.GetByte(6)),
                            cantChangeDirReason = (CantChangeDirReason?)reader.GetNullableByte(7),
                            metaDataRecoveryReason = (MetaDataRecoveryReason?)reader.GetNullableInt32(8),
                            regionalOrchestrationId = reader.GetInt32(9)
                        };
                    }
                }
            }
        }

        public IEnumerable<SyncFile> GetAllSyncFiles()
        {
            using (var command = OpenOrUseConnection().CreateCommand())
            {
                // The reader uses ordinals 0 to 19 in exactly this order, so any column added or
                // moved here must be matched in the initializer below.
                command.CommandText = @"SELECT
                        Id INTEGER,
                        ParentId INTEGER,
                        CloudFileId INTEGER,
                        VersionId INTEGER,
                        CloudVersionId INTEGER,
                        Name TEXT,
                        Hash TEXT,
                        CloudHash TEXT,
                        DownloadingHash TEXT,
                        Length INTEGER,
                        CloudLength INTEGER,
                        CreationTimeUtc INTEGER,
                        LastWriteTimeUtc INTEGER,
                        CloudLastWriteTimeUtc INTEGER,
                        Active INTEGER,
                        ETag TEXT,
                        SyncStatus INTEGER,
                        CantChangeReason INTEGER,
                        DateAddedUtc INTEGER,
                        CloudDateAddedUtc INTEGER
                    FROM
                        SyncFile";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Unlike SyncDir, ParentId is read with plain GetInt64 and Name with
                        // GetString. CreationTimeUtc is the only time column read without a
                        // nullable helper.
                        yield return new Cache.SyncFile
                        {
                            id = reader.GetInt64(0),
                            parentId = reader.GetInt64(1),
                            cloudFileId = reader.GetNullableInt64(2),
                            versionId = reader.GetNullableInt64(3),
                            cloudVersionId = reader.GetNullableInt64(4),
                            name = reader.GetString(5),
                            hash = reader.GetStringOrNull(6),
                            cloudHash = reader.GetStringOrNull(7),
                            downloadingHash = reader.GetStringOrNull(8),
                            length = reader.GetNullableInt64(9),
                            cloudLength = reader.GetNullableInt64(10),
                            creationTimeUtc = reader.GetUtcDateFromTicks(11),
                            lastWriteTimeUtc = reader.GetNullableUtcDateFromTicks(12),
                            cloudLastWriteTimeUtc = reader.GetNullableUtcDateFromTicks(13),
                            active = (ActiveState)(reader.GetByte(14)),
                            eTag = reader.GetStringOrNull(15),
                            syncState = (SyncState)(reader.GetByte(16)),
                            cantChangeReason = (CantChangeReason?)(reader.GetNullableByte(17)),
                            dateAddedUtc = reader.GetNullableUtcDateFromTicks(18),
                            cloudDateAddedUtc = reader.GetNullableUtcDateFromTicks(19)
                        };
                    }
                }
            }
        }

        public IEnumerable<UpgradeNeeded> GetAllUpgradesNeeded()
        {
            using (var command = OpenOrUseConnection().CreateCommand())
            {
                command.CommandText = @"SELECT
                        Upgrade
                    FROM
                        UpgradesNeeded";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each stored integer is cast straight to UpgradeNeeded; an empty table
                        // yields an empty sequence.
                        yield return (UpgradeNeeded)(reader.GetInt32(0));
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so subclasses can extend disposal. Cleanup always comes before disposal, and
        /// both are skipped when no query ever opened a connection.
        /// </summary>
        public virtual void Dispose()
        {
            if (null != connection)
            {
                serviceLocator.IO.DataStoreConnector.PerformCleanup(connection);
                if (closeConnection)
                {
                    connection.Dispose();
                }
            }
        }
    }

}
