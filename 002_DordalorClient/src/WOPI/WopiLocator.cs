/*
 * Wraps the WopiStrategy property in a one-element sequence; each enumeration reads the current
 * value, even when it is null.
 */
using System.Collections;

namespace Dordalor.Client.WOPI
{
    public class WopiLocator
    {
        public IWopiStrategy WopiStrategy { get; set; }

        public IEnumerable Objects
        {
            get
            {
                yield return WopiStrategy;
            }
        }
    }
}
