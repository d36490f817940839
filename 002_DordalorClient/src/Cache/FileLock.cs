/*
 * A value object for a lock on a file: start and expiry times plus an owner that is either a
 * user's device or an application. The main constructor enforces who may own a lock, and a second
 * constructor adapts the REST form. GetOrigin classifies the owner against the user and machine
 * ids in the local registry settings. ToLogString uses that classification to build a readable
 * line with local times.
 */
using System;
using log4net;
using Dordalor.Client.Bandwidth;

namespace Dordalor.Client.Cache
{
    public class FileLock
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileLock));

        /// <summary>
        /// GetOrigin compares the app id with this value to tell Office Online locks apart from
        /// other application locks.
        /// </summary>
        public static readonly Guid OFFICE_ONLINE_APPLICATION_ID = new Guid("FF6B23D0-A6B1-4112-831C-F193011E296C");

        /// <summary>
        /// Exactly one of device id and app id must be given. A device id needs a user id, and an
        /// app id needs a non-empty app name; a user id together with an app id is accepted. For
        /// example, (user, device) and (app, name) pass, while a device id alone throws
        /// ArgumentNullException for ownerUserId.
        /// </summary>
        public FileLock(
            DateTime startDateUtc,
            DateTime expiresAtUtc,
            Guid? ownerUserId = null,
            Guid? ownerDeviceId = null,
            Guid? ownerAppId = null,
            string ownerAppName = null)
        {
            if (ownerDeviceId == null && ownerAppId == null) 
            {
                throw new ArgumentException("Either ownerDeviceId or ownerAppId has to be supplied.");
            }

            if (ownerDeviceId != null && ownerAppId != null)
            {
                throw new ArgumentException("Cannot supply both ownerDeviceId or ownerAppId at the same time.");
            }

            if (ownerUserId == null && ownerDeviceId != null)
            {
                throw new ArgumentNullException("ownerUserId", "Cannot supply ownerDeviceId without also supplying ownerUserId.");
            }

            if (String.IsNullOrEmpty(ownerAppName) && ownerAppId != null)
            {
                throw new ArgumentNullException("ownerAppName", "Cannot supply ownerAppId without also supplying ownerAppName.");
            }

            this.StartDateUtc = startDateUtc;
            this.ExpiresAtUtc = expiresAtUtc;
            this.OwnerUserId = ownerUserId;
            this.OwnerDeviceId = ownerDeviceId;
            this.OwnerAppId = ownerAppId;
            this.OwnerAppName = ownerAppName;
        }

        /// <summary>
        /// The lock as the cloud returns it: the owner device's user, device, and app come from
        /// the nested records when they are present.
        /// </summary>
        public FileLock(Rest.FileLock restFileLock)
            : this(restFileLock.StartDateUtc, restFileLock.ExpiresAtUtc, restFileLock.OwnerUser?.Id,
                restFileLock.OwnerDevice?.Id, restFileLock.OwnerApp?.Id, restFileLock.OwnerApp?.Name)
        {
        }

        public DateTime StartDateUtc
        {
            get;
            private set;
        }

        public DateTime ExpiresAtUtc
        {
            get;
            private set;
        }

        public Guid? OwnerUserId
        {
            get;
            private set;
        }

        public Guid? OwnerDeviceId
        {
            get;
            private set;
        }

        public Guid? OwnerAppId
        {
            get;
            private set;
        }

        public string OwnerAppName
        {
            get;
            private set;
        }

        /// <summary>
        /// All six fields must match. DateTime equality compares ticks only.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            FileLock other = obj as FileLock;
            // The cast to object makes this null check bypass the overloaded == operator, which
            // would otherwise be called here.
            if ((object)other == null)
            {
                return false;
            }

            return this.StartDateUtc == other.StartDateUtc 
                && this.ExpiresAtUtc == other.ExpiresAtUtc 
                && this.OwnerUserId == other.OwnerUserId
                && this.OwnerDeviceId == other.OwnerDeviceId
                && this.OwnerAppId == other.OwnerAppId
                && this.OwnerAppName == other.OwnerAppName;
        }

        public override int GetHashCode()
        {
            // Hashes only the dates. Equal locks always share their dates, so the hash stays
            // consistent with Equals, though locks with different owners can collide.
            return (this.StartDateUtc, this.ExpiresAtUtc).GetHashCode();
        }

        /// <summary>
        /// The reference and object-cast checks handle nulls without re-entering this operator;
        /// then the comparison is handed to Equals.
        /// </summary>
        public static bool operator ==(FileLock x, FileLock y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if ((object)x == null || (object)y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        public static bool operator !=(FileLock x, FileLock y)
        {
            return !(x == y);
        }

        public override string ToString()
        {
            // Without an app id the user and device are shown; with one, the app name and id are
            // shown.
            if (!this.OwnerAppId.HasValue)
            {
                return string.Format("[FileLock: StartDateUtc={0}, ExpiresAtUtc={1}, OwnerUserId={2}, OwnerDeviceId={3}]", this.StartDateUtc, this.ExpiresAtUtc, this.OwnerUserId, this.OwnerDeviceId);
            }
            else
            {
                return string.Format("[FileLock: StartDateUtc={0}, ExpiresAtUtc={1}, OwnerAppName={2}, OwnerAppId={3}]", this.StartDateUtc, this.ExpiresAtUtc, this.OwnerAppName, this.OwnerAppId);
            }
        }

        public string ToLogString(ServiceLocator serviceLocator)
        {
            var lockOwner = this.GetOrigin(serviceLocator);
            // Times are converted to local time for display.
            return string.Format("{0} - {1} ({2})", this.StartDateUtc.ToLocalTime(), this.ExpiresAtUtc.ToLocalTime(), GetLockOwnerDescription(lockOwner));
        }

        private string GetLockOwnerDescription(FileLockOrigin lockOwner)
        {
            switch (lockOwner)
            {
                case FileLockOrigin.MeOnThisDevice:
                    return MessageStrings.CurrentDevice;

                case FileLockOrigin.MeOnOtherDevice:
                    return string.Format(MessageStrings.AnotherDeviceCurrentUserFormat, this.OwnerDeviceId);

                case FileLockOrigin.OfficeOnline:
                    return MessageStrings.OfficeOnline;

                case FileLockOrigin.OtherUser:
                    return string.Format(MessageStrings.OtherUserFormat, this.OwnerUserId, this.OwnerDeviceId);

                case FileLockOrigin.OtherApplication:
                    return string.Format(MessageStrings.OtherApplicationFormat, this.OwnerAppName, this.OwnerAppId);

                // An unlisted origin logs an error and breaks into an attached debugger, but still
                // returns text so logging can go on.
                default:
                    log.Error(string.Format(MessageStrings.UnknownOrigin, lockOwner, MessageStrings.ThisIsProbablyABug));

                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }

                    return string.Format(MessageStrings.Unknown, lockOwner);
            }
        }

        /// <summary>
        /// A user id decides between this user and another user; for this user, the device id is
        /// then compared with the machine id. Locks without a user id are Office Online when the
        /// app id equals OFFICE_ONLINE_APPLICATION_ID, and another application otherwise. For
        /// example, the same user with a different device id gives MeOnOtherDevice.
        /// </summary>
        public FileLockOrigin GetOrigin(ServiceLocator serviceLocator)
        {
            // If the lock belongs to an user, make sure that it is not from *this* machine.
            if (this.OwnerUserId != null)
            {
                var myUserId = serviceLocator.Settings.RegistrySettings.UserId;
                if ((Guid)OwnerUserId == myUserId)
                {
                    // Lock that comes from a different machine owned by this user.
                    if (OwnerDeviceId != serviceLocator.Settings.RegistrySettings.MachineId)
                    {
                        return FileLockOrigin.MeOnOtherDevice;
                    }
                    else
                    {
                        return FileLockOrigin.MeOnThisDevice;
                    }
                }
                else
                {
                    return FileLockOrigin.OtherUser;
                }
            }

            // Otherwise, scan for the application.
            if (this.OwnerAppId != OFFICE_ONLINE_APPLICATION_ID)
            {
                return FileLockOrigin.OtherApplication;
            }
            else
            {
                return FileLockOrigin.OfficeOnline;
            }
        }
    }
}
