/*
 * Byte-backed choice between one virtual output folder or separate folders per report type.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public enum ReportExportOutputFolderPolicy : byte
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        SingleVirtualFolder,

        [EnumMember]
        SeparateVirtualFoldersByReportType
    }
}
