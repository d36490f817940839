/*
 * Holds a sync status window's size, maximized flag, column layout and filter selections, stored
 * as JSON under hyphenated keys through Newtonsoft.Json. Unset nullable values and null arrays are
 * left out of the JSON, and on reading they come back as null. The filters are kept as raw
 * integers rather than typed values.
 */
using Newtonsoft.Json;

namespace Dordalor.Client.UserSettings
{
    public class SyncStatusSettings
    {
        [JsonProperty("window-size-x", NullValueHandling = NullValueHandling.Ignore)]
        public int? WindowSizeX { get; set; }

        [JsonProperty("window-size-y", NullValueHandling = NullValueHandling.Ignore)]
        public int? WindowSizeY { get; set; }

        [JsonProperty("window-maximized", NullValueHandling = NullValueHandling.Ignore)]
        public bool? WindowIsMaximized { get; set; }

        [JsonProperty("window-columns", NullValueHandling = NullValueHandling.Ignore)]
        public ColumnInfo[] Columns { get; set; }

        [JsonProperty("filter-selected-type", NullValueHandling = NullValueHandling.Ignore)]
        public int[] SelectedTypes { get; set; }

        [JsonProperty("filter-selected-operation", NullValueHandling = NullValueHandling.Ignore)]
        public int? SelectedOperation { get; set; }

        /// <summary>
        /// Entries are operation and reason pairs rather than bare reasons, so the same reason
        /// number can be deselected under one operation and kept under another.
        /// </summary>
        [JsonProperty("filter-unselected-reasons", NullValueHandling = NullValueHandling.Ignore)]
        public ReasonKey[] UnselectedReasons { get; set; }

        public class ReasonKey
        {
            [JsonProperty("operation")]
            public int Operation { get; set; }

            [JsonProperty("reason")]
            public int Reason { get; set; }
        }

        /// <summary>
        /// Has the same shape and JSON keys as ManageFoldersSettings.ColumnInfo, but it is a
        /// separate, unsealed type. An unset Name here is written as null.
        /// </summary>
        public class ColumnInfo
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("width")]
            public int Width { get; set; }
        }
    }
}
