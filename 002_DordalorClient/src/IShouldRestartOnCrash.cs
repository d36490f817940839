namespace Dordalor.Client
{
    /// <summary>
    /// Marks an exception type that <see cref="ICrashHandler.CrashApplication{TException}"/> may
    /// throw to end a process that stopped responding, so that it is restarted.
    /// </summary>
    public interface IShouldRestartOnCrash
    {
    }
}
