using System;
using Dordalor.Client.IO;

namespace Dordalor.Client.Hash
{
    /// <summary>
    /// Hashes a local file: reads length bytes through the adapter while continueHashing says so,
    /// and reports how it went.
    /// </summary>
    public interface IHashUtil
    {
        HashStatus TryHash(IFileAdapter fileAdapter, long length, Func<bool> continueHashing, out Sha256Hash hash);
    }
}
