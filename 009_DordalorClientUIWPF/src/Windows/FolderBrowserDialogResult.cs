/*
 * Immutable pair holding whether a folder browser dialog succeeded and the path it selected.
 */
namespace Dordalor.Client.UI.WPF.Windows
{
	public struct FolderBrowserDialogResult
	{
		public FolderBrowserDialogResult(bool isSuccessful, string selectedPath)
		{
			IsSuccessful = isSuccessful;
			SelectedPath = selectedPath;
		}

		public bool IsSuccessful { get; }

		public string SelectedPath { get; }
	}
}
