using System;
using System.IO;
using log4net;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// State kept in one file: Load hands the file's content to a reader, Save writes new content
    /// through a temporary file that then takes the file's place, so a crash while saving leaves
    /// the old content whole.
    /// </summary>
    public class PersistedStateInFile
    {
        private const string TEMPORARY_EXTENSION = ".tmp";

        private readonly string path;
        private readonly ILog log;
        private readonly string loadErrorMessage;
        private readonly ServiceLocator serviceLocator;

        public PersistedStateInFile(string path, ILog log, string loadErrorMessage, ServiceLocator serviceLocator)
        {
            this.path = path;
            this.log = log;
            this.loadErrorMessage = loadErrorMessage;
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Does nothing when the file is not there. A reader that throws is logged with the load
        /// error message and the state stays as the reader left it.
        /// </summary>
        public void Load(Action<Stream> read)
        {
            if (!File.Exists(this.path))
            {
                return;
            }
            try
            {
                using (var stream = File.Open(this.path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    read(stream);
                }
            }
            catch (Exception ex)
            {
                this.log.Error(this.loadErrorMessage + " " + this.path, ex);
            }
        }

        public void Save(Action<Stream> write)
        {
            var directory = Path.GetDirectoryName(this.path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            var temporaryPath = this.path + TEMPORARY_EXTENSION;
            using (var stream = File.Open(temporaryPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                write(stream);
            }
            if (File.Exists(this.path))
            {
                File.Delete(this.path);
            }
            File.Move(temporaryPath, this.path);
        }
    }
}
