/*
 * Event data listing the regional orchestration layers that were added, removed and modified. The
 * constructor copies each input to an array, so the args keep a snapshot even if the caller's
 * collections change later.
 */
using Dordalor.Client.Sync;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client
{
	public class RegionalOrchestrationLayersChangedArgs
	{
		private readonly IEnumerable<RegionalOrchestrationLayer> added;
		private readonly IEnumerable<RegionalOrchestrationLayer> removed;
		private readonly IEnumerable<RegionalOrchestrationLayer> modified;

		public RegionalOrchestrationLayersChangedArgs(IEnumerable<RegionalOrchestrationLayer> added, IEnumerable<RegionalOrchestrationLayer> removed, IEnumerable<RegionalOrchestrationLayer> modified)
		{
			// Each sequence is evaluated once here; a null for any of the three throws, so an
			// empty sequence stands for no change.
			this.added = added.ToArray();
			this.removed = removed.ToArray();
			this.modified = modified.ToArray();
		}

		public IEnumerable<RegionalOrchestrationLayer> Added
		{
			get
			{
				return added.Enumerate();
			}
		}

		public IEnumerable<RegionalOrchestrationLayer> Removed
		{
			get
			{
				return removed.Enumerate();
			}
		}

		public IEnumerable<RegionalOrchestrationLayer> Modified
		{
			get
			{
				return modified.Enumerate();
			}
		}
	}
}
