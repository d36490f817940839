/*
 * Holds three filter selections (folder, computer and shared), each defaulting to All, and moves
 * them to and from a user-settings object. Export writes null for a selection equal to its default
 * and its int value otherwise. Import overwrites only the selections whose stored value is
 * non-null, so a round trip stores just the non-default choices. Equality and the hash cover
 * exactly these three selections.
 */
using System;
using Dordalor.Client.UI.WPF.ViewModel.ManageFolders;

namespace Dordalor.Client.UI.WPF.Data
{
    internal sealed class ManageFoldersOptions: IEquatable<ManageFoldersOptions>
    {
        #region Construction

        /// <summary>
        /// Builds a fresh instance on every get, so a caller can change the returned object without
        /// affecting later defaults.
        /// </summary>
        public static ManageFoldersOptions Default
        {
            get
            {
                return GetDefault();
            }
        }

        /// <summary>
        /// Single source of default values, which both Reset and Export compare against.
        /// </summary>
        private static ManageFoldersOptions GetDefault()
        {
            return new ManageFoldersOptions
            {
                SelectedFolderOption = FolderOptionFilterType.All,
                SelectedComputerOption = ComputerOptionFilterType.All,
                SelectedSharedOption = SharedOptionFilterType.All
            };
        }

        #endregion

        /// <summary>
        /// Copies the defaults into this instance rather than replacing it, so every existing
        /// reference to it sees the reset values.
        /// </summary>
        public void Reset()
        {
            var defaultValue = GetDefault();
            SelectedFolderOption = defaultValue.SelectedFolderOption;
            SelectedComputerOption = defaultValue.SelectedComputerOption;
            SelectedSharedOption = defaultValue.SelectedSharedOption;
        }

        #region Load and save

        /// <summary>
        /// A null field in settings leaves the current selection untouched, so importing into a
        /// Default instance yields All wherever nothing was stored.
        /// </summary>
        public void Import(Client.UserSettings.ManageFoldersSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            if (settings.SelectedFolderOption.HasValue)
            {
                SelectedFolderOption = (FolderOptionFilterType)settings.SelectedFolderOption.Value;
            }

            if (settings.SelectedComputerOption.HasValue)
            {
                SelectedComputerOption = (ComputerOptionFilterType)settings.SelectedComputerOption.Value;
            }

            if (settings.SelectedSharedOption.HasValue)
            {
                SelectedSharedOption = (SharedOptionFilterType)settings.SelectedSharedOption.Value;
            }
        }

        public void Export(Client.UserSettings.ManageFoldersSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            var defaultValue = GetDefault();
            // Example: SelectedFolderOption of All is stored as null, and any other value is
            // stored as its underlying int.
            settings.SelectedFolderOption = (defaultValue.SelectedFolderOption == SelectedFolderOption) ? null : (int?)SelectedFolderOption;
            settings.SelectedComputerOption = (defaultValue.SelectedComputerOption == SelectedComputerOption) ? null : (int?)SelectedComputerOption;
            settings.SelectedSharedOption = (defaultValue.SelectedSharedOption == SelectedSharedOption) ? null : (int?)SelectedSharedOption;
        }

        #endregion

        public FolderOptionFilterType SelectedFolderOption { get; set; }
        public ComputerOptionFilterType SelectedComputerOption { get; set; }
        public SharedOptionFilterType SelectedSharedOption { get; set; }

        /// <summary>
        /// Two instances are equal when all three selections match; the reference check only
        /// shortcuts that comparison.
        /// </summary>
        public bool Equals(ManageFoldersOptions other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || (SelectedFolderOption == other.SelectedFolderOption) && 
                                                   (SelectedComputerOption == other.SelectedComputerOption) &&
                                                   (SelectedSharedOption == other.SelectedSharedOption);
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns any object that is not a ManageFoldersOptions into null, which the
            // typed Equals answers with false.
            return Equals(obj as ManageFoldersOptions);
        }

        // http://stackoverflow.com/a/263416/18667
        public override int GetHashCode()
        {
            // Each step multiplies the running hash by a fixed multiplier and XORs in the next
            // selection's hash, so the field order affects the result. Unchecked lets the
            // multiplication wrap instead of throwing.
            unchecked
            {
                // The constant exceeds int.MaxValue, so this conversion relies on the unchecked
                // context.
                var hash = (int)2166136261;
                hash = (hash * 16777619) ^ SelectedFolderOption.GetHashCode();
                hash = (hash * 16777619) ^ SelectedComputerOption.GetHashCode();
                hash = (hash * 16777619) ^ SelectedSharedOption.GetHashCode();
                return hash;
            }
        }
    }
}
