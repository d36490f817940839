/*
 * Data contract for an upload list: files to send, totals, a target URL and a quota flag. Members
 * are written in order, and defaults are left out.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public class UploadList
    {
        [DataMember(Order = 0, EmitDefaultValue = false)]
        public File[] FilesToUpload;

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public int FileCount;

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public long ByteCount;

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string UploadUrl;

        /// <summary>
        /// False is the default, so the flag is written only when true.
        /// </summary>
        [DataMember(Order = 4, EmitDefaultValue = false)]
        public bool LimitedByQuota;
    }
}
