/*
 * Reads all stored sync directories, sync files and needed upgrades as sequences; disposable so it
 * can release its connection.
 */
using System;
using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.Upgrade;

namespace Dordalor.Client.IO
{
	public interface IDataStoreReader : IDisposable
	{
		IEnumerable<SyncDir> GetAllSyncDirs();
		IEnumerable<SyncFile> GetAllSyncFiles();
		IEnumerable<UpgradeNeeded> GetAllUpgradesNeeded();
	}
}
