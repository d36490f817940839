/*
 * Two Windows helpers live here. PluginUpdater hashes the shell extension DLL that sits beside
 * this assembly and compares that hash and the storage provider CLSID with values kept in
 * RegistrySettings. On a mismatch, when no reboot is scheduled, it kills the explorer processes in
 * the current session and then records the new values. It then starts explorer if none runs in the
 * session. ProcessUtil asks the Windows Restart Manager which processes hold a file and turns them
 * into ApplicationInfo entries.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Threading;
using log4net;
using Dordalor.Client;
using Dordalor.Client.Windows.Shell;

namespace Dordalor.Client.Windows
{
	public static class PluginUpdater {
		static readonly ILog log = LogManager.GetLogger(typeof (PluginUpdater));
		const string SHELL_EXTENSION_FILENAME_64 = "DordalorShellExt.dll";

		/// <summary>
		/// Any exception after the argument checks is logged and swallowed. The settings are
		/// written only after RestartExplorer returns, so a failure there keeps the old values and
		/// the next call tries again.
		/// </summary>
		public static void RestartExplorerIfNeeded(ServiceLocator serviceLocator, RegistrySettings registrySettings) {
			if(serviceLocator == null)
				throw new ArgumentNullException("serviceLocator");
			if(registrySettings == null)
				throw new ArgumentNullException("registrySettings");

			try {
				var shellExtension = Path.Combine(Path.GetDirectoryName(typeof (PluginUpdater).Assembly.Location), SHELL_EXTENSION_FILENAME_64);
				if(File.Exists(shellExtension) == false) {
					log.Warn("No shell extension found.");
					return;
				}
				// The whole DLL is hashed in one TransformFinalBlock call, and its Base64 text is
				// the form stored in PluginHash.
				var sha = serviceLocator.Hash.ConstructHasher();
				sha.Initialize();
				var data = File.ReadAllBytes(shellExtension);
				sha.TransformFinalBlock(data, 0, data.Length);
				var hash = Convert.ToBase64String(sha.Hash);

				var storageProvider = ((ShellIntegration)serviceLocator.OS.ShellIntegration).DordalorStorageProvider;
				// Either a changed DLL or a changed CLSID triggers the restart, but never while a
				// reboot is scheduled. In that case the stored values stay stale until a later
				// call.
				if((hash != registrySettings.PluginHash || storageProvider.CLSID != registrySettings.ShellStorageProviderClsId) && !serviceLocator.Platform.IsRebootScheduled) {
					log.Info("Upgrading the shell plugin");
					RestartExplorer();
					registrySettings.PluginHash = hash;
					registrySettings.ShellStorageProviderClsId = storageProvider.CLSID;
				}
				// This runs whether or not a restart happened, so a missing explorer is started on
				// every successful check.
				VerifyExplorerRunning();
			} catch(Exception ex) {
				log.Error("Exception checking to see if the shell plugin needs to be upgraded: ", ex);
			}
		}

		static void RestartExplorer() {
			var sessionId = Process.GetCurrentProcess().SessionId;
			// ToArray snapshots the explorer processes of this session, and HasExited is then
			// checked lazily for each one just before it is killed.
			foreach(var process in Process.GetProcessesByName("explorer").Where(p => p.SessionId == sessionId).ToArray().Where(p => !p.HasExited)) {
				try {
					process.Kill();
					process.WaitForExit();
				} catch(InvalidOperationException ex) when(process.HasExited) {
					log.Debug($"Explorer process [Id: {process.Id}] has already exited. No need to kill it.", ex);
				} catch(Exception ex) {
					log.Warn($"Exception killing explorer process [Id: {process.Id}].", ex);
				}
			}
			// A fixed three-second pause comes before VerifyExplorerRunning looks for explorer.
			Thread.Sleep(TimeSpan.FromSeconds(3));
		}
		
		static void VerifyExplorerRunning() {
			var sessionId = Process.GetCurrentProcess().SessionId;
			// Only explorer processes in this session count. Those of other sessions are ignored.
			if(!Process.GetProcessesByName("explorer").Any(p => p.SessionId == sessionId)) {
				log.Debug("Explorer didn't restart, restarting explorer");
				Process.Start("explorer.exe");
			}
		}
	}

	public class ProcessUtil : Dordalor.Client.OS.ProcessUtil {
		static readonly ILog log = LogManager.GetLogger(typeof (ProcessUtil));
		[DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
		static extern int RmRegisterResources(uint sessionHandle,
			uint files, string[] filenames,
			uint numberOfapplications, [In] RM_UNIQUE_PROCESS[] applications,
			uint services, string[] serviceNames);

		const int RmRebootReasonNone = 0;
		const int CCH_RM_MAX_APP_NAME = 255;
		const int CCH_RM_MAX_SVC_NAME = 63;

		enum RM_APP_TYPE {
			RmUnknownApp = 0,
			RmMainWindow = 1,
			RmOtherWindow = 2,
			RmService = 3,
			RmExplorer = 4,
			RmConsole = 5,
			RmCritical = 1000
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct RM_PROCESS_INFO {
			public RM_UNIQUE_PROCESS Process;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
			public string AppName;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
			public string ServiceShortName;

			public RM_APP_TYPE ApplicationType;
			public uint AppStatus;
			public uint SessionId;

			[MarshalAs(UnmanagedType.Bool)]
			public bool Restartable;
		}

		[DllImport("rstrtmgr.dll", CharSet = CharSet.Auto)]
		static extern int RmStartSession(out uint sessionHandle, int sessionFlags, string sessionKey);

		[DllImport("rstrtmgr.dll")]
		static extern int RmEndSession(uint sessionHandle);

		[DllImport("rstrtmgr.dll")]
		static extern int RmGetList(uint sessionHandle, out uint procInfoNeeded,
			ref uint procInfo, [In, Out] RM_PROCESS_INFO[] affectedApps, ref uint rebootReasons);

		struct RM_UNIQUE_PROCESS {
			public int ProcessId;
			public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
		}


		/// <summary>
		/// Returns null on any Restart Manager failure. It starts a session under a fresh random
		/// key, registers the single path, calls RmGetList once with no buffer to learn the count,
		/// then calls it again with an array of that size.
		/// </summary>
		Process[] GetProcessesWhoIsLockingFile(string path) {
			uint handle;
			var key = Guid.NewGuid().ToString();
			var launchError = RmStartSession(out handle, 0, key);

			if(launchError != 0) {
				log.Warn("Could not begin restart session.  Unable to determine file locker.");
				return null;
			}

			try {
				uint pnProcInfoNeeded = 0,
					pnProcInfo = 0,
					lpdwRebootReasons = RmRebootReasonNone;
				var resources = new[] {path};

				launchError = RmRegisterResources(handle, (uint) resources.Length, resources, 0, null, 0, null);
				if(launchError != 0) {
					log.Warn("Could not register resource.");
					return null;
				}
				launchError = RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, null,
					ref lpdwRebootReasons);
				// Only the result 234 leads to the second call. A zero result here falls through
				// to return null, and so does any other code after its warning.
				if(launchError == 234)
				{
					// pnProcInfo is set to the array's capacity, so the second call knows how many
					// entries it may fill.
					var processInfo = new RM_PROCESS_INFO[pnProcInfoNeeded];

					// Get the list
					pnProcInfo = pnProcInfoNeeded;
					launchError = RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, processInfo,
						ref lpdwRebootReasons);
					if(launchError == 0)
					{
						// After the second call, pnProcInfo holds the number of entries actually
						// filled.
						var processes = new System.Collections.Generic.List<Process>((int)pnProcInfo);

						// Enumerate all of the results and add them to the 
						// list to be returned
						for(var i = 0; i < pnProcInfo; i++)
						{
							try
							{
								// A process that has exited since the listing makes GetProcessById
								// throw, and it is skipped, so the result can be shorter than
								// pnProcInfo.
								processes.Add(Process.GetProcessById(processInfo[i].Process.ProcessId));
							}// catch the error -- in case the process is no longer running
							catch(ArgumentException) {}
						}
						return processes.ToArray();
					}
					log.Warn("Could not list processes locking resource.");
				}
				else if(launchError != 0) {
					log.Warn("Could not list processes locking resource. Failed to get size of result.");
				}
			} finally {
				// The session is ended on every path out of the try, including the early returns.
				RmEndSession(handle);
			}
			return null;
		}

		/// <summary>
		/// Maps each locking process to its name and id. A null result or any exception gives an
		/// empty array, so callers never receive null.
		/// </summary>
		public override Dordalor.Client.OS.ApplicationInfo[] GetApplicationsLockingTheFile(string path) {
			try {
				var processes = GetProcessesWhoIsLockingFile(path);
				if(processes != null){
					var applications = new System.Collections.Generic.List<Dordalor.Client.OS.ApplicationInfo>();
					foreach(var process in processes) {
						applications.Add(new Dordalor.Client.OS.ApplicationInfo(process.ProcessName, process.Id));
					}
					return applications.ToArray();
				}
			}
			catch(Exception ex) {
				log.Warn("Unable to retrive process who has locked the file:" + path, ex);
			}
			return new Dordalor.Client.OS.ApplicationInfo[0];
		}
	}
}
