/*
 * Holds the hashing services and the hasher factories that callers reach through the service
 * locator. Objects yields Hasher and then HashUtil, in that order, even when either one is unset.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Hash
{
    public class HasherLocator
    {
        public IHasher Hasher { get; set; }
        public IHashUtil HashUtil { get; set; }
        public IChannel<object> HashQueueCountChanged { get; set; } = new NamedChannel<object>(g.awv.jtx());
        public Func<SHA256> ConstructHasher { get; set; }

        public Func<Cryptography.MD5> ConstructMD5Hasher { get; set; }

        public Func<byte[], Cryptography.HMACMD5> ConstructHMACMD5_Hasher { get; set; }
        public IEnumerable Objects
        {
            get
            {
                yield return Hasher;
                yield return HashUtil;
            }
        }
    }
}
