using System;

namespace Dordalor.Client.Drive {
    /// <summary>
    /// Thrown when no valid shell window could be found for the parent handle provided
    /// </summary>
    public class NoShellWindowException : Exception {
      /// <summary>
      /// Construct a new NoShellWindowException
      /// </summary>
      public NoShellWindowException() {}
      /// <summary>
      /// Construct a new NoShellWindowException with a message
      /// </summary>
      /// <param name="message">Exception specific message</param>
      public NoShellWindowException(string message) : base(message) {}
      /// <summary>
      /// Construct a new NoShellWindowException with a specific message and inner exception
      /// </summary>
      /// <param name="message">Exception specific message</param>
      /// <param name="inner">Inner exception</param>
      public NoShellWindowException(string message, Exception inner) : base(message, inner) {}
    }
}
