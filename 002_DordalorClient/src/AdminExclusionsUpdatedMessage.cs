/*
 * Carries the exclusions an administrator added and removed as one message, rejecting either
 * sequence being null at construction.
 */
using Dordalor.Client.Exclude;
using System;
using System.Collections.Generic;

namespace Dordalor.Client
{
	public class AdminExclusionsUpdatedMessage
	{
		public AdminExclusionsUpdatedMessage(IEnumerable<Exclusion> newExclusion, IEnumerable<Exclusion> removedExclusions)
		{
			if (newExclusion == null)
				throw new ArgumentNullException(Properties.Resources.AdminExclusionsUpdatedMessage_newExclusion_cannot_have_null_value);
			if (removedExclusions == null)
				throw new ArgumentNullException(Properties.Resources.AdminExclusionsUpdatedMessage_removedExclusions_connot_have_null_value);
			// The sequences are stored by reference, not copied, so later changes to a lazy or
			// mutable source show through these properties.
			this.NewExclusions = newExclusion;
			this.RemovedExclusions = removedExclusions;
		}

		public IEnumerable<Exclusion> NewExclusions { get; }

		public IEnumerable<Exclusion> RemovedExclusions { get; }
        
		/// <summary>
		/// Two messages are equal when both the added and the removed sequences match under
		/// SortedSequenceEqual keyed on each Exclusion's Id; the removed lists are compared only
		/// after the added lists already match.
		/// </summary>
		public override bool Equals(object obj)
		{
			AdminExclusionsUpdatedMessage exclusionsUpdatedMessage;
			if ((exclusionsUpdatedMessage = obj as AdminExclusionsUpdatedMessage) != null)
			{
                if (this.NewExclusions.SortedSequenceEqual<Exclusion, int>(exclusionsUpdatedMessage.NewExclusions, m => m.Id))
                    return this.RemovedExclusions.SortedSequenceEqual<Exclusion, int>(exclusionsUpdatedMessage.RemovedExclusions, m => m.Id);
            }
			return false;
		}
        
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
