/*
 * Extension that finds a File's single scan result matching a DasType.
 */
using System;
using System.Linq;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.DAS;

namespace Dordalor.Client.RestExtensions
{
    public static class FileExtensions
    {
        public static SyncScanResult GetScanResult(this File file, DasType type)
        {
            if (file == null)
                throw new ArgumentNullException("file");

            // Null DasScanResults or no match gives null; duplicate matches throw.
            return file.DasScanResults?.SingleOrDefault(sr => sr.DasTypeId == type);
        }
    }
}
