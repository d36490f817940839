/*
 * Treats two contacts as equal when their Name strings match ordinally and case-sensitively. Two
 * nulls are equal, and null never equals a non-null contact.
 */
using System.Collections.Generic;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class ContactComparer : IEqualityComparer<Contact>
    {
        public bool Equals(Contact x, Contact y)
        {

            if (ReferenceEquals(x, y)) return true;

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            return x.Name == y.Name;
        }

        public int GetHashCode(Contact x)
        {
            // Null contacts and null names both hash to 0, which stays consistent with Equals.
            if (ReferenceEquals(x, null)) return 0;

            var hashProductCode = x.Name == null ? 0 : x.Name.GetHashCode();

            return hashProductCode ;
        }
    }
}
