/*
 * Data contract for a download list: files to fetch, files and folders to delete, totals and a
 * URL. Members are written in the declared order, and members at their default (null arrays, zero
 * counts) are omitted.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public class DownloadList
    {
        [DataMember(Order = 0, EmitDefaultValue = false)]
        public File[] FilesToDownload;

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public File[] FilesToDelete;

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public Folder[] FoldersToDelete;

        /// <summary>
        /// A FileCount of 0 is not emitted, so readers see the field missing rather than zero.
        /// </summary>
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public int FileCount;

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public long ByteCount;

        [DataMember(Order = 5, EmitDefaultValue = false)]
        public string DownloadUrl;
    }
}
