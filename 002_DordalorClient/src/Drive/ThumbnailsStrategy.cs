/*
 * Decides from a file's extension whether a thumbnail can be requested for it. Image extensions
 * are read from the registry settings in Initialize, which must run before HasSupportedImageType
 * or SupportsThumbnail because imageTypes is null until then. Office extensions are a fixed set
 * that counts only while the registry flag for office thumbnails is on. Both checks ignore case,
 * so ".JPG" matches ".jpg".
 */
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Drive
{
    public class ThumbnailsStrategy : IThumbnailsStrategy, IInitializable
    {
        private static log4net.ILog log = LogManager.GetLogger(typeof(ThumbnailsStrategy));
        public const string DEFAULT_SUPPORTED_IMAGE_FILES = ".jpg, .jpeg, .png, .gif";
        private readonly IEnumerable<string> officeTypes;
        private IEnumerable<string> imageTypes;
        private ServiceLocator serviceLocator;

        public ThumbnailsStrategy()
        {
            officeTypes = new HashSet<string>{".ppt", 
                                              ".pptx",
                                              ".pps",
                                              ".doc",
                                              ".docx",
                                              ".xlsx",
                                              ".xls",
                                              ".xlsr",
                                              ".xlt",
                                              ".xltx",
                                              };
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // ToList takes a snapshot, so the list stays fixed after Initialize even if the
            // setting changes.
            imageTypes = serviceLocator.Settings.RegistrySettings.SupportedImageFilesFromThumbnailApi.ToList();
            log.Info($"Using supported image files for previews: {imageTypes.Join(", ")}");
        }

        public bool HasSupportedOfficeType(string fileExtension) => officeTypes.Contains(fileExtension, StringComparer.OrdinalIgnoreCase);
        public bool HasSupportedImageType(string fileExtension) => imageTypes.Contains(fileExtension, StringComparer.OrdinalIgnoreCase);


        public bool SupportsThumbnail(TrackedFile trackedFile)
        {

            if (trackedFile == null)
            {
                // A null file is rejected with ArgumentException rather than treated as
                // unsupported.
                throw new ArgumentException("Only TrackedFile can have relationship with preview.");
            }

            string fileExtension = trackedFile.SyncPath.GetExtension();

            // Images need no flag: ".png" returns true here whatever the office flag is, provided
            // it is in the registry list.
            if (HasSupportedImageType(fileExtension))
            {
                return true;
            }

            // ".docx" returns true only with IsThumbnailsForOfficeFilesEnabled set; with the flag
            // off the method falls through to false.
            if (HasSupportedOfficeType(fileExtension) 
                && serviceLocator.Settings.RegistrySettings.IsThumbnailsForOfficeFilesEnabled)
            {
                return true;
            }

            return false;
        }
    }
}
