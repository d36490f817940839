/*
 * Exception carrying a path, whose message inserts that path into the
 * Resources.NotPartOfASyncPointException format string; Path returns the same value.
 */
using System;

namespace Dordalor.Client.Service
{
    using Resources = Dordalor.Client.Properties.Resources;
    public class NotPartOfASyncPointException : Exception
    {
        private readonly string path;

        public NotPartOfASyncPointException(string path) : base(String.Format(Resources.NotPartOfASyncPointException, path))
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }
    }
}
