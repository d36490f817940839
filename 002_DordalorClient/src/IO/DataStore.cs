/*
 * Manages the client's local SQLite cache database. It opens a connection with the configured
 * cache, locking and synchronous settings, then either creates the newest schema, upgrades an
 * existing file, or renames a file that cannot be upgraded and creates a fresh one. Initialize
 * must run before StartState, because StartState reads the path, settings and service locator that
 * Initialize stores; StartState raises Started once the connection is ready. Writes go through
 * modifiers from GetModifier, which share one cached command set and call back into
 * PerformVacuumIfRequired; that method tracks SQLite's total_changes count and runs an incremental
 * vacuum once a budget of changes is spent. StopState closes the connection on a separate
 * foreground thread under the IO fiber's lock, Reset deletes the database files, and the read
 * methods stream rows lazily from the shared connection.
 */
using log4net;
using Newtonsoft.Json;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Upgrade;
using Dordalor.Client.Startup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading;
using Dordalor.Client.Delete;

namespace Dordalor.Client.IO
{
	/// <summary>
	/// Holds the single connection field shared by readers, modifiers and the cached commands;
	/// DisposeConnectionAndCommands clears all three together.
	/// </summary>
	public class DataStore : IDataStore, IInitializable
	{
		// ConnectionString uses 128/4 = 32 pages (128KB) by default.  Ref: https://www.sqlite.org/pragma.html#pragma_cache_size
		private const int DEFAULT_DATABASE_CACHE_SIZE = 40 * 1024 * 1024;

		/// <summary>
		/// Number of row changes, as counted by total_changes(), that PerformVacuumIfRequired
		/// allows before it runs an incremental vacuum; the counter is refilled to this value after
		/// each vacuum.
		/// </summary>
		public const long MAX_CHANGES_BEFORE_VACUUM = 500000; // Ref: https://www.sqlite.org/pragma.html#pragma_auto_vacuum
		/// <summary>
		/// Upper bound on the deletion passes ResetDatabaseFile makes when some deletes fail.
		/// </summary>
		private const int MAX_NUM_RESET_ATTEMPTS = 3;

		public const Dordalor.Client.IO.DatabaseSynchronousMode DEFAULT_DATABASE_SYNCHRONOUS_MODE = Dordalor.Client.IO.DatabaseSynchronousMode.Normal;

		private static readonly ILog log = LogManager.GetLogger(typeof(DataStore));
		/// <summary>
		/// ExecuteWithTimer logs a warning with the current stack trace when a callback runs longer
		/// than this.
		/// </summary>
		private static readonly TimeSpan TRANSACTION_NO_WARN_MAX_TIME = TimeSpan.FromSeconds(10);
		/// <summary>
		/// ResetDatabaseFile sleeps this long after every failed pass, the last one included, so
		/// three failing passes add 3 × 200 ms = 600 ms.
		/// </summary>
		private static readonly TimeSpan DELAY_BETWEEN_RESET_ATTEMPTS = TimeSpan.FromMilliseconds(200);

		/// <summary>
		/// Null before StartState, and after DisposeConnectionAndCommands or StopState's worker
		/// runs; every read method and modifier uses it directly.
		/// </summary>
		internal IDbConnection connection;

		private ServiceLocator serviceLocator;
		private ISettings settings;
		private Cache.SyncPath syncPath;
		/// <summary>
		/// Value of total_changes() at the previous check; the difference from the current value is
		/// what gets charged against changesTillVacuum.
		/// </summary>
		private long lastTotalChangesCount;
		/// <summary>
		/// Starts at zero, so the first PerformVacuumIfRequired call (after schema creation or
		/// upgrade) always runs a vacuum and then sets the budget.
		/// </summary>
		private long changesTillVacuum;
		/// <summary>
		/// Set only by StartState; StopState does nothing until it is true.
		/// </summary>
		private bool isStarted;

		/// <summary>
		/// Created on the first GetModifier call and reused by every later modifier; it is disposed
		/// and nulled with the connection, so the next modifier builds commands against the new
		/// connection.
		/// </summary>
		private DataStoreModifierCommands dataStoreModifierCommands;
		public const int DATABASE_PAGE_SIZE = 4096;

		/// <summary>
		/// Prepared once per connection by the GetTotalChangesCommand property.
		/// </summary>
		private IDbCommand getTotalChangesCommand;

		/// <summary>
		/// Only stores dependencies and logs; it opens nothing, so StartState must follow before
		/// any data call. The cache size from settings is only logged here; ConnectToDatabase is
		/// where it is applied.
		/// </summary>
		public void Initialize(ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;
			this.syncPath = new global::Dordalor.Client.Cache.SyncPath(serviceLocator.Paths.DbPath);
			this.settings = serviceLocator.Settings.RegistrySettings;

			// Reading the SQLite version is wrapped so that a failure only logs a warning instead
			// of stopping initialization.
			try
			{
				log.Info("Version of SQLiteConnection is " + (SQLiteConnection.SQLiteVersion ?? "null"));
			}
			catch (Exception e)
			{
				log.Warn("Unable to log SQLiteConnection version name using SQLiteConnection.SQLiteVersion", e);
			}

			long? databaseCacheSize = settings.DatabaseCacheSize;
			if (databaseCacheSize != null)
			{
				log.Info(string.Format("Configuring database cache to {0}", databaseCacheSize));
			}
		}

		/// <summary>
		/// There are three outcomes. A missing file gets a fresh schema; an existing file is
		/// upgraded; an existing file that throws SQLiteException or can't be upgraded is renamed
		/// and replaced with a fresh one. Each timed step also runs the vacuum check afterward.
		/// </summary>
		public void StartState()
		{
			var dbFile = serviceLocator.IO.FileSystemAdapter.GetFile(this.syncPath);
			// The parent directory is created first because SQLite creates the database file but
			// not missing folders.
			if (dbFile.Exists == false)
			{
				//New DB file. Create it and init database with the newest schema.
				serviceLocator.IO.FileSystemAdapter.GetDirectory(this.syncPath.ParentSyncPath).Create();
				this.connection = ConnectToDatabase();
				ExecuteWithTimer(() => CreateLastVersionDatabase(connection));
			}
			else
			{
				//Connect, and upgrade the DB if needed.
				bool success = false;
				// success stays false if the connect or the upgrade throws SQLiteException, which
				// sends the file down the rename path; other exception types propagate out of
				// StartState.
				try
				{
					this.connection = ConnectToDatabase();
					ExecuteWithTimer(() => { success = UpgradeDatabase(connection); });
				}
				catch (SQLiteException e)
				{
					log.Error("Cache Database Unusable: ", e);
				}

				if (!success)
				{
					// The connection must be closed before the file can be moved, and the cached
					// commands are dropped with it so that none still point at the old connection.
					this.DisposeConnectionAndCommands();

					string dbFileNameWithoutExtension = syncPath.GetFileNameWithoutExtension();
					string dbExtension = this.syncPath.GetExtension();
					// For a file named X.db this gives X-corrupt-<ticks>.db; the current UTC ticks
					// keep repeated renames from colliding.
					string newFileName = string.Format("{0}-corrupt-{1}{2}", dbFileNameWithoutExtension, DateTime.UtcNow.Ticks, dbExtension);
					Cache.SyncPath newSyncPath = this.syncPath.ParentSyncPath.Append(newFileName);
					try
					{
						// A failed move is only logged, and startup continues to the reconnect
						// below.
						dbFile.Move(newSyncPath);

						log.Warn(string.Format("DB is corrupt/unknown version moved out of the way at {0}", newSyncPath));
					}
					catch (Exception e)
					{
						log.Warn("Unable to move corrupt Database out of the way.", e);
					}

					this.connection = ConnectToDatabase();
					ExecuteWithTimer(() => CreateLastVersionDatabase(connection));
				}
			}

			// Set before Started fires, so handlers and a later StopState see the store as
			// running.
			this.isStarted = true;

			if (Started != null)
			{
				Started();
			}
		}

		/// <summary>
		/// Returns at once if the store never started. Otherwise the close runs on a new foreground
		/// thread that waits for the IO fiber's lock, so it does not interleave with queued IO
		/// work. Because the thread is not a background thread, it keeps the process alive until
		/// the close finishes. ConnectionClosingThread exposes the thread to the rest of the
		/// assembly.
		/// </summary>
		public void StopState()
		{
			if (!this.isStarted)
			{
				return;
			}

			this.ConnectionClosingThread = new Thread(() =>
			{
				serviceLocator.IO.Fiber.LockAndRun("Closing database connection", () =>
				{
					try
					{
						// Subscribers are told of the close while the connection is still open;
						// the finally block disposes the connection even if publishing throws.
						serviceLocator.IO.DataStoreConnectionClosing.Publish(null);
					}
					catch (Exception ex)
					{
						log.Error("Failed to notify that the database connection is closing.", ex);
					}
					finally
					{
						if (this.connection != null)
						{
							this.connection.Dispose();
						}
						this.connection = null;
					}
				});
			})
			{
				Name = "Database connection closing",
				IsBackground = false
			};
			this.ConnectionClosingThread.Start();
		}

		public event Action Started;

		/// <summary>
		/// Runs the whole schema as one multi-statement command on the given connection and leaves
		/// user_version at DataStoreUpgrader.LAST_VERSION, so later starts go through the upgrader
		/// instead. auto_vacuum is set first because SQLite only changes it on a database that has
		/// no tables yet.
		/// </summary>
		internal static void CreateLastVersionDatabase(IDbConnection connection)
		{
			using (var command = connection.CreateCommand())
			{
				// The text goes through string.Format, so any literal brace added to the SQL must
				// be doubled. Only {1} is used, and it stamps user_version with the schema number
				// of this layout. The partial unique index allows at most one SyncPoints row with
				// IsCurrent = 1. DirectoryTrees is indexed by SyncPointId and
				// RegionalOrchestrationId; a sync point holds many folder rows.
				command.CommandText = string.Format(@"
					PRAGMA auto_vacuum = INCREMENTAL;
					CREATE TABLE Items (
						Id INTEGER PRIMARY KEY,
						FilerId INTEGER NOT NULL,
						TransactionId INTEGER NOT NULL DEFAULT 0,
						Type TINYINT NOT NULL,
						State TINYINT NOT NULL,
						ExtraInfo INTEGER NULL,
						CloudId INTEGER NULL,
						Name VARCHAR NULL COLLATE NOCASE,
						Hash TEXT NULL,
						CloudHash TEXT NULL,
						DownloadingHash TEXT NULL,
						Length INTEGER NULL,
						CloudLength INTEGER NULL,
						CreationTimeUtc INTEGER NOT NULL,
						LastWriteTimeUtc INTEGER NULL,
                        LastAccessUtc INTEGER NULL,
						LastSyncErrorTimeUtc INTEGER NULL,
						CloudLastWriteTimeUtc INTEGER NULL,
						ProcessWide BIGINT NULL,
						AppWide BIGINT NULL,
						Favorite TINYINT NOT NULL,
						CantChangeReason TINYINT NULL,
						DateAddedUtc INTEGER NULL,
						CloudDateAddedUtc INTEGER NULL,
						OldName VARCHAR NULL COLLATE NOCASE,
						OldFilerId INTEGER NULL,
						ShareId INTEGER NULL,
                        eTag TEXT NULL,
                        SequenceId INTEGER NULL,
                        CloudFilerId INTEGER NULL,
                        CloudName VARCHAR NULL COLLATE NOCASE,
						Attributes INTEGER NULL,
						VersionId INTEGER NULL,
						CloudVersionId INTEGER NULL,
						ReplacedItemId INTEGER NULL,
						ChangeTimeUtc INTEGER NULL,
						LockStartDateUtc INTEGER NULL,
						LockExpiresAtUtc INTEGER NULL,
						LockOwnerUserId TEXT NULL,
						LockOwnerDeviceId TEXT NULL,
						LockOwnerApplicationId TEXT NULL,
						LockOwnerApplicationName TEXT NULL
                        
					);
                    CREATE TABLE DirectoryTrees (Id INTEGER PRIMARY KEY, ParentId INTEGER NULL, CloudFolderId INTEGER NULL, Name VARCHAR NULL COLLATE NOCASE, SyncPointId INTEGER NOT NULL, RegionalOrchestrationId INTEGER NOT NULL, Active TINYINT NOT NULL, SyncDirectoryState TINYINT NOT NULL, CantChangeDirReason TINYINT NULL, MetaDataRecoveryReason INTEGER NULL, OldName VARCHAR NULL COLLATE NOCASE, OldParentId INTEGER NULL, Favorite TINYINT NOT NULL, CloudMovedParentId INTEGER NULL, CloudMovedName VARCHAR NULL COLLATE NOCASE, CreationTimeUtc INTEGER NOT NULL, LastWriteTimeUtc INTEGER NULL, Attributes INTEGER NULL, LastSyncErrorTimeUtc INTEGER NULL, LastAccessUtc INTEGER NULL, ChangeTimeUtc INTEGER);
                    CREATE TABLE IF NOT EXISTS [States] (
                      [Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                      [Table] VARCHAR(100) NOT NULL COLLATE NOCASE,
                      [Column] VARCHAR(100) NOT NULL COLLATE NOCASE ,
                      [Action] TEXT(100) NOT NULL,
                      [EventType] INTEGER NOT NULL,
                      [SyncPointId] INTEGER NOT NULL,
                      [Applied] TINYINT DEFAULT 0,
                      [IsGhost] TINYINT DEFAULT 0
                    );
                    CREATE TABLE SyncPoints (Id INTEGER NOT NULL, UserId INTEGER NOT NULL, IsCurrent TINYINT NOT NULL, LastSyncTimeUtc BIGINT, LastAttemptedSyncTimeUtc BIGINT, Quota BIGINT NULL, QuotaUsed BIGINT NULL, OverallEvents BIGINT NULL, CurrentEvent BIGINT NULL, UserImageHash VARCHAR NULL, PRIMARY KEY (Id, UserId));
                    CREATE TABLE UpgradesNeeded (TaskId INTEGER NOT NULL PRIMARY KEY);
                    CREATE TABLE EventIdHolder (SyncPointId INTEGER NOT NULL, RegionalOrchestrationId INTEGER NOT NULL, Version INTEGER NOT NULL);

                    CREATE INDEX idxItemFilerId ON Items (FilerId ASC);
					CREATE INDEX idxCloudId ON Items (CloudId ASC);
                    CREATE  INDEX Items_position_index ON Items (FilerId ASC, Name ASC);
                    CREATE  INDEX Items_cloud_position_index ON Items (CloudFilerId ASC, CloudName ASC);

					CREATE INDEX idxDirectoryTreesParentId ON DirectoryTrees (ParentId ASC);
					CREATE INDEX idxDirectoryTreesCloudFolderId ON DirectoryTrees (CloudFolderId ASC);
                    CREATE INDEX IF NOT EXISTS [idx_Dir_SyncState] ON DirectoryTrees (SyncPointId, RegionalOrchestrationId);

                    CREATE UNIQUE INDEX IF NOT EXISTS [idx_SyncPointCurrent] ON SyncPoints(IsCurrent) WHERE IsCurrent=1;
                    CREATE INDEX IF NOT EXISTS[idxObjectActionColumnEventTypePointId] ON[States]([Table],[Column],[Action],[EventType],[SyncPointId],[Id] DESC,[Applied]);

                    CREATE VIEW PendingUpgradesView ( Id, FilerId, Task, Type, CloudId, Name, CreationTimeUtc ) AS SELECT PendingUpgrades.Id, PendingUpgrades.FilerId, PendingUpgrades.Task, PendingUpgrades.Type, PendingUpgrades.CloudId, PendingUpgrades.Name, PendingUpgrades.CreationTimeUtc FROM PendingUpgrades
                    INNER JOIN UpgradesNeeded ON UpgradesNeeded.TaskId = PendingUpgrades.Task
                    UNION ALL
                    SELECT PendingUpgrades.Id, NULL, PendingUpgrades.Task, PendingUpgrades.Type, NULL, PendingUpgrades.ShareName, 0 FROM PendingUpgrades
                    INNER JOIN UpgradesNeeded ON UpgradesNeeded.TaskId = PendingUpgrades.Task
                    WHERE PendingUpgrades.FilerId IS NULL;

                    PRAGMA user_version = {1};",
					DATABASE_PAGE_SIZE,
					DataStoreUpgrader.LAST_VERSION);
				// A failure in any statement throws out of this method; StartState does not catch
				// it on the new-file or rename paths.
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns true if DB was usable and upgraded, false otherwise.
		/// </summary>
		private bool UpgradeDatabase(IDbConnection connection)
		{
			try
			{
				serviceLocator.IO.DataStoreUpgrader.Upgrade(connection);
			}
			catch (DataStoreUpgrader.CantUpgradeException e)
			{
				log.Warn("Can't upgrade database: " + e.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Must run on the IO thread. It closes and deletes the database files, then removes the
		/// user XML files; it does not reconnect, so the store has no connection afterward.
		/// </summary>
		public void Reset()
		{
			AssertIOThread();

			ResetDatabaseFile();


			serviceLocator.Delete.Deleter.DeleteAllUserXmls();
		}


		/// <summary>
		/// Each call returns a new modifier, but all modifiers share one DataStoreModifierCommands
		/// built lazily from the current connection; each modifier receives PerformVacuumIfRequired
		/// as a callback.
		/// </summary>
		public IDataStoreModifier GetModifier()
		{
			AssertIOThread();
			return new DataStoreModifier(connection, dataStoreModifierCommands ?? (dataStoreModifierCommands = new DataStoreModifierCommands(connection)), PerformVacuumIfRequired);
		}

		/// <summary>
		/// When no IO thread is registered the check passes on any thread; otherwise a mismatch of
		/// managed thread ids throws NotIOThreadException.
		/// </summary>
		private void AssertIOThread()
		{
			if (serviceLocator.IO.Thread != null && serviceLocator.IO.Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
			{
				throw new NotIOThreadException();
			}
		}

		private IDbConnection ConnectToDatabase()
		{
			log.Info(string.Format("Connecting to database {0}", this.syncPath));

			var connection = new SQLiteConnection(string.Format("Data Source={0};Version=3; pooling=false; default timeout=30; journal mode=wal; cache size={1}", this.syncPath,
				this.settings.DatabaseCacheSize ?? DEFAULT_DATABASE_CACHE_SIZE));

			connection.Open();

			// Exclusive locking mode keeps other connections from opening the file while this
			// connection holds its lock.
			if (serviceLocator.Settings.RegistrySettings.DatabaseExclusiveLock)
			{
				log.Info("Enable DB Exclusive lock.");
				using (var command = connection.CreateCommand())
				{
					command.CommandText = "PRAGMA locking_mode = EXCLUSIVE";
					command.ExecuteScalar();
				}
			}
			else
			{
				log.Warn("DB Exclusive Lock is off.");
			}

			// If setting the synchronous mode fails, the error is logged and the connection is
			// still returned with whatever mode it already had.
			var databaseSynchronousMode = this.settings.DatabaseSynchronousMode ?? DatabaseSynchronousMode.Normal;
			try
			{
				log.Info(string.Format("Using Synchronous={0} mode as the default.", databaseSynchronousMode));

				using (var command = connection.CreateCommand())
				{
					// See also: https://www.sqlite.org/pragma.html#pragma_synchronous
					command.CommandText = string.Format("PRAGMA synchronous={0}", databaseSynchronousMode);
					command.ExecuteScalar();
				}
			}
			catch (Exception ex)
			{
				log.Error(string.Format("Failed to set database synchronous mode to {0}", databaseSynchronousMode), ex);
			}

			return connection;
		}

		/// <summary>
		/// Measures wall-clock time around the callback; an upgrade taking 12 s exceeds the 10 s
		/// limit and logs a warning. The vacuum check runs only when the callback returns normally.
		/// </summary>
		private void ExecuteWithTimer(Action callback)
		{
			var start = DateTime.UtcNow;
			callback.Invoke();
			var transactionExecutionTime = DateTime.UtcNow - start;
			if (transactionExecutionTime > TRANSACTION_NO_WARN_MAX_TIME)
			{
				log.Warn(string.Format("Database transaction took {0}ms. Stack trace: {1}", transactionExecutionTime.TotalMilliseconds, Environment.StackTrace));
			}
			PerformVacuumIfRequired();
		}

		/// <summary>
		/// total_changes() is cumulative for the connection, so only the difference since the last
		/// call is charged. For example, if the last count was 1,000 and the current count is
		/// 1,250, 250 is subtracted; a budget of 300 drops to 50 and no vacuum runs, and 50 more
		/// changes bring it to 0 and trigger one.
		/// </summary>
		internal void PerformVacuumIfRequired()
		{
			var currentTotalChangesCount = Convert.ToInt64(this.GetTotalChangesCommand.ExecuteScalar());
			this.changesTillVacuum -= (currentTotalChangesCount - this.lastTotalChangesCount);
			this.lastTotalChangesCount = currentTotalChangesCount;

			// Ref: https://www.sqlite.org/pragma.html#pragma_auto_vacuum
			if (this.changesTillVacuum <= 0)
			{
				var start = DateTime.UtcNow;

				using (var command = connection.CreateCommand())
				{
					command.CommandText = "PRAGMA incremental_vacuum;";
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
						}
					}
				}
				// The budget is refilled only after the vacuum completes; if the vacuum throws,
				// the budget stays at or below zero and the next call tries again.
				this.changesTillVacuum = MAX_CHANGES_BEFORE_VACUUM;

				log.Info(string.Format("PRAGMA incremental_vacuum; took {0}ms", (DateTime.UtcNow - start).TotalMilliseconds));
			}
		}

		/// <summary>
		/// Built on first use against the current connection and then cached;
		/// DisposeConnectionAndCommands nulls it, so a new connection gets a fresh command.
		/// </summary>
		private IDbCommand GetTotalChangesCommand
		{
			get
			{
				if (this.getTotalChangesCommand == null)
				{
					var command = this.connection.CreateCommand();
					command.CommandText = "select total_changes();";
					this.getTotalChangesCommand = command;
				}

				return this.getTotalChangesCommand;
			}
		}

		/// <summary>
		/// Closes everything first so SQLite releases its handles. It then deletes every file in
		/// the folder whose name starts with the database base name and ends with its extension,
		/// repeating the whole pass while any delete fails.
		/// </summary>
		internal void ResetDatabaseFile()
		{
			this.DisposeConnectionAndCommands();

			IDirectoryAdapter dir = serviceLocator.IO.FileSystemAdapter.GetDirectory(syncPath.ParentSyncPath);
			var dbFileNameWithoutExtension = this.syncPath.GetFileNameWithoutExtension();
			var dbExtension = this.syncPath.GetExtension();
			int numResetAttempts = 0;
			bool retryNeeded;
			do
			{
				numResetAttempts++;
				retryNeeded = false;

				// Get any and all files with the DB file name root (delete .db.*, .db, and .db-*)
				foreach (var file in dir.GetFiles())
				{
					// For base name X and extension .db, both X.db and renamed copies such as
					// X-corrupt-<ticks>.db match, so a reset also removes files that StartState
					// moved aside.
					if (file.StartsWith(dbFileNameWithoutExtension) && file.EndsWith(dbExtension))
					{
						Cache.SyncPath path = this.syncPath.ParentSyncPath.Append(file);

						try
						{
							serviceLocator.IO.FileSystemAdapter.GetFile(path).Delete();
						}
						catch (Exception ex)
						{
							retryNeeded = true;
							log.Warn(string.Format("Failed to delete Database file {0} on attempt {1}", path, numResetAttempts), ex);
						}
					}
				}

				if (retryNeeded)
				{
					Thread.Sleep(DELAY_BETWEEN_RESET_ATTEMPTS);
				}
			} while (retryNeeded && numResetAttempts < MAX_NUM_RESET_ATTEMPTS);
		}

		/// <summary>
		/// Commands are disposed before the connection they were created on. Each field is nulled,
		/// so a second call does nothing and the lazy getters rebuild against the next connection.
		/// </summary>
		internal void DisposeConnectionAndCommands()
		{
			if (this.dataStoreModifierCommands != null)
			{
				this.dataStoreModifierCommands.Dispose();
				this.dataStoreModifierCommands = null;
			}

			if (this.getTotalChangesCommand != null)
			{
				this.getTotalChangesCommand.Dispose();
				this.getTotalChangesCommand = null;
			}

			if (this.connection != null)
			{
				this.connection.Dispose();
				this.connection = null;
			}
		}

		/// <summary> The connection closing worker thread.</summary>
		internal Thread ConnectionClosingThread { get; private set; }
		
		/// <summary>
		/// This is an iterator: the command and reader are created only when enumeration starts and
		/// are closed when it ends or the enumerator is disposed, so the caller must finish or
		/// dispose it before the connection goes away. Nullable enum columns are read twice, once
		/// for the null check and once for the cast.
		/// </summary>
		public IEnumerable<SyncDir> GetAllSyncDirs()
		{
			const string STRING_GET_ALL_SYNC_DIRS =
					@"SELECT Id, ParentId, CloudFolderId, Name, SyncPointId, RegionalOrchestrationId, Active, SyncDirectoryState, CantChangeDirReason, MetaDataRecoveryReason, OldName, OldParentId, Favorite, CloudMovedParentId, CloudMovedName, CreationTimeUtc, LastWriteTimeUtc, Attributes, LastSyncErrorTimeUtc, LastAccessUtc, ChangeTimeUtc FROM DirectoryTrees";

			using (IDbCommand command = this.connection.CreateCommand())
			{
				command.CommandText = STRING_GET_ALL_SYNC_DIRS;
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						yield return new SyncDir()
						{
							id = reader.GetInt64(0),
							parentId = reader.GetNullableInt64(1),
							cloudFolderId = reader.GetNullableInt64(2),
							name = reader.GetStringOrNull(3),
							syncPointId = reader.GetInt64(4),
							regionalOrchestrationId = reader.GetInt32(5),
							active = (ActiveState)reader.GetByte(6),
							syncDirState = (SyncDirState)reader.GetByte(7),
							cantChangeDirReason = (reader.GetNullableByte(8)) == null ? null : (CantChangeDirReason?)(byte)reader.GetNullableByte(8),
							metaDataRecoveryReason = (reader.GetNullableInt32(9)) == null ? null : (MetaDataRecoveryReason?)(byte)reader.GetNullableInt32(9),
							oldName = reader.GetStringOrNull(10),
							oldParentId = reader.GetNullableInt64(11),
							favorite = (Favorite)reader.GetByte(12),
							cloudMovedParentId = reader.GetNullableInt64(13),
							cloudMovedName = reader.GetStringOrNull(14),
							creationTimeUtc = reader.GetUtcDateFromTicks(15),
							lastWriteTimeUtc = reader.GetNullableUtcDateFromTicks(16),
							attributes = (ItemFileAttributes)reader.GetInt64(17),
							lastSyncErrorTimeUtc = reader.GetNullableUtcDateFromTicks(18),
							lastAccessTimeUtc = reader.GetNullableUtcDateFromTicks(19),
							changeTimeUtc = reader.GetNullableUtcDateFromTicks(20)
 						};
					}
				}
			}
		}

		/// <summary>
		/// Uses the same lazy pattern as GetAllSyncDirs, with rows ordered by FilerId. Name is the
		/// only text column read with GetString instead of GetStringOrNull, and the lock owner id
		/// columns are parsed from text into nullable Guids.
		/// </summary>
		public IEnumerable<SyncFile> GetAllSyncFiles()
		{
			const string STRING_GET_ALL_SYNC_FILES =
					@"SELECT
                    	Id, FilerId, CloudId, VersionId, CloudVersionId, Name, Hash, CloudHash, DownloadingHash, Length, CloudLength, CreationTimeUtc, LastWriteTimeUtc, LastAccessUtc, LastSyncErrorTimeUtc, CloudLastWriteTimeUtc, State, eTag, ExtraInfo, CantChangeReason, DateAddedUtc, CloudDateAddedUtc, OldName, OldFilerId, Favorite, ReplacedItemId, CloudFilerId, CloudName, Attributes, ChangeTimeUtc, LockStartDateUtc, LockExpiresAtUtc, LockOwnerUserId, LockOwnerDeviceId, LockOwnerApplicationId, LockOwnerApplicationName
	                FROM Items "/* Reorder items to process parents first. This should make incremental event application slightly faster. */ +
						@"ORDER BY FilerId ASC";

			using (IDbCommand command = this.connection.CreateCommand())
			{
				command.CommandText = STRING_GET_ALL_SYNC_FILES;
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var syncFile = new SyncFile()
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
							lastAccessTimeUtc = reader.GetNullableUtcDateFromTicks(13),
							lastSyncErrorTimeUtc = reader.GetNullableUtcDateFromTicks(14),
							cloudLastWriteTimeUtc = reader.GetNullableUtcDateFromTicks(15),
							active = (ActiveState)reader.GetByte(16),
							eTag = reader.GetStringOrNull(17),
							syncState = (SyncState)reader.GetByte(18),
							cantChangeReason = reader.GetNullableByte(19) == null ? null : (CantChangeReason?)(byte)reader.GetNullableByte(19),
							dateAddedUtc = reader.GetNullableUtcDateFromTicks(20),
							cloudDateAddedUtc = reader.GetNullableUtcDateFromTicks(21),
							oldName = reader.GetStringOrNull(22),
							oldParentId = reader.GetNullableInt64(23),
							favorite = (Favorite)reader.GetByte(24),
							replacedFileId = reader.GetNullableInt64(25),
							cloudMovedParentId = reader.GetNullableInt64(26),
							cloudMovedName = reader.GetStringOrNull(27),
							attributes = (ItemFileAttributes)reader.GetInt64(28),
							changeTimeUtc = reader.GetNullableUtcDateFromTicks(29),
							lockStartDateUtc = reader.GetNullableUtcDateFromTicks(30),
							lockExpiresAtUtc = reader.GetNullableUtcDateFromTicks(31),
							lockOwnerUserId = reader.GetNullableGuidFromString(32),
							lockOwnerDeviceId = reader.GetNullableGuidFromString(33),
							lockOwnerAppId = reader.GetNullableGuidFromString(34),
							lockOwnerAppName = reader.GetStringOrNull(35),
						};
						yield return syncFile;
					}
				}
			}

		}

		/// <summary>
		/// Fetch list of tasks needed from DB.
		/// </summary>
		/// <returns>List of task Ids stored in DB.</returns>
		public IEnumerable<UpgradeNeeded> GetAllUpgradesNeeded()
		{
			const string STRING_GET_ALL_UPGRADES_NEEDED =
					@"SELECT TaskId FROM UpgradesNeeded";

			using (IDbCommand command = this.connection.CreateCommand())
			{
				command.CommandText = STRING_GET_ALL_UPGRADES_NEEDED;
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var taskId = (UpgradeNeeded)reader.GetInt32(0);

						yield return taskId;
					}
				}
			}
		}

		/// <summary>
		/// Callee is required to be the IO thread.
		/// </summary>
		public IEnumerable<KeyValuePair<SyncPointId, long>> GetAllNewestEventIds()
		{
			const string GET_NEWEST_EVENT_IDS = @"
				SELECT SyncPointId, RegionalOrchestrationId, MAX(Version)
					FROM (
						SELECT SyncPointId, RegionalOrchestrationId, Version FROM EventIdHolder
					)
					GROUP BY SyncPointId, RegionalOrchestrationId
					ORDER BY SyncPointId, RegionalOrchestrationId
				";

			using (IDbCommand command = this.connection.CreateCommand())
			{
				command.CommandText = GET_NEWEST_EVENT_IDS;
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var syncPointId = reader.GetInt64(0);
						var regionalOrchestrationId = reader.GetInt32(1);
						var version = reader.GetInt64(2);
						yield return new KeyValuePair<SyncPointId, long>(new SyncPointId(syncPointId, regionalOrchestrationId), version);
					}
				}
			}
		}

		/// <summary>
		/// The message records the name and id of the thread that was current when the exception
		/// was constructed, which is the caller of AssertIOThread.
		/// </summary>
		public sealed class NotIOThreadException : WrongThreadException
		{
			public NotIOThreadException()
				: base(string.Format("Call is executing on the thread '{0}':{1} instead of intended IO thread.", Thread.CurrentThread.Name, Thread.CurrentThread.ManagedThreadId))
			{
			}
		}

		/// <summary>
		/// The constructors are internal, so only this assembly can raise the exception, though any
		/// code can catch it.
		/// </summary>
		public class DataAccessException : Exception
		{
			internal DataAccessException(string message)
				: base(message)
			{
			}

			internal DataAccessException(string message, Exception inner)
				: base(message, inner)
			{
			}
		}

		/// <summary>
		/// Only the SyncPath constructor sets the SyncPath property; the message-only constructors
		/// leave it null.
		/// </summary>
		public class PathNotFoundException : Exception
		{
			public PathNotFoundException(Cache.SyncPath syncPath)
				: base(string.Format("Trying to access non existing object at location '{0}'", syncPath))
			{
				this.SyncPath = syncPath;
			}

			public PathNotFoundException(string message)
				: base(message)
			{
			}

			public PathNotFoundException(string message, Exception inner)
				: base(message, inner)
			{
			}

			public Cache.SyncPath SyncPath { get; private set; }
		}
	}
}
