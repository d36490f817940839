/*
 * Initializable contract exposing the pre-exit queue length, a session-ending cancellation check,
 * scheduling of non-null pre-exit actions and a shutdown UI event.
 */
using JetBrains.Annotations;
using Dordalor.Client.Events;
using Dordalor.Client.Startup;
using System;

namespace Dordalor.Client.OS
{
	public interface IShutdownManager : IInitializable
	{
		int PreExitQueueLength { get; }
		bool CheckSessionEndingCancelation();

		void SchedulePreExitAction([NotNull] Action cleanupAction);

		event EventHandler<DisplayShutdownUiEventArgs> DisplayShutdownUi;
	}
}
