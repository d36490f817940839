/*
 * Maps a JSON forbidden-response body to a CantChangeReason. The reason code picks the policy:
 * AVS, DLP, or both. The scan result then picks between a final prohibition and a pending scan.
 * Every other combination, or a null deserialization result, gives Unanticipated.
 */
using Newtonsoft.Json;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest.DAS;

namespace Dordalor.Client.Download.Json
{
    public class ForbiddenResponse
    {
        /// <summary>
        /// Each JsonProperty name matches the property name, so the JSON keys are exactly these.
        /// </summary>
        [JsonProperty(PropertyName = "ErrorReasonCode")]
        public ReasonCode ErrorReasonCode { get; set; }

        [JsonProperty(PropertyName = "ErrorReasonDescription")]
        public string ErrorReasonDescription { get; set; }

        [JsonProperty(PropertyName = "DasScanResultType")]
        public DasScanResultType DasScanResultType { get; set; }

        [JsonProperty(PropertyName = "StatusCode")]
        public int StatusCode { get; set; }

        [JsonProperty(PropertyName = "StatusDescription")]
        public string StatusDescription { get; set; }

        /// <summary>
        /// The hundreds digit groups the codes by policy: 1xx DLP, 2xx AVS, 3xx both. Codes 301 and
        /// 304 are not handled by GetCantChangeReasonFromScanResult and so map to Unanticipated.
        /// </summary>
        public enum ReasonCode
        {
            DlpSharingRestricted = 101,
            DlpDownloadRestricted = 102,
            AvsSharingRestricted = 201,
            AvsDownloadRestricted = 202,
            AvsAndDlpFolderSharingRestricted = 301,
            AvsAndDlpSharingRestricted = 302,
            AvsAndDlpDownloadRestricted = 303,
            AvsAndDlpSharedLinkAccessRestricted = 304
        }

        public static CantChangeReason GetCantChangeReasonFromScanResult(string json)
        {
            // Invalid JSON makes DeserializeObject throw, so the exception reaches the caller
            // instead of the method returning Unanticipated.
            var forbiddenResponse = JsonConvert.DeserializeObject<ForbiddenResponse>(json);
            if (forbiddenResponse != null)
            {
                // Sharing and download restrictions are treated the same. For example, code 202
                // with a Sensitive result gives AVSProhibited, and with Unclassified gives
                // InAVSScanQueue. Any other scan result falls through to Unanticipated.
                if (forbiddenResponse.ErrorReasonCode.IsAny(ReasonCode.AvsDownloadRestricted, ReasonCode.AvsSharingRestricted))
                {
                    switch (forbiddenResponse.DasScanResultType)
                    {
                        case DasScanResultType.Sensitive:
                            {
                                return CantChangeReason.AVSProhibited;
                            }
                        case DasScanResultType.Unclassified:
                            {
                                return CantChangeReason.InAVSScanQueue;
                            }
                    }
                }

                else if (forbiddenResponse.ErrorReasonCode.IsAny(ReasonCode.DlpDownloadRestricted, ReasonCode.DlpSharingRestricted))
                {
                    switch (forbiddenResponse.DasScanResultType)
                    {
                        case DasScanResultType.Sensitive:
                            {
                                return CantChangeReason.DLPProhibited;
                            }
                        case DasScanResultType.Unclassified:
                            {
                                return CantChangeReason.InDLPScanQueue;
                            }
                    }
                }

                else if (forbiddenResponse.ErrorReasonCode.IsAny(ReasonCode.AvsAndDlpDownloadRestricted, ReasonCode.AvsAndDlpSharingRestricted))
                {
                    switch (forbiddenResponse.DasScanResultType)
                    {
                        case DasScanResultType.Sensitive:
                            {
                                return CantChangeReason.ProhibitedByAVSAndDLP;
                            }
                        case DasScanResultType.Unclassified:
                            {
                                return CantChangeReason.InAvsAndDlpScanQueue;
                            }
                    }
                }
            }

            return CantChangeReason.Unanticipated;
        }
    }
}
