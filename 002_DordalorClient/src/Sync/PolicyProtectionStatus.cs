/*
 * Models the DLP and AVS policy protection state of an item, then turns a set of such entries into
 * display flags and strings. PolicyProtectionStatus is an immutable triple of scanner type, scan
 * result and protection state, and its two static lists give default DLP-plus-AVS pairs.
 * PolicyProtectionStatusResult keeps whatever sequence it is given and reruns a LINQ query,
 * filtered by DasType, on every property read.
 */
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Rest.DAS;

namespace Dordalor.Client.Sync
{
    using Resources = Dordalor.Client.Properties.Resources;
    public class PolicyProtectionStatus
    {
        /// <summary>
        /// Each get builds a fresh list, so changes made through one caller's cast never reach
        /// another; this list differs from NotApplicableNoneList only in using Unknown instead of
        /// None.
        /// </summary>
        public static IEnumerable<PolicyProtectionStatus> NotApplicableUnknownList
        {
            get
            {
                return new List<PolicyProtectionStatus>()
                {
                    new PolicyProtectionStatus(DasType.DLP, DasScanResultType.NotApplicable, PolicyProtectionState.Unknown),
                    new PolicyProtectionStatus(DasType.AVS, DasScanResultType.NotApplicable, PolicyProtectionState.Unknown)
                };
            }
        }

        public static IEnumerable<PolicyProtectionStatus> NotApplicableNoneList
        {
            get
            {
                return new List<PolicyProtectionStatus>()
                {
                    new PolicyProtectionStatus(DasType.DLP, DasScanResultType.NotApplicable, PolicyProtectionState.None),
                    new PolicyProtectionStatus(DasType.AVS, DasScanResultType.NotApplicable, PolicyProtectionState.None)
                };
            }
        }

        public PolicyProtectionStatus(DasType type, DasScanResultType scanResult, PolicyProtectionState protectionState)
        {
            Type = type;
            ScanResult = scanResult;
            ProtectionState = protectionState;
        }

        public DasType Type { get; }

        public DasScanResultType ScanResult { get; }

        public PolicyProtectionState ProtectionState { get; }
    }

    public class PolicyProtectionStatusResult
    {
        private readonly IEnumerable<PolicyProtectionStatus> policyProtections;

        /// <summary>
        /// Any gives false when there is no DLP entry at all, so a missing entry reads the same as
        /// an unprotected one.
        /// </summary>
        public bool IsDlpProtected => policyProtections.Where(p => p.Type == DasType.DLP).Any(p => p.ProtectionState == PolicyProtectionState.Protected);

        public bool IsDlpWarn => policyProtections.Where(p => p.Type == DasType.DLP).Any(p => p.ProtectionState == PolicyProtectionState.Warn);

        /// <summary>
        /// SingleOrDefault throws InvalidOperationException if there are two or more DLP entries;
        /// with none it gives the enum's zero value, whose ToString text is returned.
        /// </summary>
        public string DlpScanResult => policyProtections.Where(p => p.Type == DasType.DLP).Select(p => p.ScanResult).SingleOrDefault().ToString();

        public bool IsAvsProtected => policyProtections.Where(p => p.Type == DasType.AVS).Any(p => p.ProtectionState == PolicyProtectionState.Protected);

        public bool IsAvsWarn => policyProtections.Where(p => p.Type == DasType.AVS).Any(p => p.ProtectionState == PolicyProtectionState.Warn);

        public string AvsScanResult
        {
            get
            {
                // Follows the same single-entry rule as DlpScanResult. Sensitive and Insensitive
                // map to localized text, NotApplicable and Unclassified map to their enum names,
                // and any other value maps to SPFeatureStatusNA.
                switch (policyProtections.Where(p => p.Type == DasType.AVS).Select(p => p.ScanResult).SingleOrDefault())
                {
                    case DasScanResultType.NotApplicable:
                        return DasScanResultType.NotApplicable.ToString();

                    case DasScanResultType.Sensitive:
                        return Dordalor.Client.Resources.Resources.AVSScanResultContent;

                    case DasScanResultType.Insensitive:
                        return Dordalor.Client.Resources.Resources.AVSScanResultSafe;

                    case DasScanResultType.Unclassified:
                        return DasScanResultType.Unclassified.ToString();

                    default:
                        return Dordalor.Client.Resources.Resources.SPFeatureStatusNA;
                }
            }
        }

        public PolicyProtectionStatusResult(IEnumerable<PolicyProtectionStatus> policyProtections)
        {
            // The reference is stored without a copy, so a lazy source is re-enumerated on each
            // property read, and a null source makes every property throw.
            this.policyProtections = policyProtections;
        }
    }
}
