using System;
using System.Data;
using System.Diagnostics;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Upgrade;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// One transaction on the data store's connection. Every change runs inside it; Commit makes
    /// them durable and then lets the store vacuum, Dispose without Commit rolls them back.
    /// </summary>
    public class DataStoreModifier : IDataStoreModifier
    {
        private readonly IDbConnection connection;
        private readonly DataStoreModifierCommands commands;
        private readonly Action afterCommit;
        private readonly Stopwatch timeInDatabase = new Stopwatch();
        /// <summary>
        /// Null until the first Execute opens it, and again after Commit or Dispose, so an unused
        /// modifier never begins a transaction and its Commit does nothing.
        /// </summary>
        private IDbTransaction transaction;
        /// <summary>
        /// Stays true after Commit. It records that a statement ran, even one that changed no rows,
        /// such as an ignored duplicate insert.
        /// </summary>
        private bool containsChanges;

        public DataStoreModifier(IDbConnection connection, DataStoreModifierCommands commands, Action afterCommit)
        {
            this.connection = connection;
            this.commands = commands;
            this.afterCommit = afterCommit;
        }

        public bool ContainsChanges
        {
            get { return this.containsChanges; }
        }

        public TimeSpan TimeInDatabase
        {
            get { return this.timeInDatabase.Elapsed; }
        }

        public long CreateDirectory(SyncDir syncDir)
        {
            Execute(this.commands.CreateDirectory(syncDir));
            // last_insert_rowid is per connection, so it must be read before any other insert on
            // this connection.
            return LastInsertRowId();
        }

        public void UpdateDirectory(SyncDir syncDir)
        {
            Execute(this.commands.UpdateDirectory(syncDir));
        }

        public void DeleteDirectory(long dirId)
        {
            Execute(this.commands.DeleteDirectory(dirId));
        }

        public long CreateFile(SyncFile syncFile)
        {
            Execute(this.commands.CreateFile(syncFile));
            return LastInsertRowId();
        }

        public void UpdateFile(SyncFile syncFile)
        {
            Execute(this.commands.UpdateFile(syncFile));
        }

        public void DeleteFile(long fileId)
        {
            Execute(this.commands.DeleteFile(fileId));
        }

        public void InsertUpgradeNeeded(UpgradeNeeded upgrade)
        {
            // OR IGNORE turns a constraint violation, such as a repeated TaskId under a unique
            // key, into a no-op.
            ExecuteText("INSERT OR IGNORE INTO UpgradesNeeded (TaskId) VALUES (@taskId)", "taskId", (int)upgrade);
        }

        public void SetUpgradeComplete(UpgradeNeeded upgrade)
        {
            ExecuteText("DELETE FROM UpgradesNeeded WHERE TaskId = @taskId", "taskId", (int)upgrade);
        }

        /// <summary>
        /// The store keeps one id per sync point: the one set last replaces any earlier one.
        /// </summary>
        public void SetNewestEventId(SyncPointId syncPointId, long newestEventId)
        {
            // The delete and the insert share one transaction, so the replacement becomes visible
            // only as a whole on commit.
            DeleteNewestEventId(syncPointId);
            using (var command = CreateCommand("INSERT INTO EventIdHolder (SyncPointId, RegionalOrchestrationId, Version) VALUES (@syncPointId, @regionalOrchestrationId, @version)"))
            {
                AddParameter(command, "syncPointId", syncPointId.Id);
                AddParameter(command, "regionalOrchestrationId", syncPointId.RegionalOrchestrationLayerId);
                AddParameter(command, "version", newestEventId);
                Execute(command);
            }
        }

        public void DeleteNewestEventId(SyncPointId syncPointId)
        {
            using (var command = CreateCommand("DELETE FROM EventIdHolder WHERE SyncPointId = @syncPointId AND RegionalOrchestrationId = @regionalOrchestrationId"))
            {
                AddParameter(command, "syncPointId", syncPointId.Id);
                AddParameter(command, "regionalOrchestrationId", syncPointId.RegionalOrchestrationLayerId);
                Execute(command);
            }
        }

        public void Commit()
        {
            if (this.transaction == null)
            {
                return;
            }
            this.timeInDatabase.Start();
            try
            {
                this.transaction.Commit();
            }
            finally
            {
                this.timeInDatabase.Stop();
                // The transaction is cleared even when Commit throws. Dispose then has nothing to
                // roll back, and afterCommit is skipped.
                this.transaction.Dispose();
                this.transaction = null;
            }
            // Runs only after the transaction has ended, as SQLite cannot vacuum inside one.
            this.afterCommit?.Invoke();
        }

        public void Dispose()
        {
            // A no-op after Commit or a second Dispose.
            if (this.transaction != null)
            {
                this.transaction.Rollback();
                this.transaction.Dispose();
                this.transaction = null;
            }
        }

        private void Execute(IDbCommand command)
        {
            if (this.transaction == null)
            {
                // The first statement opens the transaction and every later one joins it.
                this.transaction = this.connection.BeginTransaction();
            }
            command.Transaction = this.transaction;
            this.timeInDatabase.Start();
            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                this.timeInDatabase.Stop();
            }
            this.containsChanges = true;
        }

        private void ExecuteText(string commandText, string parameterName, object value)
        {
            using (var command = CreateCommand(commandText))
            {
                AddParameter(command, parameterName, value);
                Execute(command);
            }
        }

        private IDbCommand CreateCommand(string commandText)
        {
            var command = this.connection.CreateCommand();
            command.CommandText = commandText;
            return command;
        }

        private static void AddParameter(IDbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        private long LastInsertRowId()
        {
            using (var command = CreateCommand("SELECT last_insert_rowid()"))
            {
                // Reads inside the same transaction as the insert; it is neither timed nor counted
                // as a change.
                command.Transaction = this.transaction;
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }
    }
}
