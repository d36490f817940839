/*
 * Manages data store connections: schema creation or upgrade through callbacks, scoped or opened
 * connections, reset, and per-connection cleanup.
 */
using System;
using System.Data;

namespace Dordalor.Client.IO
{
	public interface IDataStoreConnector
	{
		void CreateOrUpgrade(Action<IDbConnection> createCallback, Func<IDbConnection, bool> upgradeCallback);
		void UseDbConnection(Action<IDbConnection> callback);
		void Reset();
		IDbConnection OpenConnection();
		void PerformCleanup(IDbConnection connection);
	}
}
