/*
 * Finds the name of the domain this computer belongs to, first through WMI Win32_ComputerSystem
 * and, only if that throws, through DirectoryServices; null means none was found.
 */
using log4net;
using System;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Management;

namespace Dordalor.Client
{
    public class DomainInfo : IDomainInfo
    {
        private static ILog log = LogManager.GetLogger(typeof(DomainInfo));

        /// <summary>
        /// Only these DomainRole values count. A missing role arrives as null and is not in the
        /// list.
        /// </summary>
        private static readonly UInt16?[] ValidDomainRoles = new UInt16?[] { 1, 3, 4, 5 };

        public string DomainName
        {
            get 
            {
                try
                {
                    var searcher = new ManagementObjectSearcher(@"SELECT Domain, DomainRole FROM Win32_ComputerSystem");

                    foreach (ManagementBaseObject share in searcher.Get())
                    {
                        string domain = share.GetPropertyValue("Domain") as string;
                        if (!string.IsNullOrEmpty(domain))
                        {
                            UInt16? domainRole = share.GetPropertyValue("DomainRole") as UInt16?;
                            if (ValidDomainRoles.Contains(domainRole))
                            {
                                return domain;
                            }
                        }
                    }

                    // When the WMI query succeeds but has no qualifying row, this returns null
                    // without trying DirectoryServices; only an exception leads to the second
                    // lookup.
                    return null;
                }
                catch (Exception ex)
                {
                    log.Error("Exception while getting domain information from WMI Win32_ComputerSystem class", ex);
                }

                try
                {
                    return Domain.GetComputerDomain().Name;
                }
                catch (Exception ex)
                {
                    log.Error("Exception while getting domain information from DirectoryServices", ex);
                }

                return null;
            }
        }
    }
}
