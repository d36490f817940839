namespace Dordalor.Client.Threading
{
  /// <summary>
  /// Delegate defining the event arguments used when publishing a message.
  /// </summary>
  /// <param name="channel">Named channel on which the message was published.</param>
  /// <param name="message">Message that was published.</param>
  public delegate void MessagePublishedEvent(NamedChannel channel, object message);
}
