using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// The sync status window; its size and column widths are kept in the user's settings.
    /// </summary>
    public partial class SyncStatusView : Window
    {
        public SyncStatusView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order must match ColumnNames index for index, because each saved name is mapped to a
        /// column by its position.
        /// </summary>
        private GridViewColumn[] Columns => new[] { issueColumn, nameColumn, operationColumn, folderColumn, timeColumn };

        /// <summary>
        /// These names are what the settings store; renaming one drops the saved width of that
        /// column.
        /// </summary>
        private static readonly string[] ColumnNames = { "issue", "name", "operation", "folder", "time" };

        public void ImportSettings(SyncStatusSettings settings)
        {
            if (settings.WindowSizeX.HasValue) Width = settings.WindowSizeX.Value;
            if (settings.WindowSizeY.HasValue) Height = settings.WindowSizeY.Value;
            // Only true maximizes; null or false leaves the window in its default state.
            if (settings.WindowIsMaximized == true) WindowState = WindowState.Maximized;

            // Null Columns means nothing was saved. Unknown names and widths of zero or less are
            // skipped, so those columns keep the widths from XAML.
            foreach (var column in settings.Columns ?? new SyncStatusSettings.ColumnInfo[0])
            {
                var index = System.Array.IndexOf(ColumnNames, column.Name);
                if (index >= 0 && column.Width > 0)
                    Columns[index].Width = column.Width;
            }
        }

        public void ExportSettings(SyncStatusSettings settings)
        {
            // Outside the normal state, the size saved is RestoreBounds, the size the window has
            // when restored.
            var bounds = WindowState == WindowState.Normal ? new Rect(0, 0, Width, Height) : RestoreBounds;
            // The cast truncates, so a width of 812.6 is saved as 812.
            settings.WindowSizeX = (int)bounds.Width;
            settings.WindowSizeY = (int)bounds.Height;
            settings.WindowIsMaximized = WindowState == WindowState.Maximized;
            // ActualWidth is the rendered width, so a column the user dragged is saved at its
            // current width.
            settings.Columns = Columns.Select((c, i) => new SyncStatusSettings.ColumnInfo { Name = ColumnNames[i], Width = (int)c.ActualWidth }).ToArray();
        }
    }
}
