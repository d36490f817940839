namespace Dordalor.Client
{
    using System;
    using System.Collections.Generic;

    using Dordalor.Client.Events;

    /// <summary>
    /// Handed to the handlers of <see cref="IApplication.BeforeExit"/>: a handler vetoes the exit
    /// by setting Cancel and adding its reason to ExitResults. ForceExit says the exit goes on
    /// regardless.
    /// </summary>
    public class BeforeExitEventArgs : EventArgs
    {
        public BeforeExitEventArgs(bool forceExit)
        {
            this.ForceExit = forceExit;
        }

        public bool ForceExit { get; }

        public bool Cancel { get; set; }

        public List<CancelExitResult> ExitResults { get; } = new List<CancelExitResult>();
    }
}
