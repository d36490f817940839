/*
 * Folder to scan, given by its path and whether to recurse.
 */
using System;
using log4net;
using Dordalor.Client.IO;

namespace Dordalor.Client
{
    public interface IScanFolder : IEquatable<IScanFolder>
    {
        string Path { get; }
        bool Recurse { get; }
    }
}
