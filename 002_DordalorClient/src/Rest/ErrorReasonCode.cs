/*
 * Lists the reasons a REST error can carry, grouped in numeric bands by policy source so related
 * codes stay apart.
 */
using System.Runtime.Serialization;

namespace Dordalor.Client.Rest
{
    [DataContract]
    public enum ErrorReasonCode
    {
        /// <summary>
        /// The unnumbered leading members take the implicit values 0 to 3, so None is also the
        /// enum's default value.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        MdmAppRequired,
        [EnumMember]
        EmailDomainRestricted,
        [EnumMember]
        IrmSharingToForeignUserForbiden,

        #region DLP
        /// <summary>
        /// The DLP band is pinned at 100 and the following members count up from it, so
        /// ParticipantsCouldNotBeReshared is 104.
        /// </summary>
        [EnumMember]
        FolderSharingProhibitedbyDlpPolicy = 100,
        [EnumMember]
        FileLinkCreationProhibitedbyDlpPolicy,
        [EnumMember]
        FileDownloadProhibitedbyDlpPolicy,
        [EnumMember]
        SharedLinkAccessProhibitedByDlpPolicy,
        [EnumMember]
        ParticipantsCouldNotBeReshared,
        #endregion

        #region AVS
        /// <summary>
        /// The AVS band restarts at 200, giving 200 to 203.
        /// </summary>
        [EnumMember]
        FolderSharingProhibitedbyAvsPolicy  = 200,
        [EnumMember]
        FileLinkCreationProhibitedbyAvsPolicy,
        [EnumMember]
        FileDownloadProhibitedbyAvsPolicy,
        [EnumMember]
        SharedLinkAccessProhibitedByAvsPolicy,
        #endregion

        #region DLP and AVS
        /// <summary>
        /// The combined band starts at 301, not 300, so its four members are 301 to 304 and 300 has
        /// no name.
        /// </summary>
        [EnumMember]
        FolderSharingProhibitedbyAvsAndDlpPolicy    = 301,
        [EnumMember]
        FileLinkCreationProhibitedbyAvsAndDlpPolicy,
        [EnumMember]
        FileDownloadProhibitedbyAvsAndDlpPolicy,
        [EnumMember]
        SharedLinkAccessProhibitedByAvsAndDlpPolicy,
        #endregion

    }
}
