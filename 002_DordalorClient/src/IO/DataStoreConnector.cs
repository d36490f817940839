/*
 * Manages one SQLite database file: creating it through a caller's callback when absent, upgrading
 * it otherwise, and, when the upgrade fails, moving the old file aside and creating a fresh one.
 * Every database access goes through UseDbConnection, which opens a new connection per call, times
 * the callback and then runs PerformCleanup on that same connection. PerformCleanup adds each
 * connection's change count to a counter kept across calls and vacuums once it reaches the
 * threshold. Initialize must run first, because every other method reads the path, settings and
 * service locator it stores.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using log4net;
using Dordalor.Client.Startup;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// Handles creation of new database or upgrading the existing one.
    /// </summary>
    public class DataStoreConnector : IDataStoreConnector, IInitializable
    {
        /// <summary>
        /// Vacuum threshold for the change count summed across connections.
        /// </summary>
        private const long MAX_CHANGES_BEFORE_VACUUM = 3000;
        private static readonly ILog log = LogManager.GetLogger(typeof (DataStore));
        private ServiceLocator serviceLocator;
        private ISettings settings;
        /// <summary>
        /// Summed over many short-lived connections; only PerformCleanup updates it, and it returns
        /// to zero after each vacuum.
        /// </summary>
        private long changesSinceVacuum = 0;
        private string path;

        /// <summary>
        /// Initializes the database connector.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.path = serviceLocator.Paths.DbPath;

            this.settings = serviceLocator.Settings.RegistrySettings;
            var dbCacheSize = settings.DatabaseCacheSize;

            // A null setting means no custom size; OpenConnection then uses its built-in default.
            if (dbCacheSize != null)
            {
                log.InfoFormat("DataStore using custom cache size: {0}", dbCacheSize);
            }

            // The version is read on a pool thread from an in-memory database, so Initialize does
            // not wait and the real file is never opened; failures are only logged.
            ThreadPool.QueueUserWorkItem(
                _ =>
                    {
                        try
                        {
                            using (var cnn = new SQLiteConnection("Data Source=:memory:"))
                            {
                                cnn.Open();
                                using (var cmd = cnn.CreateCommand())
                                {
                                    cmd.CommandText = "SELECT sqlite_version();";
                                    var versionString = cmd.ExecuteScalar().ToString();
                                    log.InfoFormat("SQLite version: {0}", versionString ?? "???");
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            log.Warn("Can not determine the SQLite version", exc);
                        }
                    });
        }

        /// <summary>
        /// Creates and upgrades the database.
        /// </summary>
        /// <param name="createCallback">The create callback.</param>
        /// <param name="upgradeCallback">The upgrade callback.</param>
        public void CreateOrUpgrade(Action<IDbConnection> createCallback, Func<IDbConnection, bool> upgradeCallback)
        {
            // When the file is missing, its directory is prepared and the create callback builds
            // the schema on the first connection.
            if (!File.Exists(path))
            {
                serviceLocator.IO.FileSystem.GetDirectory(path).Create();
                UseDbConnection(connection => createCallback.Invoke(connection));
            }
            else
            {
                // Stays false when the upgrade callback returns false or throws SQLiteException;
                // any other exception propagates to the caller.
                var success = false;
                try
                {
                    UseDbConnection(connection => success = upgradeCallback.Invoke(connection));
                }
                catch (SQLiteException exception)
                {
                    log.ErrorFormat("Could not load database: {0}", exception.Message);
                }

                if (!success)
                {
                    var databaseFileDirectory = Path.GetDirectoryName(path);
                    var databaseFileName = Path.GetFileNameWithoutExtension(path);
                    var databaseFileExtension = Path.GetExtension(path);
                    // The old file keeps its name with the current tick count added: for example,
                    // store.db with ticks 1234 becomes store-1234.db in the same directory.
                    var newFileName = string.Format("{0}-{1}{2}", databaseFileName, DateTime.UtcNow.Ticks, databaseFileExtension);
                    var newFileFullName = Path.Combine(databaseFileDirectory, newFileName);
                    try
                    {
                        // backup the old file. don't delete just to be safe. 
                        var fileInfo = serviceLocator.IO.FileSystem.GetFile(path);
                        fileInfo.Move(newFileFullName);
                        log.WarnFormat("Recreating database, old database is at {0}", newFileFullName);
                    }
                    catch (Exception exception)
                    {
                        // A failed backup does not stop recreation; the create callback then runs
                        // against whatever file is still at the path.
                        log.Warn("Recreating database, could not back up the old database", exception);
                    }

                    // recreate the directory and the db file.
                    serviceLocator.IO.FileSystem.GetDirectory(databaseFileDirectory).Create();
                    UseDbConnection(connection => createCallback.Invoke(connection));
                }
            }
        }

        /// <summary>
        /// Uses the database connection.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void UseDbConnection(Action<IDbConnection> callback)
        {
            DateTime start = DateTime.UtcNow;

            using (var connection = OpenConnection())
            {
                // If the callback throws, the slow-query warning and the cleanup are skipped, but
                // the using block still disposes the connection.
                callback.Invoke(connection);

                var totalTime = DateTime.UtcNow - start;
                // The measured time starts before the connection opens, so it counts both opening
                // and the callback.
                if (totalTime.TotalMilliseconds > 10000)
                {
                    log.WarnFormat("The database is slow.\n\tTotal time: {0}\n\tStack Trace: {1}",
                        totalTime.TotalMilliseconds,
                        Environment.StackTrace);
                }

                // Cleanup must run on this same connection before disposal, because
                // total_changes() only counts rows changed since this connection was opened.
                PerformCleanup(connection);
            }
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        public IDbConnection OpenConnection()
        {
            // Without a configured cache size, 41943040 is used.
            var cnn = new SQLiteConnection(String.Format("Data Source={0};Version=3;New=False;Cache Size={1}",
                                                         path,
                                                         settings.DatabaseCacheSize ?? 41943040L));
            cnn.Open();
            return cnn;
        }

        /// <summary>
        /// Performs the periodic vacuum cleanup
        /// </summary>
        /// <param name="connection"></param>
        public void PerformCleanup(IDbConnection connection)
        {
            using (var totalChangesCmd = connection.CreateCommand())
            {
                totalChangesCmd.CommandText = "select total_changes()";
                // For example, three calls that each change 1200 rows give totals of 1200, 2400
                // and 3600, so the vacuum runs after the third call.
                changesSinceVacuum += Convert.ToInt64(totalChangesCmd.ExecuteScalar());
            }
            //SQLite Vacuum
            if (changesSinceVacuum >= MAX_CHANGES_BEFORE_VACUUM)
            {
                var start = DateTime.UtcNow;
                using (var vacuumCmd = connection.CreateCommand())
                {
                    vacuumCmd.CommandText = @"vacuum;";
                    vacuumCmd.ExecuteNonQuery();
                }
                log.InfoFormat("Time to vacuum: {0}", (DateTime.UtcNow - start).TotalMilliseconds);
                // The count restarts only after a vacuum completes; if the vacuum throws, the
                // count stays and the next call tries again.
                changesSinceVacuum = 0;
            }
        }

        /// <summary>
        /// Resets the database connection.
        /// </summary>
        public void Reset()
        {
            var databaseDirectory = serviceLocator.IO.FileSystem.GetDirectory(path);
            var databaseFileName = Path.GetFileNameWithoutExtension(path);
            var databaseFileExtension = Path.GetExtension(path);
            foreach (string fileName in databaseDirectory.GetFiles())
            {
                // Prefix and suffix matching also catches the backups made by CreateOrUpgrade,
                // such as store-1234.db next to store.db. Each delete failure is logged and the
                // loop continues.
                if (fileName.StartsWith(databaseFileName) && fileName.EndsWith(databaseFileExtension))
                {
                    string fileToDelete = Path.Combine(databaseDirectory.Path, fileName);
                    try
                    {
                        // partial deletion may not cause huge issues if db falls into disk full state.
                        var fileInfo = serviceLocator.IO.FileSystem.GetFile(fileToDelete);
                        fileInfo.Delete();
                    }
                    catch (Exception exc)
                    {
                        log.Warn(string.Format("Can not delete {0}", fileToDelete), exc);
                    }
                }
            }
            // This final delete is outside any try block, so an error here reaches the caller.
            if (File.Exists(path))
            {
                // Safe to suppose that file still is not locked
                File.Delete(path);
            }
        }
    }
}
