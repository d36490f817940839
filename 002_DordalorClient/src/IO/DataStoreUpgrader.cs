using System;
using System.Data;

namespace Dordalor.Client.IO
{
	/// <summary>
	/// Checks the schema number (PRAGMA user_version) of an opened cache database against the
	/// layout DataStore.CreateLastVersionDatabase writes. A database of that layout is used as it
	/// is; any other number is a layout this client has no steps for, and CantUpgradeException
	/// makes DataStore move the file aside and create a new database.
	/// </summary>
	public class DataStoreUpgrader : IDataStoreUpgrader
	{
		/// <summary>
		/// The schema number of the layout DataStore.CreateLastVersionDatabase writes.
		/// </summary>
		public const int LAST_VERSION = 602005;

		public void Upgrade(IDbConnection connection)
		{
			long version;
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "PRAGMA user_version";
				version = Convert.ToInt64(command.ExecuteScalar());
			}

			if (version != LAST_VERSION)
			{
				throw new CantUpgradeException(string.Format("Database schema version {0} is not {1}.", version, LAST_VERSION));
			}
		}

		public class CantUpgradeException : Exception
		{
			public CantUpgradeException(string message) : base(message)
			{
			}
		}
	}
}
