/*
 * Immutable message holding one low-disk-space flag; the parameterless constructor reports space
 * as not low.
 */
using System;

namespace Dordalor.Client
{
	public class DiskSpaceLow
	{
		public readonly Boolean IsDiskSpaceLow;

		public DiskSpaceLow(Boolean isDiskSpaceLow)
		{
			this.IsDiskSpaceLow = isDiskSpaceLow;
		}

		public DiskSpaceLow()
			: this(false)
		{
		}
	}
}
