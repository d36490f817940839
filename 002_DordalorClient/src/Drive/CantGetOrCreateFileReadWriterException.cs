using System;

namespace Dordalor.Client.Drive {
  /// <summary>
  /// Can't get file read writer from the <see cref="IFileReadWriterProvider"/>.
  /// </summary>
  public class CantGetOrCreateFileReadWriterException : Exception {
    /// <summary>
    /// Construct a new CantGetOrCreateFileReadWriterException
    /// </summary>
    public CantGetOrCreateFileReadWriterException() { }
    /// <summary>
    /// Construct a new CantGetOrCreateFileReadWriterException with a message
    /// </summary>
    /// <param name="message">Exception specific message</param>
    public CantGetOrCreateFileReadWriterException(string message) : base(message) { }
    /// <summary>
    /// Construct a new CantGetOrCreateFileReadWriterException with an inner exception
    /// </summary>
    /// <param name="message">Exception specific message</param>
    /// <param name="innerException">Inner exception</param>
    public CantGetOrCreateFileReadWriterException(string message, Exception innerException) : base(message, innerException) { }
  }
}
