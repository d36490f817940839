/*
 * Builds and caches parameterized SQLite commands that insert, update and delete rows in the
 * DirectoryTrees and Items tables, filling their parameters from SyncDir and SyncFile objects.
 * Each public method fetches a lazily created command from its private property, writes values
 * into that command's parameters through the commandParameters map, and returns the command
 * without executing it. Each kind of command is created once and then reused, so a second call of
 * the same method overwrites the values set by the first. The caller must therefore run a returned
 * command before asking for another of the same kind. Dispose releases whichever commands were
 * created and leaves the connection to its owner.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;

namespace Dordalor.Client.IO
{
	public class DataStoreModifierCommands : IDisposable
	{
		/// <summary>
		/// Supplied by the caller and used only to create commands; nothing in this class closes or
		/// disposes it.
		/// </summary>
		private readonly IDbConnection connection;
		/// <summary>
		/// Two-level map: each command maps to its own table of parameter names, and each name maps
		/// to the SQLiteParameter bound into that command. Lookups for a command or name not seen
		/// before go through the factories set up in the constructor.
		/// </summary>
		private readonly AutoDictionary<IDbCommand, AutoDictionary<string, SQLiteParameter>> commandParameters;

		public DataStoreModifierCommands(IDbConnection connection)
		{
			this.connection = connection;

			// The outer factory builds the name table for a command. The inner factory creates a
			// SQLiteParameter under the requested name and adds it to that same command's
			// Parameters, so a parameter exists on a command only after its name has first been
			// looked up. Names are compared ordinally, ignoring case, so two lookups differing
			// only in letter case reach one parameter.
			commandParameters = new AutoDictionary<IDbCommand, AutoDictionary<string, SQLiteParameter>>(
				command => new AutoDictionary<string, SQLiteParameter>(
					paramName =>
					{
						var parameter = new SQLiteParameter(paramName);
						command.Parameters.Add(parameter);
						return parameter;
					},
					StringComparer.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Returns the cached insert command with every column parameter overwritten from syncDir;
		/// nothing is executed here.
		/// </summary>
		public IDbCommand CreateDirectory(
			SyncDir syncDir)
		{
			var command = CreateDirectoryCommand;
			SetParameters(syncDir, command);

			return command;
		}

		/// <summary>
		/// Created on the first read and kept for the life of this object; every later read returns
		/// the same instance, which is why its parameter values carry over between calls.
		/// </summary>
		private IDbCommand CreateDirectoryCommand
		{
			get
			{
				if (createDirectoryCommand == null)
				{
					var command = connection.CreateCommand();
					// No parameters are added here; the placeholders get values only through the
					// parameters that SetParameters(SyncDir, ...) adds to this command by name.
					command.CommandText = @"
						INSERT INTO DirectoryTrees (
							CloudFolderId,
							ParentId,
							Name,
							Active,
                            SyncPointId,
                            RegionalOrchestrationId,
                            SyncDirectoryState,
                            CantChangeDirReason,
                            MetaDataRecoveryReason,

							OldName,
							OldParentId,
							Favorite,
                            
                            CloudMovedParentId,
                            CloudMovedName,

                            CreationTimeUtc,
                            LastWriteTimeUtc,
                            Attributes,

                            LastSyncErrorTimeUtc,
                            LastAccessUtc,
                            ChangeTimeUtc
						)
						VALUES(
							#cloudFolderId,
							#parentId,
							#name,
							#active,
                            #syncPointId,
                            #regionalOrchestrationId,
                            #syncState,
                            #cantChangeReason,
                            #metaDataRecoveryReason,

							#oldName,
							#oldParentId,
							#favorite,
                            
                            #cloudMovedParentId,
                            #cloudMovedName,

                            #creationTimeUtc,
                            #lastWriteTimeUtc,
                            #attributes,

                            #lastSyncErrorTimeUtc,
                            #lastAccessTimeUtc,
                            #changeTimeUtc
						)
					";

					createDirectoryCommand = command;
				}

				return createDirectoryCommand;
			}
		}

		/// <summary>
		/// Sets the row key from syncDir.id and then every column from syncDir, all on the one
		/// cached update command.
		/// </summary>
		public IDbCommand UpdateDirectory(
			SyncDir syncDir)
		{
			var command = UpdateDirectoryCommand;
			SetParameter(command, ModifierParameter.ID, syncDir.id);
			SetParameters(syncDir, command);

			return command;
		}

		private IDbCommand UpdateDirectoryCommand
		{
			get
			{
				if (updateDirectoryCommand == null)
				{
					var command = connection.CreateCommand();

					// The placeholder names are interpolated from the ModifierParameter constants,
					// the same constants SetParameters uses for its lookups, so the statement text
					// and the parameters share one source of names.
					command.CommandText = $@"
UPDATE DirectoryTrees
SET
	CloudFolderId = #{ModifierParameter.CloudFolderId},
	ParentId = #{ModifierParameter.ParentId},
	Name = #{ModifierParameter.Name},
	Active = #{ModifierParameter.Active},
	SyncPointId = #{ModifierParameter.SyncPointId},
    RegionalOrchestrationId = #{ModifierParameter.RegionalOrchestrationId},
    SyncDirectoryState = #{ModifierParameter.SyncState},
    CantChangeDirReason = #{ModifierParameter.CantChangeReason},
    MetaDataRecoveryReason = #{ModifierParameter.MetaDataRecoveryReason},

	OldName = #{ModifierParameter.OldName},
	OldParentId = #{ModifierParameter.OldParentId},
	Favorite = #{ModifierParameter.Favorite},

    CloudMovedParentId = #{ModifierParameter.CloudMovedParentId},
	CloudMovedName = #{ModifierParameter.CloudMovedName},

    CreationTimeUtc = #{ModifierParameter.CreationTimeUtc},
    LastWriteTimeUtc = #{ModifierParameter.LastWriteTimeUtc},
    Attributes = #{ModifierParameter.Attributes},

    LastSyncErrorTimeUtc = #{ModifierParameter.LastSyncErrorTimeUtc},
    LastAccessUtc = #{ModifierParameter.LastAccessTimeUtc},
    ChangeTimeUtc = #{ModifierParameter.ChangeTimeUtc}
WHERE 
	{ModifierParameter.ID}=#{ModifierParameter.ID}
";
					updateDirectoryCommand = command;
				}

				return updateDirectoryCommand;
			}
		}

		/// <summary>
		/// Only the ID parameter is looked up for this command, so the delete command carries that
		/// single parameter.
		/// </summary>
		public IDbCommand DeleteDirectory(
			long dirId)
		{
			var command = DeleteDirectoryCommand;
			SetParameter(command, ModifierParameter.ID, dirId);

			return command;
		}

		private IDbCommand DeleteDirectoryCommand
		{
			get
			{
				if (deleteDirectoryCommand == null)
				{
					var command = connection.CreateCommand();
					command.CommandText = $"DELETE FROM DirectoryTrees WHERE {ModifierParameter.ID}=#{ModifierParameter.ID}";

					deleteDirectoryCommand = command;
				}

				return deleteDirectoryCommand;
			}
		}

		/// <summary>
		/// Returns the cached Items insert filled from syncFile; the statement writes the literal 0
		/// into the Type column for every row it inserts.
		/// </summary>
		public IDbCommand CreateFile(
			SyncFile syncFile)
		{
			var command = CreateFileCommand;
			SetParameters(syncFile, command);

			return command;
		}

		private IDbCommand CreateFileCommand
		{
			get
			{
				if (createFileCommand == null)
				{
					var command = connection.CreateCommand();
					// Columns take the shared parameter names. parentId fills FilerId, cloudFileId
					// fills CloudId, active fills State, and syncState fills ExtraInfo.
					// cloudMovedParentId and cloudMovedName fill CloudFilerId and CloudName, and
					// oldParentId fills OldFilerId.
					command.CommandText = @"
								INSERT INTO Items (
									Type,
									FilerId,
									CloudId,
									VersionId,
									CloudVersionId,
									Name,
									Hash,
									CloudHash,
									DownloadingHash,
									Length,
									CloudLength,

									CreationTimeUtc,
									LastWriteTimeUtc,
									LastAccessUtc,
									LastSyncErrorTimeUtc,
									CloudLastWriteTimeUtc,

									State,
									ETag,
									ExtraInfo,
                                    CantChangeReason,
									DateAddedUtc,
									CloudDateAddedUtc,

									OldName,
									OldFilerId,
									Favorite,
                                    ReplacedItemId,

                                    CloudFilerId,
                                    CloudName,

									Attributes,
									ChangeTimeUtc,
                                    LockStartDateUtc,
                                    LockExpiresAtUtc,
                                    LockOwnerUserId,
                                    LockOwnerDeviceId,
                                    LockOwnerApplicationId,
                                    LockOwnerApplicationName
								)
								VALUES(
									0,
									#parentId,
									#cloudFileId,
									#versionId,
									#cloudVersionId,
									#name,
									#hash,
									#cloudHash,
									#downloadingHash,
									#length,
									#cloudLength,

									#creationTimeUtc,
									#lastWriteTimeUtc,
									#lastAccessTimeUtc,
									#lastSyncErrorTimeUtc,
									#cloudLastWriteTimeUtc,

									#active,
									#eTag,
									#syncState,
                                    #cantChangeReason,
									#dateAddedUtc,
									#cloudDateAddedUtc,

									#oldName,
									#oldParentId,
									#favorite,
                                    #replacedFileId,

                                    #cloudMovedParentId,
                                    #cloudMovedName,

									#attributes,
									#changeTimeUtc,
                                    #lockStartDateUtc,
                                    #lockExpiresAtUtc,
                                    #lockOwnerUserId,
                                    #lockOwnerDeviceId,
                                    #lockOwnerAppId,
                                    #lockOwnerAppName
								)
					";

					createFileCommand = command;
				}

				return createFileCommand;
			}
		}

		/// <summary>
		/// Sets the row key from syncFile.id and then every column, on the one cached Items update
		/// command.
		/// </summary>
		public IDbCommand UpdateFile(
			SyncFile syncFile)
		{
			var command = UpdateFileCommand;

			SetParameter(command, ModifierParameter.ID, syncFile.id);
			SetParameters(syncFile, command);

			return command;
		}

		private IDbCommand UpdateFileCommand
		{
			get
			{
				if (updateFileCommand == null)
				{
					var command = connection.CreateCommand();


					// Pairs columns with parameters the same way as the file insert, so one
					// SetParameters(SyncFile, ...) call serves both statements; the Type column is
					// not written here.
					command.CommandText = $@"
						UPDATE Items SET
							FilerId=#{ModifierParameter.ParentId},
							CloudId=#{ModifierParameter.CloudFileId},
							VersionId=#{ModifierParameter.VersionId},
							CloudVersionId=#{ModifierParameter.CloudVersionId},
							Name=#{ModifierParameter.Name},
							Hash=#{ModifierParameter.Hash},
							CloudHash=#{ModifierParameter.CloudHash},
							DownloadingHash=#{ModifierParameter.DownloadingHash},
							Length=#{ModifierParameter.Length},
							CloudLength=#{ModifierParameter.CloudLength},
								
							CreationTimeUtc=#{ModifierParameter.CreationTimeUtc},
							LastWriteTimeUtc=#{ModifierParameter.LastWriteTimeUtc},
							LastAccessUtc=#{ModifierParameter.LastAccessTimeUtc},
							LastSyncErrorTimeUtc=#{ModifierParameter.LastSyncErrorTimeUtc},
							CloudLastWriteTimeUtc=#{ModifierParameter.CloudLastWriteTimeUtc},
								
							State=#{ModifierParameter.Active},
							ETag=#{ModifierParameter.ETag},
							ExtraInfo=#{ModifierParameter.SyncState},
                            CantChangeReason=#{ModifierParameter.CantChangeReason},
							DateAddedUtc=#{ModifierParameter.DateAddedUtc},
							CloudDateAddedUtc=#{ModifierParameter.CloudDateAddedUtc},

                            OldName=#{ModifierParameter.OldName},
                            OldFilerId=#{ModifierParameter.OldParentId},
                            Favorite=#{ModifierParameter.Favorite},
                            ReplacedItemId=#{ModifierParameter.ReplacedFileId},

                            CloudFilerId = #{ModifierParameter.CloudMovedParentId},
                            CloudName = #{ModifierParameter.CloudMovedName},

                            Attributes = #{ModifierParameter.Attributes},
                            ChangeTimeUtc = #{ModifierParameter.ChangeTimeUtc},

                            LockStartDateUtc = #{ModifierParameter.LockStartDateUtc},
                            LockExpiresAtUtc = #{ModifierParameter.LockExpiresAtUtc},
                            LockOwnerUserId = #{ModifierParameter.LockOwnerUserId},
                            LockOwnerDeviceId = #{ModifierParameter.LockOwnerDeviceId},
                            LockOwnerApplicationId = #{ModifierParameter.LockOwnerAppId},
                            LockOwnerApplicationName = #{ModifierParameter.LockOwnerAppName}
						WHERE ID=#{ModifierParameter.ID}
			";

					updateFileCommand = command;
				}

				return updateFileCommand;
			}
		}

		/// <summary>
		/// Sets only the ID parameter; as with the other methods, the returned command is the same
		/// instance on every call.
		/// </summary>
		public IDbCommand DeleteFile(
			long fileId)
		{
			var command = DeleteFileCommand;

			SetParameter(command, ModifierParameter.ID, fileId);


			return command;
		}

		private IDbCommand DeleteFileCommand
		{
			get
			{
				if (deleteFileCommand == null)
				{
					var command = connection.CreateCommand();
					command.CommandText = $"DELETE FROM Items WHERE {ModifierParameter.ID}=#{ModifierParameter.ID}";

					deleteFileCommand = command;
				}

				return deleteFileCommand;
			}
		}

		/// <summary>
		/// Writes every directory column into the command's parameters, creating any not yet
		/// present. Both the insert and the update use this method, so both statements take the
		/// same set of names. Enum fields are cast to byte so their numeric value is stored, and
		/// times are stored as DateTime ticks rather than as date values.
		/// </summary>
		private void SetParameters(
			SyncDir syncDir,
			IDbCommand command)
		{
			var commandParams = commandParameters[command];

			commandParams[ModifierParameter.CloudFolderId].Value = syncDir.cloudFolderId.OrDBNull();
			commandParams[ModifierParameter.ParentId].Value = syncDir.parentId.OrDBNull();
			commandParams[ModifierParameter.Name].Value = syncDir.name;
			commandParams[ModifierParameter.Active].Value = (byte)syncDir.active;
			commandParams[ModifierParameter.SyncPointId].Value = syncDir.syncPointId;
			commandParams[ModifierParameter.RegionalOrchestrationId].Value = syncDir.regionalOrchestrationId;
			commandParams[ModifierParameter.SyncState].Value = (byte)syncDir.syncDirState;
			// A present reason is stored as an int taken from its byte value: a reason whose
			// underlying byte is 2 is written as the int 2. An absent reason becomes DBNull.Value.
			commandParams[ModifierParameter.CantChangeReason].Value = syncDir.cantChangeDirReason.HasValue ? (object)(int)(byte)syncDir.cantChangeDirReason.Value : DBNull.Value;
			commandParams[ModifierParameter.MetaDataRecoveryReason].Value = (int?)(byte?)syncDir.metaDataRecoveryReason;

			commandParams[ModifierParameter.OldName].Value = syncDir.oldName;
			commandParams[ModifierParameter.OldParentId].Value = syncDir.oldParentId.OrDBNull();
			commandParams[ModifierParameter.Favorite].Value = (byte)syncDir.favorite;

			commandParams[ModifierParameter.CloudMovedParentId].Value = syncDir.cloudMovedParentId.OrDBNull();
			commandParams[ModifierParameter.CloudMovedName].Value = syncDir.cloudMovedName.OrDBNull();

			// Creation time is always written as raw ticks, with no null branch. A time one second
			// later gives a value 10,000,000 larger. The other times may be absent and go through
			// TicksOrDBNull.
			commandParams[ModifierParameter.CreationTimeUtc].Value = syncDir.creationTimeUtc.Ticks;
			commandParams[ModifierParameter.LastWriteTimeUtc].Value = syncDir.lastWriteTimeUtc.TicksOrDBNull();
			commandParams[ModifierParameter.Attributes].Value = syncDir.attributes;

			commandParams[ModifierParameter.LastSyncErrorTimeUtc].Value = syncDir.lastSyncErrorTimeUtc.TicksOrDBNull();
			commandParams[ModifierParameter.LastAccessTimeUtc].Value = syncDir.lastAccessTimeUtc.TicksOrDBNull();
			commandParams[ModifierParameter.ChangeTimeUtc].Value = syncDir.changeTimeUtc.TicksOrDBNull();
		}

		/// <summary>
		/// File counterpart of the directory method, used by both CreateFile and UpdateFile to fill
		/// every Items column except the key and Type.
		/// </summary>
		private void SetParameters(
			SyncFile syncFile,
			IDbCommand command)
		{
			var commandParams = commandParameters[command];

			// parentId is written as it is, without the OrDBNull call used for the ids that
			// follow.
			commandParams[ModifierParameter.ParentId].Value = syncFile.parentId;
			commandParams[ModifierParameter.CloudFileId].Value = syncFile.cloudFileId.OrDBNull();
			commandParams[ModifierParameter.VersionId].Value = syncFile.versionId.OrDBNull();
			commandParams[ModifierParameter.CloudVersionId].Value = syncFile.cloudVersionId.OrDBNull();
			commandParams[ModifierParameter.Name].Value = syncFile.name;
			commandParams[ModifierParameter.Hash].Value = syncFile.hash;
			commandParams[ModifierParameter.CloudHash].Value = syncFile.cloudHash;
			commandParams[ModifierParameter.DownloadingHash].Value = syncFile.downloadingHash;
			commandParams[ModifierParameter.Length].Value = syncFile.length.OrDBNull();
			commandParams[ModifierParameter.CloudLength].Value = syncFile.cloudLength.OrDBNull();

			commandParams[ModifierParameter.CreationTimeUtc].Value = syncFile.creationTimeUtc.Ticks;
			commandParams[ModifierParameter.LastWriteTimeUtc].Value = syncFile.lastWriteTimeUtc.TicksOrDBNull();
			commandParams[ModifierParameter.LastAccessTimeUtc].Value = syncFile.lastAccessTimeUtc.TicksOrDBNull();
			commandParams[ModifierParameter.LastSyncErrorTimeUtc].Value = syncFile.lastSyncErrorTimeUtc.TicksOrDBNull();
			commandParams[ModifierParameter.CloudLastWriteTimeUtc].Value = syncFile.cloudLastWriteTimeUtc.TicksOrDBNull();

			commandParams[ModifierParameter.Active].Value = (byte)syncFile.active;
			commandParams[ModifierParameter.ETag].Value = syncFile.eTag.OrDBNull();
			commandParams[ModifierParameter.SyncState].Value = (byte)syncFile.syncState;
			// The reason is cast to a nullable byte first, so its numeric value, or null when
			// absent, is what OrDBNull receives.
			commandParams[ModifierParameter.CantChangeReason].Value = ((byte?)syncFile.cantChangeReason).OrDBNull();
			commandParams[ModifierParameter.DateAddedUtc].Value = syncFile.dateAddedUtc.TicksOrDBNull();
			commandParams[ModifierParameter.CloudDateAddedUtc].Value = syncFile.cloudDateAddedUtc.TicksOrDBNull();

			commandParams[ModifierParameter.OldName].Value = syncFile.oldName;
			commandParams[ModifierParameter.OldParentId].Value = syncFile.oldParentId.OrDBNull();
			commandParams[ModifierParameter.Favorite].Value = (byte)syncFile.favorite;
			commandParams[ModifierParameter.ReplacedFileId].Value = syncFile.replacedFileId.OrDBNull();

			commandParams[ModifierParameter.CloudMovedParentId].Value = syncFile.cloudMovedParentId.OrDBNull();
			commandParams[ModifierParameter.CloudMovedName].Value = syncFile.cloudMovedName.OrDBNull();

			commandParams[ModifierParameter.Attributes].Value = syncFile.attributes;
			commandParams[ModifierParameter.ChangeTimeUtc].Value = syncFile.changeTimeUtc.TicksOrDBNull();

			// Lock times are stored as ticks like the other times. The owner ids go through
			// GuidAsStringOrDBNull, while the owner name is written unchanged.
			commandParams[ModifierParameter.LockStartDateUtc].Value = syncFile.lockStartDateUtc.TicksOrDBNull();
			commandParams[ModifierParameter.LockExpiresAtUtc].Value = syncFile.lockExpiresAtUtc.TicksOrDBNull();
			commandParams[ModifierParameter.LockOwnerUserId].Value = syncFile.lockOwnerUserId.GuidAsStringOrDBNull();
			commandParams[ModifierParameter.LockOwnerDeviceId].Value = syncFile.lockOwnerDeviceId.GuidAsStringOrDBNull();
			commandParams[ModifierParameter.LockOwnerAppId].Value = syncFile.lockOwnerAppId.GuidAsStringOrDBNull();
			commandParams[ModifierParameter.LockOwnerAppName].Value = syncFile.lockOwnerAppName;
		}

		/// <summary>
		/// Sets one named value, adding the parameter to the command the first time that name is
		/// used; UpdateDirectory, DeleteDirectory, UpdateFile and DeleteFile use it for the row ID.
		/// </summary>
		private void SetParameter(
			IDbCommand command,
			string parameterName,
			object value)
		{
			var commandParams = commandParameters[command];
			commandParams[parameterName].Value = value;
		}

		/// <summary>
		/// Filled in lazily by the matching properties. Null means that kind of command has not
		/// been requested yet, which is what Dispose checks.
		/// </summary>
		private IDbCommand createDirectoryCommand;
		private IDbCommand updateDirectoryCommand;
		private IDbCommand deleteDirectoryCommand;
		private IDbCommand createFileCommand;
		private IDbCommand updateFileCommand;
		private IDbCommand deleteFileCommand;

		/// <summary>
		/// Disposes only the commands that were created. The fields are not cleared, so a later
		/// call would hand back a disposed command and the instance should not be used afterward.
		/// The connection is not touched.
		/// </summary>
		public void Dispose()
		{
			if (createDirectoryCommand != null)
			{
				createDirectoryCommand.Dispose();
			}

			if (updateDirectoryCommand != null)
			{
				updateDirectoryCommand.Dispose();
			}

			if (deleteDirectoryCommand != null)
			{
				deleteDirectoryCommand.Dispose();
			}

			if (createFileCommand != null)
			{
				createFileCommand.Dispose();
			}

			if (updateFileCommand != null)
			{
				updateFileCommand.Dispose();
			}

			if (deleteFileCommand != null)
			{
				deleteFileCommand.Dispose();
			}
		}
	}
}
