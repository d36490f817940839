/*
 * Immutable message naming a path and two sets of exclusions, one to remove and one to keep. The
 * constructor rejects missing arguments and copies both sequences into arrays, so later changes to
 * the caller's collections do not reach the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Exclude;

namespace Dordalor.Client.Service
{
    public class IncludePathMessage
    {
        private readonly Exclusion[] exclusionsToRemove;
        private readonly Exclusion[] remainingExclusions;

        public IncludePathMessage(string path, IEnumerable<Exclusion> exclusionsToRemove, IEnumerable<Exclusion> remainingExclusions)
        {
            // An empty path is rejected too, though with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException(nameof(path));
            }
            if (exclusionsToRemove == null)
            {
                throw new ArgumentNullException(nameof(exclusionsToRemove));
            }
            if (remainingExclusions == null)
            {
                throw new ArgumentNullException(nameof(remainingExclusions));
            }
            Path = path;
            // ToArray runs a lazy sequence once, here, so any failure inside it surfaces in the
            // constructor.
            this.exclusionsToRemove = exclusionsToRemove.ToArray();
            this.remainingExclusions = remainingExclusions.ToArray();
        }

        public string Path { get; }
        public IEnumerable<Exclusion> ExclusionsToRemove { get { return exclusionsToRemove.Enumerate(); } }
        public IEnumerable<Exclusion> RemainingExclusions { get { return remainingExclusions.Enumerate(); } }
    }
}
