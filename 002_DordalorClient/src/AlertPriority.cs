/*
 * Two priority levels for alerts: Low has value 0, High 1.
 */
namespace Dordalor.Client {
    public enum AlertPriority {
        Low,
        High
    }
}
