/*
 * Exception carrying a path, with its message built by inserting that path into the
 * Resources.FileUploadingException format string.
 */
using System;

namespace Dordalor.Client.Service
{
    using Resources = Dordalor.Client.Properties.Resources;
    public class FileUploadingException : Exception
    {
        private readonly string path;

        public FileUploadingException(string path) : base(String.Format(Resources.FileUploadingException, path))
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }
    }
}
