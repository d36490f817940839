/*
 * Treats two contacts as equal when their ContactId strings match ordinally; two nulls are equal
 * and one null is not. Hashing uses the same ContactId, and a null contact or ContactId hashes to
 * 0.
 */
namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    using System.Collections.Generic;

    public class ContactViewModelComparer
    : IEqualityComparer<ContactViewModel>
    {
        public bool Equals(ContactViewModel x, ContactViewModel y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.ContactId == y.ContactId;
        }

        public int GetHashCode(ContactViewModel x)
        {
            if (x == null)
            {
                return 0;
            }

            // Get hash code for the contact field if it is not null.
            return x.ContactId?.GetHashCode() ?? 0;
        }
    }
}
