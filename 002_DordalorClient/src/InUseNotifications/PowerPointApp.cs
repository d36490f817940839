#region Usings

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

using Dordalor.Client.Drive.Interop;

using log4net;
using Microsoft.Office.Interop.PowerPoint;

#endregion

namespace Dordalor.Client.InUseNotifications
{
	using Application = Microsoft.Office.Interop.PowerPoint.Application;

	/// <summary>
	/// PowerPoint application warpper.
	/// </summary>
	sealed class PowerPointApp : OfficeApp
	{
		#region Logger

		/// <summary>
		/// Logger used in different scenarios in PowerPoint app wrapper.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(PowerPointApp));

		#endregion

		#region Private (instance)

		/// <summary>
		/// HRESULT 0x80048240 returned by PowerPoint COM calls ("An exception has been thrown").
		/// </summary>
		private const int POWERPOINT_E_EXCEPTION = unchecked((int) 0x80048240);

		/// <summary>
		/// PowerPoint COM app interface.
		/// </summary>
		private Application application;

		/// <summary>
		/// COM collection object which represents a DocumentWindows object that represents the document windows for a presentation.
		/// </summary>
		private DocumentWindows windows;

		/// <summary>
		/// Indicates whether the objects was already disposed and all allocated resources are released.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Indicate whether it is possible to make COM calls.
		/// </summary>
		private volatile bool comCallsAllowed;

		/// <summary>
		/// Value of <see cref="DocumentWindows.Count"/> property of PowerPoint COM app.
		/// </summary>
		private volatile int windowsCountBeforeWindowClose;

		/// <summary>
		/// The name of presentation instance with 'before close' event fired.
		/// </summary>
		private string closedPresentationFullName;

		/// <summary>
		/// Indicates whether the handlers below are hooked to the PowerPoint COM app events.
		/// </summary>
		private bool applicationEventsConnected;

		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Class main constructor.
		/// </summary>
		/// <param name="officeDocumentStateTrackers">Application document events tracker.</param>
		/// <param name="processId">Application process id.</param>
		/// <param name="application">Application COM instance.</param>
		public PowerPointApp(OfficeDocumentStateTrackers officeDocumentStateTrackers, uint processId , Application application)
			 : base(officeDocumentStateTrackers, processId, OfficeAppType.MicrosoftPowerPoint, application.Version)
		{
			if (application == null)
				throw new System.ArgumentNullException("application");

			// Initializes object fields
			this.application = application;
			// The Windows collection is cached once so close and deactivate handlers can read
			// Count without refetching it; it is released in Dispose.
			windows = this.application.Windows;

			// Lets COM calls after document instatiation.
			comCallsAllowed = true;
		}

		/// <summary>
		/// Releases all allocated resources.
		/// </summary>
		/// <param name="disposing">Indicates whether the method called by <see cref="System.IDisposable.Dispose"/> method.</param>
		protected sealed override void Dispose(bool disposing)
		{
			// Does nothing if object is already disposed
			if (disposed)
				return;

			if (disposing)
			{
				// Fields are cleared before releasing so no later handler can use a released COM
				// object.
				var appWindows = windows;
				windows = null;

				var app = application;
				application = null;

				// Releases COM object in dedicated thread.
				OfficeHelper.Dispatcher.InvokeAction(() =>
				{
					COMInterop.SafeReleaseComObject(appWindows);
					COMInterop.SafeReleaseComObject(app);
				});
			}

			disposed = true;

			base.Dispose(disposing);
		}

		#endregion

		#region Overriden private methods of abstract base class

		/// <summary>
		/// Hooks the PowerPoint COM app events, on the Office dispatcher like the base class. The close of a
		/// presentation is seen through PresentationCloseFinal from PowerPoint 2010 on, and through
		/// PresentationClose and WindowActivate before.
		/// </summary>
		protected override bool TryConnectEvents()
		{
			if (!base.TryConnectEvents())
				return false;

			application.PresentationClose += PowerPointAppPresentationClose;
			if (ApplicationVersion >= OfficeVersion.Version2010)
				application.PresentationCloseFinal += PowerPointAppPresentationCloseFinal2010Up;
			application.PresentationSave += PowerPointAppPresentationSave;
			application.PresentationNewSlide += PowerPointAppPresentationNewSlide;
			application.WindowSelectionChange += PowerPointAppWindowSelectionChange;
			application.WindowActivate += PowerPointAppWindowActivate;
			application.WindowDeactivate += PowerPointAppWindowDeactivate;
			applicationEventsConnected = true;
			return true;
		}

		protected override void OnDisconnectEvents()
		{
			if (applicationEventsConnected && application != null)
			{
				applicationEventsConnected = false;
				try
				{
					application.PresentationClose -= PowerPointAppPresentationClose;
					if (ApplicationVersion >= OfficeVersion.Version2010)
						application.PresentationCloseFinal -= PowerPointAppPresentationCloseFinal2010Up;
					application.PresentationSave -= PowerPointAppPresentationSave;
					application.PresentationNewSlide -= PowerPointAppPresentationNewSlide;
					application.WindowSelectionChange -= PowerPointAppWindowSelectionChange;
					application.WindowActivate -= PowerPointAppWindowActivate;
					application.WindowDeactivate -= PowerPointAppWindowDeactivate;
				}
				catch (System.Exception exception)
				{
					// PowerPoint may already be gone; its events then go with it.
					HandleException(exception);
				}
			}

			base.OnDisconnectEvents();
		}

		/// <summary>
		/// Enumerates all files open in department by the application.
		/// </summary>
		/// <returns>List of instances of <see cref="OfficeFileInUse"/> class, or an empty list.</returns>
		protected override IEnumerable<OfficeFileInUse> EnumerateFilesOverride()
		{
			// Throws while a final close is in progress, when comCallsAllowed is false, so callers
			// can abandon enumeration instead of calling into a closing app.
			if (!comCallsAllowed)
				throw new System.OperationCanceledException();

			var officeFilesInUse = new List<OfficeFileInUse>();

			foreach (var documentStateTracker in GetDocumentStateTrackers().OfType<PowerPointDocumentStateTracker>())
			{
				try
				{
					if (string.IsNullOrEmpty(documentStateTracker.Filename))
					{
						/* PowerPoint App_Startup/Document_Edit/Document_Close scenario:
						 * - Start PowerPoint.
						 * - Click "Blank presentation".
						 * - Close the presentation (don't click "Save").
						 * Result: a document with Empty file name won't fail enumeration procedure, but we write debug event.
						 */
						log.DebugFormat(CultureInfo.InvariantCulture, "PowerPointApp.Presentation_Save/EnumerateFiles: can't add PowerPoint instance to COM Running Object Table because COM object state is invalid, PowerPoint.Application: {0}.", this);
						continue;
					}

					// Skips duplicate file names.
					if (officeFilesInUse.Exists(officeFile => officeFile.FullFileName == documentStateTracker.Filename))
						continue;

					// Saved is converted with Convert.ToBoolean, so any nonzero MsoTriState,
					// including msoTrue (-1), counts as saved and reports Opened; zero reports
					// Edited.
					var officeFileInUse = CreateOfficeFileInUse(documentStateTracker.Filename, System.Convert.ToBoolean(documentStateTracker.Presentation.Saved) ? FileInUseStatus.Opened : FileInUseStatus.Edited);
					officeFilesInUse.Add(officeFileInUse);
				}
				catch (COMException exception)
				{
					// This one PowerPoint HRESULT skips only the current tracker; any other COM
					// error aborts the whole enumeration.
					if (exception.ErrorCode == POWERPOINT_E_EXCEPTION)
					{
						log.Debug(string.Format(CultureInfo.InvariantCulture, "PowerPointApp.EnumerateFiles has failed due to the server-fault cannot process the request error (RPC_E_SERVERFAULT), PowerPoint.Application: {0}.", this), exception);
						continue;
					}

					throw;
				}
			}

			return officeFilesInUse;
		}

		/// <summary>
		/// Handles PowerPoint after document editing cancel or close COM events.
		/// </summary>
		/// <param name="presentation"></param>
		private void PowerPointAppPresentationCloseFinal2010Up(Presentation presentation)
		{
			string fileName = null;
			try
			{
				fileName = presentation.FullName;

				// COM calls are blocked only when a named presentation closes as the sole window,
				// both before and after the close. For example, a count of 1 before and 1 now
				// blocks calls; 2 before leaves them allowed. The next window activation allows
				// them again.
				comCallsAllowed = ! (!string.IsNullOrEmpty(fileName) && windowsCountBeforeWindowClose == 1 && windows.Count == 1);
			}
			catch (System.Exception exception)
			{
				HandleException(exception);
			}
			finally
			{
				COMInterop.SafeReleaseComObject(presentation);
			}

			// Runs even if reading FullName failed, then with a null file name.
			OnFileClosed(fileName);
			OnFileStateChanged(fileName);
		}

		/// <summary>
		/// Removes document state trackers of the closed file.
		/// </summary>
		/// <param name="filename"></param>
		private void OnFileClosed(string filename)
		{
			// Materialised first because removing trackers changes the collection being looked up.
			var documentStateTrackers = GetDocumentStateTrackersByFileName(filename).ToArray();
			if (documentStateTrackers.Any())
			{
				// Removes finalized document/trackers from tracking list (should be the only one).
				foreach (var documentStateTracker in documentStateTrackers)
					officeDocumentStateTrackers.RemoveDocumentStateTracker(documentStateTracker.DocumentWindow.Handle);
			}
		}

		/// <summary>
		/// Handles PowerPoint document save COM event.
		/// </summary>
		/// <param name="presentation"></param>
		private void PowerPointAppPresentationSave(Presentation presentation)
		{
			string filename = null;
			try
			{
				filename = presentation.FullName;
				LogOfficeEvent("Presentation_Save", filename);
			}
			finally
			{
				COMInterop.SafeReleaseComObject(presentation);
			}

			// Notification happens after the COM reference is released; an exception from FullName
			// skips it.
			OnFileSaved(filename);
			OnFileStateChanged(filename);
		}

		private void OnFileSaved(string filename)
		{
			// If a tracker already has this name the save is not a rename, so the refresh below is
			// skipped.
			var presentation = GetDocumentStateTrackersByFileName(filename).Any();
			if (presentation)
				return;

			// NEW BLANK PRESENTATION COULD BE SAVED AS SOME FILE.
			foreach (var officeDocStateTracker in GetDocumentStateTrackers().OfType<PowerPointDocumentStateTracker>())
			{
				// Skips new blank uninitialized presentation
				if (string.IsNullOrEmpty(officeDocStateTracker.Filename))
				{
					log.DebugFormat(CultureInfo.InvariantCulture, "PowerPointApp.Presentation_Save/EnumerateFiles: can't add PowerPoint instance to COM Running Object Table because COM object state is invalid, PowerPoint.Application: {0}.", this);
					continue;
				}

				// Refreshes the file name, the presentation could be saved under a new name.
				var oldPresentationFilename = officeDocStateTracker.Filename;
				officeDocStateTracker.RefreshFilename();
				var newPresentationFilename = officeDocStateTracker.Filename;

				// Logs the file rename detected after save
				if (!string.Equals(newPresentationFilename, oldPresentationFilename, System.StringComparison.InvariantCultureIgnoreCase))
				{
					log.DebugFormat("PowerPointApp.Presentation_Save: detected 'file rename' event (DocumentStateTracker.Filename '{0}' -> '{1}') after document save, '{2}' window.", oldPresentationFilename, newPresentationFilename, officeDocStateTracker.DocumentWindow.AppType);
				}
			}
		}

		private void PowerPointAppPresentationNewSlide(Slide slide)
		{
			try
			{
				LogOfficeEvent("Presentation_NewSlide", string.Empty);
			}
			finally
			{
				COMInterop.SafeReleaseComObject(slide);
			}

			// The event is important for a new presentation case: Presentation1 -> remove uninitialized -> Presentation 1 again.
			OnFileStateChanged(string.Empty);
		}

		/// <summary>
		/// Handles PowerPoint editing document's selection changed COM event.
		/// Notifies observers document edit state was changed. I.e. potential Unlock of the file.
		/// </summary>
		/// <param name="selection"></param>
		private void PowerPointAppWindowSelectionChange(Selection selection)
		{
			var isPresentationSaved = true;
			var presentation = (_Presentation) null;
			try
			{
				LogOfficeEvent("Selection_Change", string.Empty);

				// ActivePresentation is used because the selection event does not carry the
				// presentation. Unless the read succeeds and reports unsaved, no notification is
				// sent; an exception propagates after cleanup.
				presentation = application.ActivePresentation;
				isPresentationSaved = presentation.Saved.ToBoolean();
			}
			finally
			{
				COMInterop.SafeReleaseComObject(presentation);
				COMInterop.SafeReleaseComObject(selection);
			}

			if (!isPresentationSaved)
			{
			    OnFileStateChanged(string.Empty);
			}
		}

		/// <summary>
		/// Handles PowerPoint before document cancel edit or close COM event.
		/// </summary>
		/// <param name="presentation"></param>
		private void PowerPointAppPresentationClose(Presentation presentation)
		{
			var isPresentationCloseFinalNow = false;
			try
			{
				var filename = presentation.FullName;
				LogOfficeEvent("Presentation_Close", filename);

				// Saves presentation name to update sharing service about close with successful activate call
				closedPresentationFullName = filename;

				// IMPORTANT: Checks Application.Windows.Count for PowerPoint version 2010 and lower
				if (ApplicationVersion <= OfficeVersion.Version2010)
					windowsCountBeforeWindowClose = windows.Count;

				// IMPORTANT: PowerPoint 2007 and lower have special "close last window" events logic
				if (ApplicationVersion <= OfficeVersion.Version2007)
					isPresentationCloseFinalNow = windows.Count == 1;
			}
			catch (System.Exception exception)
			{
				HandleException(exception);
			}
			finally
			{
				COMInterop.SafeReleaseComObject(presentation);
			}

			if (ApplicationVersion <= OfficeVersion.Version2007)
			{
				if (isPresentationCloseFinalNow)
				{
					OnFileClosed(closedPresentationFullName);
					OnFileStateChanged(closedPresentationFullName);
					closedPresentationFullName = null;
				}
			}
		}

		/// <summary>
		/// Handles PowerPoint document window activate COM event.
		/// </summary>
		private void PowerPointAppWindowActivate(Presentation presentation, DocumentWindow window)
		{
			// Allows COM calls after document close (activation of another window/presentation)
			comCallsAllowed = true;

			// Read and cleared at once so a closed name is handled by only one activation.
			var fileName = closedPresentationFullName;
			closedPresentationFullName = null;

			var closedPresentationCloseFinalNow = false;
			try
			{
				if (ApplicationVersion <= OfficeVersion.Version2007 && !string.IsNullOrEmpty(fileName))
				{
					// A final close is confirmed only if the name is no longer open in the app.
					closedPresentationCloseFinalNow = ! IsFileOpened(fileName);
				}

				LogOfficeEvent("Window_Activate", window.Caption);
			}
			catch (System.Exception exception)
			{
				HandleException(exception);
			}
			finally
			{
				COMInterop.SafeReleaseComObject(presentation);
				COMInterop.SafeReleaseComObject(window);
			}

			if (ApplicationVersion <= OfficeVersion.Version2007)
			{
				if (closedPresentationCloseFinalNow)
				{
					// Removes finalized document/trackers from tracking list (should be the only one).
					OnFileClosed(fileName);
					OnFileStateChanged(fileName);
				}
			}
		}

		private void PowerPointAppWindowDeactivate(Presentation presentation, DocumentWindow window)
		{
			try
			{
				// From 2013 on the window count is sampled on deactivate, because
				// Presentation_Close runs too late to see the count before the window goes.
				if (ApplicationVersion >= OfficeVersion.Version2013)
					windowsCountBeforeWindowClose = windows.Count;

				LogOfficeEvent("Window_Deactivate", window.Caption);
			}
			catch (System.Exception exception)
			{
				HandleException(exception);
			}
			finally
			{
				COMInterop.SafeReleaseComObject(presentation);
				COMInterop.SafeReleaseComObject(window);
			}
		}

		private void HandleException(System.Exception exception)
		{
			var comException = exception as COMException;
			if (comException != null && comException.ErrorCode == POWERPOINT_E_EXCEPTION)
			{
				/* IMPORTANT:
				 * HRESULT: 0x80048240
				 * An exception has been thrown.
				 */
				log.Debug("The server threw an exception (an unexpected exception was thrown by the interface being called)!");
			}
			else
			{
				log.Debug("An exception has been thrown.", exception);
			}
		}

		#endregion
	}
}
