/*
 * Event data carrying whether the in-use badge is hidden; the private setter fixes the value at
 * construction, and the parameterless constructor sets it to false.
 */
using System;

namespace Dordalor.Client
{
	public sealed class InUseBadgeSettingsChangedEventArgs
	{
		public Boolean HideInUseBadge { get; private set; }

		public InUseBadgeSettingsChangedEventArgs(Boolean hideInUseBadge)
		{
			HideInUseBadge = hideInUseBadge;
		}

		public InUseBadgeSettingsChangedEventArgs()
			: this(false)
		{
		}
	}
}
