using Dordalor.Client.Cache;

namespace Dordalor.Client.Exclude
{
    /// <summary>
    /// One rule that keeps paths out of syncing. A mandatory exclusion comes from the client or the
    /// administrator and the user can't lift it. CanDelete marks files the client may delete along
    /// with their folder (temporary files and the like).
    /// </summary>
    public abstract class Exclusion
    {
        protected readonly ServiceLocator serviceLocator;

        protected Exclusion(ServiceLocator serviceLocator, int id, bool mandatory, bool canDelete)
        {
            this.serviceLocator = serviceLocator;
            Id = id;
            Mandatory = mandatory;
            CanDelete = canDelete;
        }

        public int Id { get; }

        public bool Mandatory { get; }

        public bool CanDelete { get; }

        /// <summary>
        /// A built-in rule of this platform (ExclusionSetBase.ConstructPlatformSpecificBuiltInExclusions),
        /// as opposed to one of the user, the administrator or every platform.
        /// </summary>
        public bool IsPlatformSpecific { get; internal set; }

        public abstract ExclusionType ExclusionType { get; }

        /// <summary>
        /// True when this rule keeps the file or folder at syncPath out of syncing.
        /// </summary>
        public bool Excludes(SyncPath syncPath, bool isDirectory)
        {
            return syncPath != null && IsExcluded(syncPath, isDirectory);
        }

        protected abstract bool IsExcluded(SyncPath syncPath, bool isDirectory);

        /// <summary>
        /// True when both rules exclude the same thing, whatever their ids.
        /// </summary>
        public abstract bool IsSame(Exclusion exclusion);

        public abstract Serialized.Exclusion ToSerialized();

        protected Serialized.Exclusion ToSerialized(string pattern)
        {
            return new Serialized.Exclusion
            {
                Id = Id,
                ExclusionType = ExclusionType,
                Pattern = pattern,
                ExclusionState = Serialized.Exclusion.State.Default
            };
        }

        public override string ToString()
        {
            return string.Format("{0} {1} (Id = {2}{3})", ExclusionType, Pattern, Id, Mandatory ? ", mandatory" : string.Empty);
        }

        /// <summary>
        /// The text of the rule, as shown to the user and stored.
        /// </summary>
        public virtual string Pattern
        {
            get { return string.Empty; }
        }
    }
}
