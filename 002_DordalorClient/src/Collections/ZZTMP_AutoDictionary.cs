namespace Dordalor.Client.Collections
{
    public class AutoDictionary<TKey, TValue> : System.Collections.Generic.Dictionary<TKey, TValue> { }
    public class AutoDictionary_New<TKey, TValue> : AutoDictionary<TKey, TValue> where TValue : new()
    {
        public new TValue this[TKey key] { get { TValue v; if (!TryGetValue(key, out v)) { v = new TValue(); Add(key, v); } return v; } }
    }
}
