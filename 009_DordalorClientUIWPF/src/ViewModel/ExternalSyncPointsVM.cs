/*
 * Presents sync points on external drives as two name-sorted lists of display models, one full and
 * one limited to those flagged for remote wipe of shared folders. Callers choose between them and
 * set SyncPointsListToBeDisplayed and IsDeleteSyncpointsWindow themselves, since nothing here
 * assigns those.
 */
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	public class ExternalSyncPointsViewModel : IExternalSyncPointsViewModel
	{
		private readonly UILocator uiLocator;
		private readonly IEnumerable<ExternalSyncPointsModel> syncpointsListOnExternalDrives;
		private readonly IEnumerable<ExternalSyncPointsModel> deletedSyncpointsListOnExternalDrives;

		/// <summary>
		/// Leaves UILocator null for every model built.
		/// </summary>
		public ExternalSyncPointsViewModel(IEnumerable<SyncPoint> syncpointsListOnExternalDrives)
			: this(syncpointsListOnExternalDrives, null)
		{
		}

		public ExternalSyncPointsViewModel(IEnumerable<SyncPoint> syncpointsListOnExternalDrives, UILocator uiLocator)
		{
			this.uiLocator = uiLocator;
			// The input is enumerated twice, once per list, and each list gets its own model
			// instances; names are lowercased so that sorting ignores case.
			this.syncpointsListOnExternalDrives = syncpointsListOnExternalDrives.Select(esp => new ExternalSyncPointsModel(esp, uiLocator)).OrderBy(o => o.Name.ToLower()).ToArray();
			this.deletedSyncpointsListOnExternalDrives = syncpointsListOnExternalDrives.Select(desp => new ExternalSyncPointsModel(desp, uiLocator)).OrderBy(o => o.Name.ToLower()).ToArray();
		}

		public bool IsDeleteSyncpointsWindow { get; set; }
		
		public IEnumerable<ExternalSyncPointsModel> SyncPointsListToBeDisplayed { get; set; }

		public UILocator UILocator
		{
			get { return this.uiLocator; }
		}

		public IEnumerable<ExternalSyncPointsModel> SyncpointsListOnExternalDrives
		{
			get { return this.syncpointsListOnExternalDrives.Enumerate(); }
		}

		public IEnumerable<ExternalSyncPointsModel> DeletedSyncpointsListOnExternalDrives
		{
			get { return this.deletedSyncpointsListOnExternalDrives.Where(sp => sp.IsRemoteWipeForShareFolders).Enumerate(); }
		}
	}
}
