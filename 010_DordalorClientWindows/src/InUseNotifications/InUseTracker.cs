/*
 * Tracks which Office documents are open on Windows and drives the in-use badge shown for the
 * foreground Office window. Window hooks, mouse and edit notifications, and tracker and Office app
 * events are mostly moved onto this.fiber, where handlers resolve a window to an Office app type,
 * connect to that process through TryConnectToOfficeApplication and replace activeOfficeAppWindow.
 * They then publish show or hide badge events and schedule polls, and PollFilesInUse reads the
 * connected apps in processIdToOfficeApp to list open files. StartOverride and SetEventHooks both
 * have to run before events arrive, and OnApplicationExiting tears the hooks down.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

using log4net;

using Retlang.Channels;
using Retlang.Core;

using Dordalor.Client.Cache;
using Dordalor.Client.Input;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Services;
using Dordalor.Client.Windows.Interop;
using Dordalor.Client.Windows.UI;

namespace Dordalor.Client.Windows.InUseNotifications
{
	/// <summary>
	/// <see cref="InUseTracker"/> available for Windows platforms.
	/// </summary>
	public sealed class InUseTracker : Client.InUseNotifications.InUseTracker
	{
		#region Private members

		private static readonly ILog log = LogManager.GetLogger(typeof(InUseTracker));

		/// <summary>
		/// COM error code that PollFilesInUse reports as "App is busy" rather than as a general
		/// access error.
		/// </summary>
		private const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int)0x8001010A);

		/// <summary>
		/// Shared registry of per-document trackers; it is passed into every OfficeApp and
		/// MainOfficeAppWindow built here, so all of them see the same tracker set.
		/// </summary>
		private readonly OfficeDocumentStateTrackers officeDocumentStateTrackers;

		/// <summary>
		/// The four hook sources are created in SetEventHooks and are disposed and set back to null
		/// in CleanUp.
		/// </summary>
		private WindowEventSource eventSourceWindowObject;
		private WindowEventSource eventSourceWindowActivation;
		private WindowEventSource eventSourceWindowMinimizeEnd;
		private WindowEventSource eventSourceWindowMoveSize;

		/// <summary>
		/// Replaced as a whole object and never edited in place, except for IsEditorWindowFocused.
		/// The event-source callbacks read it directly before enqueueing work, which is why it is
		/// volatile.
		/// </summary>
		private volatile MainOfficeAppWindow activeOfficeAppWindow;
		/// <summary>
		/// Handle of the Office main window that is being moved or resized, or zero. While it is
		/// non-zero, SendInUseBadgeEvent hides the badge instead of showing it.
		/// </summary>
		private volatile IntPtr resizedAppWindowHandle;
		/// <summary>
		/// Keyed by process id. The immutable map is swapped for a new one on each add or remove,
		/// so any enumeration works on a snapshot that cannot change under it.
		/// </summary>
		private volatile IImmutableDictionary<uint, OfficeApp> processIdToOfficeApp;

		#endregion

		#region InUseTracker members

		/// <inheritdoc />
		protected override void OnApplicationExiting()
		{
			// Hooks and trackers are released before the base class finishes its own exit
			// handling.
			this.CleanUp();

			base.OnApplicationExiting();
		}

		/// <inheritdoc />
		protected override void StartOverride()
		{
			// Both subscriptions deliver on this.fiber, so their handlers run in order with the
			// queued window-event work.
			this.serviceLocator.Sync.FileSubmitted.Subscribe(this.fiber, m => this.OnFileSubmitted(m.TrackedFile));
			this.serviceLocator.InUseNotifications.LocalMachineOpenedFile.Subscribe(this.fiber, this.OnLocalMachineOpenedFile);

			this.officeDocumentStateTrackers.LastFileClosed += (sender, e) => this.fiber.Enqueue(() => this.OfficeAppLastFileClosed(sender, e));
			// Tracker events can arrive on another thread, so they are moved onto the fiber.
			// LastFileClosed is enqueued the same way.
			this.officeDocumentStateTrackers.FileStateChanged += (sender, e) => this.fiber.Enqueue(() => this.OnDocumentStateTrackerFileStateChanged(sender, e));

			// The first scan of already-running Office windows is queued rather than run inline,
			// so it runs on the fiber after any work queued before it.
			this.fiber.Enqueue(this.ConnectToRunningOfficeApplications);
		}

		/// <inheritdoc />
		protected override void PollFilesInUse(IEnumerable<OfficeAppType> officeAppTypes, out ICollection<FileInUse> filesInUse)
		{
			// The list is assigned before any early return or throw, so files from apps that did
			// answer are still held here when InUseException is thrown below.
			filesInUse = new List<FileInUse>();

			// With no connected apps, the result is an empty list and no exception is thrown.
			if (!this.processIdToOfficeApp.Any())
			{
				return;
			}

			// The snapshot is copied to an array so that later swaps of processIdToOfficeApp
			// cannot affect this loop.
			var officeApps = this.processIdToOfficeApp.Values
				.Where(x => officeAppTypes.Contains(x.ApplicationType))
				.ToArray();

			var busyApps = new List<OfficeAppType>();

			foreach (var officeApp in officeApps)
			{
				try
				{
					// Files are enumerated first and the timestamp is taken afterwards, once per
					// app, so every file from one app gets the same modified date.
					OfficeFileInUse[] currentFilesInUse = officeApp.EnumerateFiles().ToArray();
					DateTime modifiedDate = this.serviceLocator.GetUtcNow();

					foreach (OfficeFileInUse fileInUse in currentFilesInUse)
					{
						var syncPath = new SyncPath(fileInUse.FullFileName);
						// A file counts as edited only when its status is EditPending; every other
						// status is reported as not edited.
						var edited = fileInUse.Status == FileInUseStatus.EditPending;

						filesInUse.Add(this.CreateFileInUse(syncPath, fileInUse.AppType, edited, modifiedDate));
					}
				}
				catch (OperationCanceledException ex)
				{
					InUseTracker.log.DebugFormat("App is busy. Reason: {0} [{1}]", ex.Message, officeApp);

					// A cancelled enumeration is treated like a busy app: it is retried later and
					// does not stop the other apps from being polled.
					busyApps.Add(officeApp.ApplicationType);
				}
				catch (Exception ex)
				{
					// Every other failure also marks the app as busy; the COM error code only
					// changes the wording of the log line.
					var comEx = ex as COMException;
					var error = comEx != null && comEx.ErrorCode == RPC_E_SERVERCALL_RETRYLATER
						? "App is busy"
						: "App access error";

					var message = string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", error, officeApp);
					InUseTracker.log.DebugFormat(message);

					busyApps.Add(officeApp.ApplicationType);
				}
			}

			// Example: with Word and Excel requested, Word returns two files and Excel throws
			// RETRYLATER. filesInUse then holds two entries, one Excel poll is rescheduled and
			// InUseException lists Excel. If two processes of the same type fail, that type is
			// listed and rescheduled twice.
			if (busyApps.Any())
			{
				foreach (var app in busyApps)
				{
					this.SchedulePollFilesInUse(app);
				}

				throw new InUseException(
					"Some applications were busy or inaccessible", busyApps);
			}
		}

		#endregion

		/// <summary>
		/// Maps the sync path back to its local path and returns the first connected app of the
		/// same type that reports the file as open, or null if none does.
		/// </summary>
		internal OfficeApp GetOfficeAppByFileInUse(FileInUse fileInUse)
		{
			var fileInUseFileName = fileInUse.SyncPath.CalculateOriginalPath();
			var officeApp = this.processIdToOfficeApp.Values.FirstOrDefault(officeApp =>
				officeApp.ApplicationType == fileInUse.AppType &&
				officeApp.IsFileOpened(fileInUseFileName));

			return officeApp;
		}

		/// <summary>
		/// Serves both the foreground source and the minimize-end source, because SetEventHooks
		/// attaches this handler to both.
		/// </summary>
		private void OnWindowActivationMessageEvent(object sender, WindowMessageEventArgs e)
		{
			// Only events about the window itself, with both ObjectId and ChildId zero, are
			// handled; events for child objects are ignored.
			if (e.ObjectId != 0 || e.ChildId != 0)
			{
				return;
			}

			switch (e.Type)
			{
				case NativeMethods.EVENT_SYSTEM_FOREGROUND:
				case NativeMethods.EVENT_SYSTEM_MINIMIZEEND:
					this.fiber.Enqueue(() => this.OnSystemForegroundChanged(e.WindowHandle));

					break;
			}
		}

		/// <summary>
		/// Raised through the FileEditSuspected channel, which SetEventHooks subscribes on
		/// this.fiber.
		/// </summary>
		private void OnFileEditSuspected()
		{
			// Only Word with its editor focused triggers a poll here. The poll is queued for Word,
			// whatever window is active when the action runs.
			if (this.activeOfficeAppWindow.ApplicationType == OfficeAppType.Word &&
				this.activeOfficeAppWindow.IsEditorWindowFocused)
			{
				this.fiber.Enqueue (() => this.SchedulePollFilesInUse(OfficeAppType.Word));
			}
		}

		private void OnMouseInputEvent(MouseInputEventParams e)
		{
			// Clicks are ignored unless an Office window is currently active.
			if (!this.activeOfficeAppWindow.ApplicationType.HasValue)
			{
				return;
			}

			if (e.Type != MouseInputType.Down)
			{
				return;
			}

			if (e.Type == MouseInputType.Down)
			{
				// The click point is truncated to integer screen coordinates to find the window
				// under the cursor.
				var pt = new NativeMethods.POINT { x = (int)e.Point.X, y = (int)e.Point.Y };
				var hWnd = NativeMethods.WindowFromPoint(pt);

				if (IntPtr.Zero != hWnd)
				{
					OfficeAppType? appType = null;

					// First the clicked window's root is tested against the Office main-window
					// classes. If that fails, the root owner is tested, but only when the owner is
					// enabled.
					var hRoot = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);

					if (IntPtr.Zero != hRoot)
					{
						appType = OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(hRoot));
					}

					if (!appType.HasValue)
					{
						var hRootOwner = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.RootOwner);

						if (IntPtr.Zero != hRootOwner)
						{
							var isRootOwnerEnabled = NativeMethods.IsWindowEnabled(hRootOwner);

							appType = isRootOwnerEnabled
								? OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(hRootOwner))
								: null;
						}
					}

					// The poll is for the app that owns the clicked window, which may differ from
					// the active window's app. It runs only while the active Office main window is
					// enabled.
					if (appType.HasValue &&
						this.activeOfficeAppWindow.Handle != IntPtr.Zero &&
						NativeMethods.IsWindowEnabled(this.activeOfficeAppWindow.Handle))
					{
						this.fiber.Enqueue(() => this.SchedulePollFilesInUse(appType.Value));
					}
				}
			}
		}

		/// <summary>
		/// Runs on the fiber for both foreground and minimize-end events. Nothing happens unless
		/// UpdateActiveAppWindow reports a change of active window.
		/// </summary>
		private void OnSystemForegroundChanged(IntPtr windowHandle)
		{
			if (this.UpdateActiveAppWindow(windowHandle))
			{
				// A new foreground window ends any move or resize still recorded, so the badge is
				// not held hidden by a stale handle.
				this.resizedAppWindowHandle = IntPtr.Zero;

				// The app type is passed even when it is null, that is, when a non-Office window
				// took the foreground.
				this.SchedulePollFilesInUse(this.activeOfficeAppWindow.ApplicationType);

				if (this.activeOfficeAppWindow.ApplicationType.HasValue)
				{
					this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
				}
				else
				{
					this.SendDeactivateInUseBadgeEvent();
				}
			}
		}

		private bool SendInUseBadgeEvent(MainOfficeAppWindow officeAppWindow)
		{
			return this.SendInUseBadgeEvent(officeAppWindow.GetDocumentInfo(), officeAppWindow.Handle);
		}

		/// <summary>
		/// Shows the badge only when the window handle is non-zero and the document info is present
		/// and not in a special view mode. The file must also be in the sync cache with a cloud id,
		/// not be excluded, and no window may be mid-resize. Every other path publishes a hide
		/// event, and the Publish result is returned.
		/// </summary>
		private bool SendInUseBadgeEvent(OfficeDocumentInfo documentInfo, IntPtr windowHandle)
		{
			if (windowHandle != IntPtr.Zero &&
				documentInfo != null &&
				!documentInfo.SpecialViewMode)
			{
				var syncPath = new SyncPath(documentInfo.FileName);

				// Only files already known to sync with a cloud id are eligible; a file found
				// without a cloud id is hidden without a log entry.
				if (this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out TrackedFile trackedFile) &&
					trackedFile.CloudFileId.HasValue)
				{
					if (!this.serviceLocator.Exclude.ExclusionSet.Excludes(syncPath))
					{
						// An excluded file skips this branch and falls through to the hide event
						// at the end.
						return this.resizedAppWindowHandle != IntPtr.Zero
							? this.SendDeactivateInUseBadgeEvent()
							: this.SendActivateInUseBadgeEvent(syncPath, windowHandle);
					}
				}
				else
				{
					InUseTracker.log.DebugFormat(CultureInfo.InvariantCulture,
						"File is not present in sync data cache [File=\"{0}\"]", syncPath);
				}
			}

			return this.SendDeactivateInUseBadgeEvent();
		}

		private bool SendActivateInUseBadgeEvent(SyncPath syncPath, IntPtr windowhandle)
		{
			return InUseBadgeEvents.VisibilityChanged.Publish(
				InUseBadgeVisibilityChangeEventArgs.CreateVisible(windowhandle, syncPath));
		}

		private bool SendDeactivateInUseBadgeEvent()
		{
			return InUseBadgeEvents.VisibilityChanged.Publish(
				InUseBadgeVisibilityChangeEventArgs.CreateHidden());
		}

		/// <summary>
		/// Returns true when the active Office window changed, and always returns true for a zero
		/// handle. Callers use the result to decide whether to poll and update the badge.
		/// </summary>
		private bool UpdateActiveAppWindow(IntPtr windowHandle)
		{
			if (windowHandle == IntPtr.Zero)
			{
				// A zero handle means no foreground window, so the sentinel is stored and input
				// hooks are switched off even if they were already off.
				this.activeOfficeAppWindow = MainOfficeAppWindow.NON_OFFICE_WINDOW;

				this.DisableInUseMouseHooks();
				this.DisableInUseKeyboardHooks();

				return true;
			}

			OfficeAppType? appType = null;

			var hActiveAppWindow = IntPtr.Zero;
			var hActiveAppEditorWindow = IntPtr.Zero;

			var oldhWnd = this.activeOfficeAppWindow.Handle;
			var oldEdithWnd = this.activeOfficeAppWindow.EditorHandle;
			var oldApp = this.activeOfficeAppWindow.Application;

			// The Office main window is looked for first at the root of the given window. If the
			// root is not an Office main window, it is looked for at the root owner, which must be
			// both enabled and visible.
			var hRoot = NativeMethods.GetAncestor(windowHandle, NativeMethods.AncestorFlags.Root);

			if (IntPtr.Zero != hRoot)
			{
				appType = OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(hRoot));
				hActiveAppWindow = appType.HasValue ? hRoot : IntPtr.Zero;
			}

			if (!appType.HasValue)
			{
				var hRootOwner = NativeMethods.GetAncestor(windowHandle, NativeMethods.AncestorFlags.RootOwner);

				if (IntPtr.Zero != hRootOwner)
				{
					var isRootOwnerEnabledAndVisible =
						NativeMethods.IsWindowEnabled(hRootOwner) &&
						NativeMethods.IsWindowVisible(hRootOwner);

					appType = isRootOwnerEnabledAndVisible
						? OfficeHelper.GetAppTypeByMainWindowClass(OfficeHelper.GetWindowClassName(hRootOwner))
						: null;

					hActiveAppWindow = appType.HasValue ? hRootOwner : IntPtr.Zero;
				}
			}

			// The editor handle is derived only for an Office window; for any other window both
			// handles stay zero.
			hActiveAppEditorWindow = appType.HasValue
				? OfficeHelper.GetEditorWindowHandle(appType.Value, hActiveAppWindow)
				: IntPtr.Zero;

			// A change is detected when the main or editor handle differs. It is also detected
			// when the same Office window is active but no app object was connected before, so the
			// connection is retried.
			if ((hActiveAppWindow != oldhWnd) ||
				(hActiveAppEditorWindow != oldEdithWnd) ||
				(hActiveAppWindow != IntPtr.Zero && appType.HasValue && (null == oldApp)))
			{
				var window = MainOfficeAppWindow.NON_OFFICE_WINDOW;

				if ((hActiveAppWindow != IntPtr.Zero) && appType.HasValue)
				{
					OfficeApp officeApp;

					// The connect result is ignored; the window record is built even when
					// officeApp comes back null, and the third condition above retries it on the
					// next update.
					this.TryConnectToOfficeApplication(appType.Value, hActiveAppEditorWindow, out officeApp);

					var className = hActiveAppWindow != IntPtr.Zero
						? OfficeHelper.GetWindowClassName(hActiveAppWindow)
						: null;

					window = new MainOfficeAppWindow(
						hActiveAppWindow, hActiveAppEditorWindow, className, appType, officeApp, this.officeDocumentStateTrackers);

					// A freshly activated Office window starts as editor-focused; OnWindowFocus
					// later corrects the flag from the focused child's class.
					window.IsEditorWindowFocused = true;
				}

				this.activeOfficeAppWindow = window;

				if (this.activeOfficeAppWindow.ApplicationType.HasValue)
				{
					// Input hooks run only while an Office window is active, so clicks and key
					// input elsewhere produce no events.
					this.EnableInUseMouseHooks();
					this.EnableInUseKeyboardHooks();

					InUseTracker.log.DebugFormat(
						"Application window activated. [AppType={0}, Class={1}, Handle={2}], OldHandle={3}",
						window.ApplicationType.Value.ToString(),
						window.ClassName,
						window.Handle.ToString("X8"),
						oldhWnd.ToString("X8"));
				}
				else
				{
					this.DisableInUseMouseHooks();
					this.DisableInUseKeyboardHooks();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Show, hide, location and name changes are handled only for the window itself, with
		/// ObjectId and ChildId both zero. Focus events are forwarded for any object.
		/// </summary>
		private void OnWindowObjectMessageEvent(object sender, WindowMessageEventArgs e)
		{
			switch (e.Type)
			{
				case NativeMethods.EVENT_OBJECT_SHOW:
					if ((e.ObjectId | e.ChildId) == 0)
					{
						this.fiber.Enqueue(() => this.OnWindowShow(e.WindowHandle));
					}

					break;

				case NativeMethods.EVENT_OBJECT_HIDE:
					if ((e.ObjectId | e.ChildId) == 0)
					{
						this.fiber.Enqueue(() => this.OnWindowHide(e.WindowHandle));
					}

					break;

				case NativeMethods.EVENT_OBJECT_FOCUS:
					this.fiber.Enqueue(() => this.OnWindowFocus(e.WindowHandle));

					break;

				case NativeMethods.EVENT_OBJECT_LOCATIONCHANGE:
					if ((e.ObjectId | e.ChildId) == 0)
					{
						// Location changes are queued only while an Office window is active and no
						// move or resize is in progress, so dragging a window does not queue work
						// for every step.
						if (this.activeOfficeAppWindow.ApplicationType.HasValue)
						{
							if (this.resizedAppWindowHandle == IntPtr.Zero)
							{
								this.fiber.Enqueue(() => this.OnWindowLocationChange(e.WindowHandle));
							}
						}
					}

					break;

				case NativeMethods.EVENT_OBJECT_NAMECHANGE:
					if ((e.ObjectId | e.ChildId) == 0)
					{
						if (this.activeOfficeAppWindow.ApplicationType.HasValue)
						{
							// Name changes matter only for app types that have document state
							// trackers, because OnWindowNameChange looks the tracker up by window
							// handle.
							if (OfficeDocumentStateTrackers.IsTrackerSupportedAppType(this.activeOfficeAppWindow.ApplicationType.Value))
							{
								this.fiber.Enqueue(() => this.OnWindowNameChange(e.WindowHandle));
							}
						}
					}

					break;
			}
		}

		private void OnWindowMoveSizeMessageEvent(object sender, WindowMessageEventArgs e)
		{
			if (e.ObjectId != 0 || e.ChildId != 0)
			{
				return;
			}

			switch (e.Type)
			{
				// Move or resize start is tracked only for windows whose own class is an Office
				// main-window class. The handle is recorded and the badge hidden until the
				// matching end event.
				case NativeMethods.EVENT_SYSTEM_MOVESIZESTART:
					{
						var windowClassName = OfficeHelper.GetWindowClassName(e.WindowHandle);
						var windowAppType = OfficeHelper.GetAppTypeByMainWindowClass(windowClassName);

						if (windowAppType.HasValue)
						{
							this.fiber.Enqueue(() =>
							{
								InUseTracker.log.DebugFormat(
									"Window is being moved or resized. [AppType={0}, Class={1}, Handle={2}]",
									windowAppType.HasValue ? windowAppType.Value.ToString() : "UNKNOWN",
									windowClassName,
									e.WindowHandle.ToString("X8"));

								this.resizedAppWindowHandle = e.WindowHandle;

								this.SendDeactivateInUseBadgeEvent();
							});
						}
					}

					break;

				case NativeMethods.EVENT_SYSTEM_MOVESIZEEND:
					{
						this.fiber.Enqueue(() =>
						{
							// An end event is handled only for the same handle that started the
							// move, so ends for other windows leave the state alone.
							if (this.resizedAppWindowHandle == e.WindowHandle)
							{
								// The handle is cleared before the badge is rebuilt, because
								// SendInUseBadgeEvent hides the badge while this field is
								// non-zero.
								this.resizedAppWindowHandle = IntPtr.Zero;

								var windowClassName = OfficeHelper.GetWindowClassName(e.WindowHandle);
								var windowAppType = OfficeHelper.GetAppTypeByMainWindowClass(windowClassName);

								InUseTracker.log.DebugFormat(
									"The movement or resizing of a window has finished. [AppType={0}, Class={1}, Handle={2}]",
									windowAppType.HasValue
										? windowAppType.Value.ToString()
										: "UNKNOWN",
									windowClassName,
									e.WindowHandle.ToString("X8"));

								// The document info comes from the active Office window, not from
								// the moved window. For a non-Office class it is null, which makes
								// SendInUseBadgeEvent hide the badge.
								var documentInfo =
									windowAppType.HasValue
										? this.activeOfficeAppWindow.GetDocumentInfo()
										: null;

								this.SendInUseBadgeEvent(documentInfo, e.WindowHandle);
							}
						});
					}

					break;
			}
		}

		/// <summary>
		/// Acts only when focus lands inside the active Office main window, meaning the focused
		/// window's root is that main window.
		/// </summary>
		private void OnWindowFocus(IntPtr hWnd)
		{
			if (this.activeOfficeAppWindow.Handle == IntPtr.Zero)
			{
				return;
			}

			var hRoot = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);

			if (hRoot != this.activeOfficeAppWindow.Handle)
			{
				return;
			}

			var windowDocumentEditorClassName = OfficeHelper.GetWindowClassName(hWnd);
			var appType = OfficeHelper.GetAppTypeByDocumentEditorClass(windowDocumentEditorClassName);

			// Focus counts as editor focus only when the focused window has a document-editor
			// class and the main window is enabled.
			this.activeOfficeAppWindow.IsEditorWindowFocused =
				appType.HasValue && NativeMethods.IsWindowEnabled(this.activeOfficeAppWindow.Handle);

			if (this.activeOfficeAppWindow.IsEditorWindowFocused)
			{
				// When no app is connected yet, or focus moved to a different editor window, the
				// active window is rebuilt from the focused handle and that app type is polled.
				if (
					(null == this.activeOfficeAppWindow.Application) ||
					(hWnd != this.activeOfficeAppWindow.EditorHandle))
				{
					this.UpdateActiveAppWindow(hWnd);

					this.SchedulePollFilesInUse(appType);
				}

				var documentInfo = this.activeOfficeAppWindow.GetDocumentInfo();

				if (null != documentInfo)
				{
					this.SendInUseBadgeEvent(documentInfo, this.activeOfficeAppWindow.Handle);
				}
			}
		}

		/// <summary>
		/// Re-evaluates the badge for the active main window so it is shown or hidden again after
		/// the window moves.
		/// </summary>
		private void OnWindowLocationChange(IntPtr hWnd)
		{
			if (hWnd != this.activeOfficeAppWindow.Handle)
			{
				return;
			}

			InUseTracker.log.DebugFormat(
				"Window changed location. [AppType={0}, Class=\"{1}\", Handle={2}]",
				this.activeOfficeAppWindow.ApplicationType.HasValue
					? this.activeOfficeAppWindow.ApplicationType.ToString()
					: "UNKNOWN",
				this.activeOfficeAppWindow.ClassName,
				this.activeOfficeAppWindow.Handle.ToString("X8"));

			this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
		}

		private void OnWindowNameChange(IntPtr hWnd)
		{
			// A window name change that maps to a tracker is checked for a new file name, for
			// example after Save As; the comparison ignores case.
			var tracker = this.officeDocumentStateTrackers.GetByNameChangeWindowHandle(hWnd);

			if (tracker != null)
			{
				string oldFilename = tracker.Filename;

				tracker.RefreshFilename();

				string newFilename = tracker.Filename;

				if (!string.Equals(newFilename, oldFilename, StringComparison.InvariantCultureIgnoreCase))
				{
					InUseTracker.log.DebugFormat(
						"File \"{0}\" was saved as \"{1}\" [AppType={2}]",
						oldFilename,
						newFilename,
						tracker.DocumentWindow.AppType);

					// On a rename, the app type is polled again and the badge is rebuilt for the
					// active window, so it follows the new path.
					this.SchedulePollFilesInUse(tracker.DocumentWindow.AppType);

					this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
				}
			}
		}
 
		/// <summary>
		/// Maps a newly shown window to an app type and the handle of its document editor window.
		/// Word and Excel editor classes are used as they are; Word's main class and the ribbon are
		/// resolved to their editor.
		/// </summary>
		private void OnWindowShow(IntPtr hWnd)
		{
			var hWndOfficeWindow = IntPtr.Zero;
			var windowClassName = OfficeHelper.GetWindowClassName(hWnd);

			OfficeAppType? officeAppType = null;

			switch (windowClassName)
			{
				case "_WwG":
					officeAppType = OfficeAppType.Word;
					hWndOfficeWindow = hWnd;

					break;

				case "OpusApp":
					officeAppType = OfficeAppType.Word;
					hWndOfficeWindow = OfficeHelper.GetEditorWindowHandle(officeAppType.Value, hWnd);

					break;

				case "EXCEL7":
					officeAppType = OfficeAppType.Excel;
					hWndOfficeWindow = hWnd;

					break;

				// These classes count as PowerPoint only when their root window is a PowerPoint
				// main window; otherwise the window is ignored.
				case "mdiClass":
				case "paneClassDC":
					{
						var hRoot = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);

						var hRootWinClass = IntPtr.Zero != hRoot
							? OfficeHelper.GetWindowClassName(hRoot)
							: null;

						var hRootAppType = OfficeHelper.GetAppTypeByMainWindowClass(hRootWinClass);

						if (hRootAppType == OfficeAppType.PowerPoint)
						{
							officeAppType = OfficeAppType.PowerPoint;
							hWndOfficeWindow = hWnd;
						}
					}

					break;

				case "MsoCommandBar":
					{
						var windowText = OfficeHelper.GetWindowText(hWnd);

						// A command bar is used only when its window text is exactly "Ribbon". The
						// editor window is then taken from its root Office window.
						if (windowText == "Ribbon")
						{
							var hRoot = NativeMethods.GetAncestor(hWnd, NativeMethods.AncestorFlags.Root);

							var hRootWinClass = IntPtr.Zero != hRoot
								? OfficeHelper.GetWindowClassName(hRoot)
								: null;

							officeAppType = OfficeHelper.GetAppTypeByMainWindowClass(hRootWinClass);

							if (officeAppType.HasValue)
							{
								hWndOfficeWindow = OfficeHelper.GetEditorWindowHandle(
									officeAppType.Value, hRoot);
							}
						}
					}

					break;
			}

			if (officeAppType.HasValue)
			{
				InUseTracker.log.DebugFormat(
					"Window opened [AppType={0}, Class=\"{1}\", Handle={2}]",
					officeAppType,
					windowClassName,
					hWndOfficeWindow.ToString("X8"));

				OfficeApp officeApp;

				// If the editor handle came back zero, TryConnectToOfficeApplication returns false
				// and the shown window is ignored.
				var appConnected = this.TryConnectToOfficeApplication(officeAppType.Value, hWndOfficeWindow, out officeApp);

				if (appConnected)
				{
					// The active window is updated from the editor handle, which
					// UpdateActiveAppWindow resolves back up to its main window.
					this.UpdateActiveAppWindow(hWndOfficeWindow);

					this.SchedulePollFilesInUse(officeAppType);

					if (this.activeOfficeAppWindow.ApplicationType.HasValue)
					{
						this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
					}
					else
					{
						this.SendDeactivateInUseBadgeEvent();
					}
				}
			}
		}

		/// <summary>
		/// The tracker for the hidden handle is removed whatever window it is. The badge is hidden
		/// and a poll is scheduled only when the active main window itself was hidden.
		/// </summary>
		private void OnWindowHide(IntPtr hWnd)
		{
			this.officeDocumentStateTrackers.RemoveDocumentStateTracker(hWnd);

			if (this.activeOfficeAppWindow.Handle != IntPtr.Zero && this.activeOfficeAppWindow.Handle == hWnd)
			{
				InUseTracker.log.DebugFormat(
					"Document window closed: [AppType={0}, Class={1}, Handle={2}].",
					this.activeOfficeAppWindow.ApplicationType,
					this.activeOfficeAppWindow.ClassName,
					hWnd.ToString("X8"));

				this.SendDeactivateInUseBadgeEvent();

				this.SchedulePollFilesInUse(this.activeOfficeAppWindow.ApplicationType);
			}
		}

		/// <summary>
		/// When a document becomes unsaved, its tracker's events are disconnected.
		/// OnLocalMachineOpenedFile connects tracker events again by file name, and a poll is
		/// scheduled in both cases.
		/// </summary>
		private void OnDocumentStateTrackerFileStateChanged(object sender, OfficeDocumentStateTrackers.FileStateChangedEventArgs e)
		{
			var documentStateTracker = e.DocumentStateTracker;

			if (documentStateTracker.IsDocumentSaved == false)
			{
				documentStateTracker.DisconnectEvents();
			}

			SchedulePollFilesInUse(e.AppType);
		}

		/// <summary>
		/// A submitted file may now have a cloud id, so the foreground window is re-resolved and
		/// the badge rebuilt for it.
		/// </summary>
		private void OnFileSubmitted(Cache.TrackedFile trackedFile)
		{
			this.UpdateActiveAppWindow(NativeMethods.GetForegroundWindow());

			if (this.activeOfficeAppWindow.ApplicationType.HasValue)
			{
				this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
			}
		}

		#region Types of Office Document Windows

		/// <summary>
		/// Runs once on the fiber from StartOverride. It adds trackers for document windows that
		/// are already open, connects each app, sets the active window from the foreground and then
		/// polls each distinct app type once.
		/// </summary>
		private void ConnectToRunningOfficeApplications()
		{
			var excelDocumentWindows = ExcelHelper.GetDocumentWindows();
			this.officeDocumentStateTrackers.AddDocumentStateTrackers(excelDocumentWindows);

			var wordDocumentWindows = WordHelper.GetDocumentWindows();
			this.officeDocumentStateTrackers.AddDocumentStateTrackers(wordDocumentWindows);

			var powerPointDocumentWindows = PowerPointHelper.GetDocumentWindows();
			this.officeDocumentStateTrackers.AddDocumentStateTrackers(powerPointDocumentWindows);

			var allDocumentWindows = this.officeDocumentStateTrackers
				.GetAllDocumentStateTrackers()
				.Select(x => x.DocumentWindow)
				.ToArray();

			foreach (var documentWindow in allDocumentWindows)
			{
				OfficeApp officeApp;

				this.TryConnectToOfficeApplication(documentWindow.AppType, documentWindow.Handle, out officeApp);
			}

			this.UpdateActiveAppWindow(NativeMethods.GetForegroundWindow());

			if (this.activeOfficeAppWindow.ApplicationType.HasValue)
			{
				this.SendInUseBadgeEvent(this.activeOfficeAppWindow);
			}

			var activeAppTypes = allDocumentWindows.Select(x => x.AppType).Distinct();

			foreach (var activeAppType in activeAppTypes)
			{
				this.SchedulePollFilesInUse(activeAppType);
			}

			InUseTracker.log.DebugFormat("Number of running apps: {0}", this.processIdToOfficeApp.Count);
		}

		private void OnLocalMachineOpenedFile(FileInUse fileInUse)
		{
			var fileInUseName = fileInUse.SyncPath.CalculateOriginalPath();

			this.officeDocumentStateTrackers.ConnectEvents(fileInUseName);
		}

		/// <summary>
		/// Returns true only when an OfficeApp is connected for the window's process, either one
		/// already in the map or a newly created one. Every failure logs where needed, leaves
		/// officeApp null and returns false.
		/// </summary>
		private bool TryConnectToOfficeApplication(OfficeAppType officeAppType, IntPtr officeWindowHwnd, out OfficeApp officeApp)
		{
			officeApp = null;
			if (IntPtr.Zero == officeWindowHwnd)
			{
				return false;
			}

			OfficeDocumentStateTracker documentStateTracker;
			if (!this.TryGetOrCreateDocumentStateTracker(officeAppType, officeWindowHwnd, out documentStateTracker))
			{
				return false;
			}

			var documentWindow = documentStateTracker.DocumentWindow;
			// An app already connected for the process is reused, so the Add below only ever sees
			// a new key.
			if (this.processIdToOfficeApp.TryGetValue(documentWindow.ProcessId, out officeApp))
			{
				return true;
			}

			try
			{
				var app = GetApplicationByDocumentWindow(documentWindow);

				if (null == app)
				{
					return false;
				}

				try
				{
					officeApp = this.CreateOfficeApp(documentWindow.ProcessId, app);
				}
				finally
				{
					// Word and Excel wrappers receive only the version string, so their COM object
					// is released here. The PowerPoint object is handed to PowerPointApp and is
					// not released.
					if (documentWindow.AppType.IsAny(OfficeAppType.Excel, OfficeAppType.Word))
					{
						COMInterop.SafeReleaseComObject(app);
					}
				}

				// Only apps reporting version 12 or later are kept. Anything lower is disposed and
				// the method returns false.
				if ((int)officeApp.ApplicationVersion >= 12)
				{
					this.processIdToOfficeApp = this.processIdToOfficeApp.Add(officeApp.ProcessId, officeApp);
					officeApp.ConnectEvents();

					// Exit events are moved onto the fiber, where OfficeApplicationExited removes
					// the app and its trackers.
					officeApp.Exited += (sender, e) => this.fiber.Enqueue(() => this.OfficeApplicationExited(sender, e));

					if (officeApp.ApplicationType == OfficeAppType.PowerPoint)
					{
						officeApp.FileStateChanged += (sender, e) => this.fiber.Enqueue(() =>
							this.OfficeAppFileStateChanged(sender, e));

						officeApp.LastFileClosed += this.OfficeAppLastFileClosed;
					}

					return true;
				}

				InUseTracker.log.DebugFormat(
					CultureInfo.InvariantCulture, "Unsupported app version [{0}]", officeApp);

				officeApp?.Dispose();
				officeApp = null;
			}
			catch (OperationCanceledException ex)
			{
				InUseTracker.log.Debug("Failed to access Office Application object model.", ex);

				officeApp = null;
			}
			catch (Exception ex)
			{
				InUseTracker.log.Debug("Failed to access Office Application object model.", ex);

				officeApp = null;
			}

			return false;
		}

		/// <summary>
		/// Returns true when a tracker exists or was created. The window's own class must be an
		/// editor class for the requested type, and its root must resolve to a window in use.
		/// </summary>
		private bool TryGetOrCreateDocumentStateTracker(
			OfficeAppType officeAppType, IntPtr officeWindowHwnd, out OfficeDocumentStateTracker documentStateTracker)
		{
			// first, check if we already have it cached
			documentStateTracker = this.officeDocumentStateTrackers.GetByDocumentWindowHandle(officeWindowHwnd);

			if (documentStateTracker != null)
			{
				return true;
			}

			var windowDocumentEditorClassName = OfficeHelper.GetWindowClassName(officeWindowHwnd);
			var editorAppType = OfficeHelper.GetAppTypeByDocumentEditorClass(windowDocumentEditorClassName);

			if (officeAppType != editorAppType)
			{
				return false;
			}

			var hWndRoot = NativeMethods.GetAncestor(officeWindowHwnd, NativeMethods.AncestorFlags.Root);
			var rootWindow = OfficeHelper.GetWindowInUseByHandle(hWndRoot);

			if (null == rootWindow)
			{
				return false;
			}

			OfficeApp officeApp;
			if (!this.processIdToOfficeApp.TryGetValue(rootWindow.ProcessId, out officeApp))
			{
				// An app not yet connected for this process is first registered through
				// RegisterApplicationInROT, before the tracker is added.
				OfficeHelper.RegisterApplicationInROT(officeAppType, hWndRoot, rootWindow.ProcessId);
			}

			this.officeDocumentStateTrackers.AddDocumentStateTracker(rootWindow);

			documentStateTracker = this.officeDocumentStateTrackers.GetByDocumentWindowHandle(rootWindow.Handle);

			return documentStateTracker != null;
		}

		/// <summary>
		/// Picks the wrapper by the COM application's interface type and builds it through
		/// OfficeHelper.Dispatcher. Null input throws ArgumentNullException and an unknown type
		/// throws NotSupportedException.
		/// </summary>
		private OfficeApp CreateOfficeApp(uint processId, object application)
		{
			if (null == application)
			{
				throw new ArgumentNullException("application");
			}

			OfficeApp officeApp = null;

			if (application is Microsoft.Office.Interop.Word._Application)
			{
				officeApp = OfficeHelper.Dispatcher.InvokeFunc<WordApp>(
					() => new WordApp(this.officeDocumentStateTrackers, processId, ((Microsoft.Office.Interop.Word._Application)application).Version));
			}
			else if (application is Microsoft.Office.Interop.Excel._Application)
			{
				officeApp = OfficeHelper.Dispatcher.InvokeFunc<ExcelApp>(
					() => new ExcelApp(this.officeDocumentStateTrackers, processId, ((Microsoft.Office.Interop.Excel._Application)application).Version));
			}
			else if (application is Microsoft.Office.Interop.PowerPoint.Application)
			{
				officeApp = OfficeHelper.Dispatcher.InvokeFunc<PowerPointApp>(
					() => new PowerPointApp(this.officeDocumentStateTrackers, processId, (Microsoft.Office.Interop.PowerPoint.Application)application));
			}
			else
			{
				throw new NotSupportedException(
					string.Format(CultureInfo.InvariantCulture, "This type of application is not supported."));
			}

			return officeApp;
		}

		/// <summary>
		/// May return null, which TryConnectToOfficeApplication treats as a failed connection.
		/// </summary>
		private static object GetApplicationByDocumentWindow(WindowInUse documentWindowInUse)
		{
			if (null == documentWindowInUse)
			{
				throw new ArgumentNullException("documentWindowInUse");
			}

			if (documentWindowInUse.AppType == OfficeAppType.PowerPoint)
			{
				// Get a PowerPoint application - from the document window or from the active application
				var powerPointApp = documentWindowInUse.GetApplication();

				if (null == powerPointApp)
				{
					powerPointApp = OfficeHelper.Dispatcher.InvokeFunc<Microsoft.Office.Interop.PowerPoint.Application>(
						PowerPointHelper.GetActiveApplication);
				}

				return powerPointApp;
			}

			return documentWindowInUse.GetApplication();
		}

		/// <summary>
		/// Trackers for the process are removed first. The app is then taken out of the map before
		/// its events are disconnected, and the finally block disposes it even if disconnecting
		/// throws.
		/// </summary>
		private void DisconnectOfficeApp(uint officeAppProcessId)
		{
			this.officeDocumentStateTrackers.RemoveDocumentStateTrackersByProcessId(officeAppProcessId);

			OfficeApp officeApplication;

			if (this.processIdToOfficeApp.TryGetValue(officeAppProcessId, out officeApplication))
			{
				try
				{
					this.processIdToOfficeApp = this.processIdToOfficeApp.Remove(officeAppProcessId);
					officeApplication.DisconnectEvents();
				}
				finally
				{
					officeApplication.Dispose();
				}
			}
		}

		#endregion

		#region Events receivers

		private void OfficeAppFileStateChanged(object sender, OfficeFileStateChangedEventArgs e)
		{
			this.SchedulePollFilesInUse(e.AppType);
		}

		/// <summary>
		/// Hides the badge and drops the app for that process; a later window show or focus
		/// connects it again.
		/// </summary>
		private void OfficeAppLastFileClosed(object sender, OfficeAppEventArgs e)
		{
			this.SendDeactivateInUseBadgeEvent();
			this.DisconnectOfficeApp(e.AppProcessId);

			this.SchedulePollFilesInUse(e.AppType);
		}

		private void OfficeApplicationExited(object sender, OfficeAppEventArgs e)
		{
			InUseTracker.log.DebugFormat("App exited [AppType={0}, PID={1}]", e.AppType, e.AppProcessId);

			this.DisconnectOfficeApp(e.AppProcessId);

			this.SchedulePollFilesInUse(e.AppType);
		}

		#endregion

		#region Input Hooks util

		/// <summary>
		/// Input hooks are switched on the UI fiber, not on this.fiber.
		/// </summary>
		private void EnableInUseMouseHooks()
		{
			this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.EnableMouseInputEvents);
		}

		private void EnableInUseKeyboardHooks()
		{
			this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.EnableKeyboardInputEvents);
		}

		private void DisableInUseMouseHooks()
		{
			this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.DisableMouseInputEvents);
		}

		private void DisableInUseKeyboardHooks()
		{
			this.serviceLocator.Threading.UiFiber.Enqueue(this.serviceLocator.InUseNotifications.InUseInputHooks.DisableKeyboardInputEvents);
		}

		#endregion

		#region Event hooks util

		/// <summary>
		/// Initializes event source objects for window events.
		/// </summary>
		public void SetEventHooks()
		{
			this.eventSourceWindowObject = new WindowEventSource(
				NativeMethods.EVENT_OBJECT_SHOW,
				NativeMethods.EVENT_OBJECT_NAMECHANGE);

			this.eventSourceWindowActivation = new WindowEventSource(
				NativeMethods.EVENT_SYSTEM_FOREGROUND,
				NativeMethods.EVENT_SYSTEM_FOREGROUND);

			this.eventSourceWindowMinimizeEnd = new WindowEventSource(
				NativeMethods.EVENT_SYSTEM_MINIMIZEEND,
				NativeMethods.EVENT_SYSTEM_MINIMIZEEND);

			this.eventSourceWindowMoveSize = new WindowEventSource(
				NativeMethods.EVENT_SYSTEM_MOVESIZESTART,
				NativeMethods.EVENT_SYSTEM_MOVESIZEEND);

			this.eventSourceWindowObject.EventRaised += this.OnWindowObjectMessageEvent;
			this.eventSourceWindowActivation.EventRaised += this.OnWindowActivationMessageEvent;
			this.eventSourceWindowMinimizeEnd.EventRaised += this.OnWindowActivationMessageEvent;
			this.eventSourceWindowMoveSize.EventRaised += this.OnWindowMoveSizeMessageEvent;

			this.eventSourceWindowObject.Enable();
			this.eventSourceWindowActivation.Enable();
			this.eventSourceWindowMinimizeEnd.Enable();
			this.eventSourceWindowMoveSize.Enable();

			this.serviceLocator.InUseNotifications.MouseClicked.Subscribe(this.fiber, this.OnMouseInputEvent);
			this.serviceLocator.InUseNotifications.FileEditSuspected.Subscribe(this.fiber, _ => this.OnFileEditSuspected());
		}

		/// <summary>
		/// Each source is null-checked and set to null after disposal, so a second call skips
		/// sources that are already released.
		/// </summary>
		private void CleanUp()
		{
			// Remove event hooks
			if (this.eventSourceWindowMoveSize != null)
			{
				this.eventSourceWindowMoveSize.EventRaised -= this.OnWindowMoveSizeMessageEvent;
				this.eventSourceWindowMoveSize.Dispose();
				this.eventSourceWindowMoveSize = null;
			}

			if (this.eventSourceWindowObject != null)
			{
				this.eventSourceWindowObject.EventRaised -= this.OnWindowObjectMessageEvent;
				this.eventSourceWindowObject.Dispose();
				this.eventSourceWindowObject = null;
			}

			if (this.eventSourceWindowActivation != null)
			{
				this.eventSourceWindowActivation.EventRaised -= this.OnWindowActivationMessageEvent;
				this.eventSourceWindowActivation.Dispose();
				this.eventSourceWindowActivation = null;
			}

			if (this.eventSourceWindowMinimizeEnd != null)
			{
				this.eventSourceWindowMinimizeEnd.EventRaised -= this.OnWindowActivationMessageEvent;
				this.eventSourceWindowMinimizeEnd.Dispose();
				this.eventSourceWindowMinimizeEnd = null;
			}

			this.DisableInUseMouseHooks();
			this.DisableInUseKeyboardHooks();

			// Trackers are dropped last, after hooks stop producing new events.
			this.officeDocumentStateTrackers.RemoveAllDocumentStateTrackers();
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InUseTracker"/> class.
		/// </summary>
		public InUseTracker()
		{
			this.officeDocumentStateTrackers = new OfficeDocumentStateTrackers();
			// Starts with no active Office window, no window being resized and no connected apps.
			this.activeOfficeAppWindow = MainOfficeAppWindow.NON_OFFICE_WINDOW;

			this.resizedAppWindowHandle = IntPtr.Zero;

			this.processIdToOfficeApp = ImmutableDictionary<uint, OfficeApp>.Empty;
		}

		#endregion
	}
}
