using System;
using System.Data;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// Brings the database to the layout DataStore.CreateLastVersionDatabase makes (stamped in
    /// user_version): a database of that version is used as it is, an empty one gets the layout,
    /// and one of any other version cannot be upgraded, so the data store moves it aside and
    /// starts a new one.
    /// </summary>
    public class DataStoreUpgrader : IDataStoreUpgrader
    {
        public const long LAST_VERSION = 602005;

        public class CantUpgradeException : Exception
        {
            public CantUpgradeException(string message)
                : base(message)
            {
            }
        }

        public void Upgrade(IDbConnection connection)
        {
            var version = Convert.ToInt64(Scalar(connection, "PRAGMA user_version;"));
            if (version == LAST_VERSION)
            {
                return;
            }
            if (version == 0 && Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM sqlite_master;")) == 0)
            {
                DataStore.CreateLastVersionDatabase(connection);
                return;
            }
            throw new CantUpgradeException(string.Format("database version {0}, this client knows {1}", version, LAST_VERSION));
        }

        private static object Scalar(IDbConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }
    }
}
