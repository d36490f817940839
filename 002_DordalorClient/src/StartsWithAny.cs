using System.Collections.Generic;

namespace Dordalor.Client
{
    /// <summary>
    /// Determines whether a string starts with any of the given prefixes using a prefix tree.
    /// </summary>
    public class StartsWithAny
    {
        /// <summary>
        /// Each node maps the next character to its child; IsMatch marks that the path from the
        /// root to this node spells a whole prefix.
        /// </summary>
        private class CharMap : SortedDictionary<char, CharMap>
        {
            public bool IsMatch { get; set; }
        }

        private CharMap head = new CharMap();

        /// <summary>
        /// Initializes a new instance of the <see cref="StartsWithAny"/> class.
        /// </summary>
        public StartsWithAny(IEnumerable<string> prefixes)
        {
            foreach (var prefix in prefixes)
            {
                Insert(prefix);
            }
        }

        /// <summary>
        /// Inserts the specified prefix into the prefixes tree.
        /// </summary>
        private void Insert(string prefix)
        {
            var map = head;
            foreach (var ch in prefix)
            {
                CharMap value;
                if (!map.TryGetValue(ch, out value))
                {
                    value = new CharMap();
                    map[ch] = value;
                }

                map = value;
            }

            // An empty prefix marks the root itself, so every string, including an empty one, then
            // matches.
            map.IsMatch = true;
        }

        /// <summary>
        /// Determines whether the specified string starts with any of the prefixes.
        /// </summary>
        public bool IsMatch(string toMatch)
        {
            var map = head;
            if (map.IsMatch)
            {
                return true;
            }

            foreach (var ch in toMatch)
            {
                // TryGetValue overwrites map with the child; on a miss map becomes null, but the
                // method returns before reading it.
                if (map.TryGetValue(ch, out map))
                {
                    // Returns at the shortest matching prefix; with prefixes "ab" and "abc", "abz"
                    // matches on "ab".
                    if (map.IsMatch)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Reached when toMatch is consumed without a miss; an empty toMatch matches only if an
            // empty prefix was inserted.
            return map.IsMatch;
        }
    }
}
