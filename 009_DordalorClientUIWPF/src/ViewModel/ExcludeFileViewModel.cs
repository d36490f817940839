/*
 * Holds a chosen exclusion mode for one path. When Exclude is called, it maps that mode onto the
 * sync service's exclusion type and asks the service to exclude the path, reporting errors through
 * the service's notification call.
 */
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public sealed class ExcludeFileViewModel : BindableObject, IExcludeFileViewModel
    {
        private readonly UILocator uiLocator;
        private ExcludeFileType excludeFileType;

        public string Path { get; }

        public ExcludeFileViewModel(UILocator uiLocator, string path)
        {
            this.uiLocator = uiLocator;
            this.Path = path;
        }

        public ExcludeFileType ExcludeFileType
        {
            get => this.excludeFileType;
            set => this.SetValue(ref excludeFileType, value, propertyName: nameof(ExcludeFileType));
        }

        public void Exclude()
        {
            // Each of the three modes maps to one exclusion type; any other ExcludeFileType value
            // falls through the switch and nothing is excluded.
            switch (this.ExcludeFileType)
            {
                case ExcludeFileType.FileName:
                    this.uiLocator.SyncService.ExcludeWithErrorNotification(Client.Exclude.ExclusionType.FilesWithSameName, Path);
                    break;
                case ExcludeFileType.FileType:
                    this.uiLocator.SyncService.ExcludeWithErrorNotification(Client.Exclude.ExclusionType.FilesOfSameType, Path);
                    break;
                case ExcludeFileType.FileOnly:
                    this.uiLocator.SyncService.ExcludeWithErrorNotification(Client.Exclude.ExclusionType.IndividualFile, Path);
                    break;
            }
        }
    }
}
