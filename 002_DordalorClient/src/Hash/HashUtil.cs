using System;
using System.Security.Cryptography;
using System.Threading;
using log4net;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Hash
{
    public class HashUtil : IHashUtil, IInitializable
    {
        /// <summary>
        /// Each block is followed by a sleep of this many times the time spent hashing it.
        /// </summary>
        public const long DELAY_MULTIPLIER = 3;
        static private readonly ILog log = LogManager.GetLogger(typeof(HashUtil));

        private ServiceLocator serviceLocator;
        private SHA256 oldSha256;

        /// <summary>
        /// A null hash yields an empty string. Otherwise each byte is appended in order with the
        /// same format.
        /// </summary>
        static public string GetString(byte[] hash)
        {
            if (hash == null)
                return string.Empty;

            System.Text.StringBuilder builder = new System.Text.StringBuilder(64);
            foreach (byte b in hash)
            {
                builder.Append(b.ToString(g.awv.lxz()));
            }

            return builder.ToString();
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public HashStatus TryHash(
            IFileAdapter fileAdapter,
            long length,
            Func<bool> continueHashing,
            out Sha256Hash hash)
        {
            // Every early return leaves this value in hash. Only the success path replaces it.
            hash = Sha256Hash.ZERO_LENGTH_FILE;

            // Takes the cached hasher and leaves null in its place, so concurrent calls never
            // share an instance. A call that finds null builds its own.
            SHA256 sha256 = Interlocked.Exchange(ref oldSha256, null);
            try
            {
                if (sha256 == null)
                {
                    sha256 = serviceLocator.Hash.ConstructHasher();
                }
                
                var openFileFlags = System.IO.FileMode.Open;
                var streamAccess = System.IO.FileAccess.Read;
                // Sharing read, write and delete keeps hashing from locking the user out of the
                // file. Changes made meanwhile surface as the length check below or as
                // FileChangedWhileReadingException.
                var streamShare = System.IO.FileShare.Read | System.IO.FileShare.Write | System.IO.FileShare.Delete;
                System.IO.Stream stream;
                try
                {
                    stream = fileAdapter.GetStream(openFileFlags, streamAccess, streamShare);
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    log.Warn(string.Format(g.awv.lxb(), fileAdapter.SyncPath), ex);
                    return HashStatus.Failed;
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    // file permissions may not allow us to open the stream during this point.
                    // We may loose the ability to open the file.  When that happens, the code falls
                    // to the empty hash which matches the cloud's hash.  We will not download the file because:
                    // 1) if it is the cloud version, the file properties will already be updated and we will not DL (AddObject)
                    // 2) it is in conflict
                    // That either way, things will not get rehashed.
                    log.Warn(string.Format(g.awv.lxb(), fileAdapter.SyncPath), ex);
                    // Denied access is reported as FailedNeedRetry, unlike the Failed returned for
                    // a missing file.
                    return HashStatus.FailedNeedRetry;
                }
                using (stream)
                {
                    // A reused instance may hold state from an earlier call that returned partway
                    // through a file, so it is reset first.
                    sha256.Initialize();

                    long totalProcessed = 0;
                    byte[] buffer = new byte[fileAdapter.BufferSize];
                    while (totalProcessed < length)
                    {
                        // Checked before every block, so a cancellation takes effect within one
                        // buffer.
                        if (!continueHashing())
                        {
                            log.Warn(g.awv.lya());
                            return HashStatus.Failed;
                        }

                        // Blocks here while hashing is paused, checked once per buffer.
                        serviceLocator.Threading.Pauser.BlockWhilePaused(null);

                        int processed;
                        try
                        {
                            processed = stream.Read(buffer, 0, buffer.Length);
                        }
                        catch (Drive.FileChangedWhileReadingException ex)
                        {
                            // The file that is being hashed was changed while we were hashing. 
                            // The file will be re-hashed by 'changed file hash'.
                            // No further error handling/logging is required here.
                            log.WarnFormat(g.awv.lyb(), ex.Message);
                            return HashStatus.Failed;
                        }
                        totalProcessed += processed;
                        // Fails if the file's size differs from the expected length, or if a read
                        // returns nothing before length bytes have been seen.
                        if ((stream.Length != length) || ((processed == 0) && (totalProcessed < length)))
                        {
                            log.WarnFormat(g.awv.lyc(), length, stream.Length);
                            return HashStatus.Failed;
                        }

                        DateTime readEndTime = serviceLocator.GetUtcNow();

                        // Since the stream length equals length, the read that reaches length is
                        // the last one. That block goes through TransformFinalBlock so sha256.Hash
                        // becomes available.
                        if (totalProcessed == length)
                        {
                            sha256.TransformFinalBlock(buffer, 0, processed);
                        }
                        else
                        {
                            sha256.TransformBlock(buffer, 0, processed, null, 0);
                        }

                        // Sleep to address potentially high I/O on customer machines
                        // The time sleeping is 3 times longer than we spent hashing the block.
                        // This makes hashing significantly slower, but keep us from interfering with presumably more important 
                        // customer work (like saving large 2xUHD files or accessing large 2xUHD files)
                        var sleepDuration = TimeSpan.FromTicks((serviceLocator.GetUtcNow() - readEndTime).Ticks * DELAY_MULTIPLIER);
                        serviceLocator.Threading.Sleeper.Sleep(sleepDuration);
                    }
                    // A zero-length file keeps ZERO_LENGTH_FILE, as Hasher gives it.
                    if (totalProcessed == 0)
                    {
                        return HashStatus.Succeeded;
                    }
                    hash = Sha256Hash.FromBytes(sha256.Hash);
                    return HashStatus.Succeeded;
                }
            }
            finally
            {
                // Puts this hasher back in the cache and disposes whatever another call cached
                // meanwhile, so at most one instance is kept.
                sha256 = Interlocked.Exchange(ref oldSha256, sha256);
                try
                {
                    if (sha256 != null)
                        sha256.Dispose();
                }
                catch (Exception e)
                {
                    log.Error(g.awv.lyd(), e);
                }
            }
        }
    }
}
