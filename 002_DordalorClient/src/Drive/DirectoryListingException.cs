/*
 * Exception that carries a DirectoryListingResult alongside the usual message and inner exception,
 * so a handler can branch on the listing outcome. Its three constructors mirror those of
 * Exception, and each one stores the result.
 */
using System;

namespace Dordalor.Client.Drive
{
    public class DirectoryListingException : Exception
    {
        public DirectoryListingException(DirectoryListingResult directoryListingResult)
        {
            DirectoryListingResult = directoryListingResult;
        }

        public DirectoryListingException(DirectoryListingResult directoryListingResult, string message) : base(message)
        {
            DirectoryListingResult = directoryListingResult;
        }

        public DirectoryListingException(DirectoryListingResult directoryListingResult, string message,
            Exception innerException) : base(message, innerException)
        {
            DirectoryListingResult = directoryListingResult;
        }

        public DirectoryListingResult DirectoryListingResult { get; }
    }
}
