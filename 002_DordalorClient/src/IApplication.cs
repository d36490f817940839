/*
 * Declares what the client application exposes to the rest of the program: exit and shutdown
 * events, Exit and Terminate calls, and version, build and instance identity.
 */
using System;
using Dordalor.Client.Events;

namespace Dordalor.Client {

	public interface IApplication {

		event EventHandler<BeforeExitEventArgs> BeforeExit;
		event EventHandler<ExitEventArgs> Exiting;
		event EventHandler Terminating;
		event EventHandler SessionEnding;

		Version Version { get; }
		string BuildId { get; }
		Guid InstanceId { get; }

		CancelExitResult Exit(bool forceExit = false);
		void Terminate();

		void CallbackIfInternalBuild(MessageBoxDelegate messageBoxDelegate);

		bool IsRunning {get;}
		String UserAgent { get; }
		string ApplicationDirectoryPath { get; }
		void OnSessionEnding();
	}
}
