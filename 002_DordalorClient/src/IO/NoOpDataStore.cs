/*
 * Implements IDataStore with no storage behind it. Every query returns an empty sequence, and
 * StartState only raises Started. The modifier it hands out keeps nothing: each of its operations,
 * and the ContainsChanges getter, logs a warning naming the calling member and the reason given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Upgrade;

namespace Dordalor.Client.IO
{
	public class NoOpDataStore : IDataStore
	{
		private readonly NoOpDataStoreModifier modifier;

		/// <summary>
		/// The reason string is used only in the warning text written by the modifier.
		/// </summary>
		public NoOpDataStore(string logReason)
		{
			modifier = new NoOpDataStoreModifier(logReason);
		}

		public IEnumerable<UpgradeNeeded> GetAllUpgradesNeeded() => Enumerable.Empty<UpgradeNeeded>();

		public IDataStoreModifier GetModifier() => modifier;

		public event Action Started;

		/// <summary>
		/// Started is raised synchronously on the caller's thread; with no subscribers, the call
		/// does nothing.
		/// </summary>
		public void StartState() => Started?.Invoke();

		public void Reset()
		{
		}

		public void StopState()
		{
		}

		public IEnumerable<SyncDir> GetAllSyncDirs() => Enumerable.Empty<SyncDir>();

		public IEnumerable<SyncFile> GetAllSyncFiles() => Enumerable.Empty<SyncFile>();

		public IEnumerable<KeyValuePair<SyncPointId, long>> GetAllNewestEventIds() => Enumerable.Empty<KeyValuePair<SyncPointId, long>>();

		private class NoOpDataStoreModifier : IDataStoreModifier
		{
			private readonly string logReason;

			public NoOpDataStoreModifier(string logReason)
			{
				this.logReason = logReason;
			}

			/// <summary>
			/// NoInlining keeps Log in its own stack frame, so frame 1 is the member that called
			/// it. For the ContainsChanges getter, the logged name is get_ContainsChanges.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void Log()
			{
				var method = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod();
				log.Warn(method.Name + ": " + logReason);
			}

#pragma warning disable CS0436 // Type conflicts with imported type
			private static ILog log = LogManager.GetLogger(typeof(NoOpDataStoreModifier));
#pragma warning restore CS0436 // Type conflicts with imported type

			#region Implementation of IDataStoreModifier

			public bool ContainsChanges
			{
				get
				{
					Log();
					return false;
				}
			}

			/// <summary>
			/// Unlike the other members, this property returns without logging.
			/// </summary>
			public TimeSpan TimeInDatabase => TimeSpan.Zero;

			public void Commit()
			{
				Log();
			}

			/// <summary>
			/// Returns 0 as the new row id, because nothing is stored; CreateFile does the same.
			/// </summary>
			public long CreateDirectory(SyncDir syncDir)
			{
				Log();
				return default(long);
			}

			public long CreateFile(SyncFile syncFile)
			{
				Log();
				return default(long);
			}

			public void DeleteDirectory(long dirId)
			{
				Log();
			}

			public void DeleteFile(long fileId)
			{
				Log();
			}

			public void InsertUpgradeNeeded(UpgradeNeeded upgrade)
			{
				Log();
			}

			public void SetUpgradeComplete(UpgradeNeeded upgrade)
			{
				Log();
			}

			public void UpdateDirectory(SyncDir syncDir)
			{
				Log();
			}

			public void UpdateFile(SyncFile syncFile)
			{
				Log();
			}

			public void SetNewestEventId(SyncPointId syncPointId, long newestEventId)
			{
				Log();
			}

			public void DeleteNewestEventId(SyncPointId syncPointId)
			{
				Log();
			}

			public void Dispose()
			{
			}

			#endregion
		}
	}
}
