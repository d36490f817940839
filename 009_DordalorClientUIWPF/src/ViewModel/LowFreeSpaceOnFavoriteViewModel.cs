/*
 * Lets the user favorite or unfavorite one path through a command bound in the view. The command
 * runs the sync service's SetFavorite on a worker task, asks the presenter to close once it
 * succeeds, and shows a message for the two known failure types. IsFavoritingInProgress stays true
 * for the whole attempt.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using log4net;
using Dordalor.Client.Drive;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	public sealed class LowFreeSpaceOnFavoriteViewModel
		: BindableObject, ILowFreeSpaceOnFavoriteViewModel
	{
		private readonly UILocator uiLocator;
		private bool isFavoritingInProgress;

		public LowFreeSpaceOnFavoriteViewModel(UILocator uiLocator, string path)
		{
			this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
			Path = path ?? throw new ArgumentNullException(nameof(path));
			FavoriteCommand = new RelayAsyncCommand<object>(FavoriteCommandAction);
		}

		private async Task FavoriteCommandAction(object parameter)
		{
			try
			{
				IsFavoritingInProgress = true;
				// The command parameter must be a boxed bool and is passed to SetFavorite as its
				// flag; Task.Run keeps the blocking call off the UI thread.
				await Task.Run(() => uiLocator.SyncService.SetFavorite(Path, (bool)parameter));
				// Reached only when SetFavorite returns, so after a failure the presenter stays
				// open.
				RequestClosePresenter?.Invoke();
			}
			catch (CanNotFavoriteException e)
			{
				log.Warn($"Can not favorite or unafavorite {e.SyncPath}", e);
				// Shows the path worked out from the sync path, not the sync path itself.
				uiLocator.SyncService.DisplayCanNotFavorite(e.SyncPath.CalculateOriginalPath(), e.Reason);
			}
			catch (NotPartOfASyncPointException e)
			{
				log.Warn($"Can not favorite or unafavorite {e.Path}", e);
				uiLocator.SyncService.DisplayNotPartOfASyncPoint(e.Path);
			}
			finally
			{
				// Runs on success and on every exception, so the flag is always cleared.
				IsFavoritingInProgress = false;
			}
		}

		public event Action RequestClosePresenter;

		public ICommand FavoriteCommand { get; }
		public string Path { get; }

		public bool IsFavoritingInProgress
		{
			get => isFavoritingInProgress;
			private set => SetValue(ref isFavoritingInProgress, value);
		}

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LowFreeSpaceOnFavoriteViewModel));
	}
}
