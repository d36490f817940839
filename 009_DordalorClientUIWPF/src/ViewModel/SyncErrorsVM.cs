/*
 * Wraps each alert message in a SyncErrorModel, keeping input order, for binding as a list of
 * files with sync errors.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	public class SyncErrorsVM
	{
		private ObservableCollection<SyncErrorModel> filesWithSyncErrors;

		public SyncErrorsVM(IEnumerable<AlertMessage> list)
		{
			this.filesWithSyncErrors = new ObservableCollection<SyncErrorModel>();
			foreach (AlertMessage am in list)
			{
				this.filesWithSyncErrors.Add(new SyncErrorModel(am));
			}
		}

		public ObservableCollection<SyncErrorModel> FilesWithSyncErrors
		{
			get { return this.filesWithSyncErrors; }
			// Replacing the collection sends no change notification.
			set { this.filesWithSyncErrors = value; }
		}

	}
}
