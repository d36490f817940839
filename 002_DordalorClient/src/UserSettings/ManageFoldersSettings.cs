/*
 * Holds a folder-management window's size, maximized flag, column layout and filter choices,
 * stored as JSON under hyphenated keys through Newtonsoft.Json. The nullable properties marked
 * NullValueHandling.Ignore are left out of the JSON when unset. On reading, a missing key and an
 * explicit null both leave the property null.
 */
using Newtonsoft.Json;

namespace Dordalor.Client.UserSettings
{
    public class ManageFoldersSettings
    {
        [JsonProperty("window-size-x", NullValueHandling = NullValueHandling.Ignore)]
        public int? WindowSizeX { get; set; }

        [JsonProperty("window-size-y", NullValueHandling = NullValueHandling.Ignore)]
        public int? WindowSizeY { get; set; }

        [JsonProperty("window-maximized", NullValueHandling = NullValueHandling.Ignore)]
        public bool? WindowIsMaximized { get; set; }

        [JsonProperty("window-columns", NullValueHandling = NullValueHandling.Ignore)]
        public ColumnInfo[] Columns { get; set; }

        [JsonProperty("filter-selected-folder-option", NullValueHandling = NullValueHandling.Ignore)]
        public int? SelectedFolderOption { get; set; }

        [JsonProperty("filter-selected-computer-option", NullValueHandling = NullValueHandling.Ignore)]
        public int? SelectedComputerOption { get; set; }

        [JsonProperty("filter-selected-shared-option", NullValueHandling = NullValueHandling.Ignore)]
        public int? SelectedSharedOption { get; set; }

        /// <summary>
        /// Entries here have no Ignore handling, so an unset Name is written as null and Width is
        /// always written, defaulting to 0.
        /// </summary>
        public sealed class ColumnInfo
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("width")]
            public int Width { get; set; }
        }
    }
}
