namespace Dordalor.Client
{
    /// <summary>
    /// Encapsulates information about domain PC is participating.
    /// </summary>
    public interface IDomainInfo
    {
        /// <summary>
        /// Gets the name to domain PC is  participating.
        /// </summary>
        string DomainName { get;  }
    }
}
