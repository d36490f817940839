/*
 * Tells pauses requested by the user apart from those imposed by bandwidth settings.
 */
namespace Dordalor.Client.Threading
{
  public enum PauseReason
  {
    ByUser = 0,
    ByBandwidthSettings = 1,
  }
}
