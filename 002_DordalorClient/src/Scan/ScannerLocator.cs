using System.Collections;
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Scan
{
    /// <summary>
    /// Holds the scanning services and the channels that bracket a scan.
    /// </summary>
    public class ScannerLocator
    {
        public IScanner Scanner { get; set; }

        public IScanStrategy ScanStrategy { get; set; }

        public IScanController ScanController { get; set; }

        /// <summary>
        /// Each locator gets its own named channel unless a caller replaces it.
        /// </summary>
        public IChannel<object> ScannerStarted { get; set; } = new NamedChannel<object>("Scan.ScannerStarted");

        public IChannel<object> ScanningCompleted { get; set; } = new NamedChannel<object>("Scan.ScanningCompleted");

        /// <summary>
        /// Yields the three services in a fixed order, including any that are still null; the two
        /// channels are not included.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return Scanner;
                yield return ScanStrategy;
                yield return ScanController;
            }
        }
    }
}
