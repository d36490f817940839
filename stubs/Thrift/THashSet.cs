// Stand-in for the Thrift runtime (namespace Thrift.Collections): written from this program's calls.
using System;
using System.Collections.Generic;

namespace Thrift.Collections
{
    /// <summary>The set type of Thrift's set fields: a hash set.</summary>
    [Serializable]
    public class THashSet<T> : HashSet<T>
    {
        public THashSet() { }
    }
}
