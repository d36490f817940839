/*
 * Runs the service's startup sequence unchanged for the IRM edition, except that
 * IsUrlEventTranslatorEnabled always returns false.
 */
using System.Timers;
using Retlang.Channels;
using Retlang.Fibers;
using Retlang.Processes;
using Dordalor.Client.Service;

namespace Dordalor.Client.IRM
{
    public class StartupSequence : Dordalor.Client.Service.StartupSequence
    {
        public StartupSequence(ServiceLocator serviceLocator)
            : base(serviceLocator)
        {
        }

        protected override bool IsUrlEventTranslatorEnabled
        {
            get { return false; }
        }
    }
}
