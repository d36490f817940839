namespace Dordalor.Client
{
    /// <summary>
    /// The byte counts of the transfers under way, read by the application state when it reports
    /// the transfer information; CountChanged carries each new count.
    /// </summary>
    public interface ITransferState : IHasCount<TransferStateCount>
    {
    }
}
