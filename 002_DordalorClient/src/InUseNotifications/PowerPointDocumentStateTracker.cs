#region Usings

using System;
using System.Diagnostics.CodeAnalysis;

using Dordalor.Client.Drive.Interop;

using log4net;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

#endregion

namespace Dordalor.Client.InUseNotifications
{
	/// <summary>
	/// Implements Office (MsOffice Xp/2003/2007/2010/2013) application events tracker for PowerPoint.
	/// </summary>
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	sealed class PowerPointDocumentStateTracker : OfficeDocumentStateTracker
	{
		#region Logger

		/// <summary>
		/// Logger used throughout the class
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(PowerPointDocumentStateTracker));

		#endregion

		#region Private (instance) fields

		/// <summary>
		/// Indicates whether the object is already disposed and all allocated resources are released.
		/// </summary>
		private bool disposed;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the instance of document COM object.
		/// </summary>
		public _Presentation Presentation { get; private set; }

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Class main constructor.
		/// </summary>
		/// <param name="documentWindow"></param>
		/// <param name="nameChangeWindowHandle"></param>
		/// <param name="presentation"></param>
		public PowerPointDocumentStateTracker(WindowInUse documentWindow, IntPtr nameChangeWindowHandle, _Presentation presentation)
			: base(documentWindow, nameChangeWindowHandle)
		{
			// The Presentation property must be set before RefreshFilename, which reads it.
			if (presentation == null)
				throw new ArgumentException("Presentation can't be null.");

			Presentation = presentation;
			RefreshFilename();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Retrieves document name and place it into <see cref="OfficeDocumentStateTracker.Filename"/>.
		/// </summary>
		/// <returns><b>True</b> if the method has completed successfully, and <b>false</b> - otherwise.</returns>
		public sealed override bool RefreshFilename()
		{
			var doc = Presentation;

			if (doc != null)
			{
				try
				{
					// FullName is read on the dispatcher thread. On failure Filename keeps its
					// previous value and false is returned.
					Filename = OfficeHelper.Dispatcher.InvokeFunc(() => doc.FullName);
					return true;
				}
				catch (Exception throwable)
				{
					log.Debug("Couldn't obtain presentation filename.", throwable);
				}
			}

			return false;
		}

		/// <summary>
		/// Returns <b>true</b> if the document has no unsaved changes; otherwise, <b>false</b>.
		/// Return <c>null</c> if state can't be queried.
		/// </summary>
		public sealed override bool? IsDocumentSaved
		{
			get
			{
				var doc = Presentation;
				if (doc != null)
				{
					try
					{
						// Null means unknown (no presentation or a failed call), not unsaved.
						return OfficeHelper.Dispatcher.InvokeFunc(() => doc.Saved.ToBoolean());
					}
					catch (Exception throwable)
					{
						log.Debug("Couldn't check whether document has been changed, i.e. has unsaved content or not.", throwable);
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Resets the events connected flag.
		/// </summary>
		protected sealed override void ConnectEventsInternal()
		{
			eventsConnected = false;
		}

		/// <summary>
		/// Resets the events connected flag.
		/// </summary>
		protected sealed override void DisconnectEventsInternal()
		{
			eventsConnected = false;
		}

		/// <summary>
		/// Gets the handle of PowerPoint CommandBarDock.
		/// </summary>
		/// <returns>The windows handle of CommandBarDock window.</returns>
		protected sealed override IntPtr GetRibbonCommandBarDockHandle()
		{
			return PowerPointHelper.GetRibbonCommandBarDockHandle(AppMainWindowHandle);
		}

		/// <summary>
		/// Closes document and optionally closes application.
		/// </summary>
		/// <param name="closeAppIfNoOpenFiles">Indicates whether to close application if no more document open by the application.</param>
		public override void FileClose(bool closeAppIfNoOpenFiles = false)
		{
			if (closeAppIfNoOpenFiles)
			{
				var app = (_Application) null;
				var windows = (DocumentWindows) null;

				try
				{
					app = Presentation.Application;
					windows = app.Windows;

					// Closing first lets Windows.Count show whether this was the last presentation
					// window.
					Presentation.Close();

					if (windows.Count == 0)
					{
						// Presentation is released and cleared only when no windows remain;
						// otherwise it still references the closed presentation.
						COMInterop.SafeReleaseComObject(Presentation);
						Presentation = null;

						COMInterop.SafeReleaseComObject(windows);
						// Set to null so the finally block does not release it twice.
						windows = null;

						try
						{
							log.Debug(string.Format("PowerPointDocumentStateTracker.CloseFile remove 'Window in user' flag for detected window of '{0}' app type", DocumentWindow.AppType));
							// The application is minimised rather than quit, so the process keeps
							// running.
							app.WindowState = PpWindowState.ppWindowMinimized;
						}
						catch (System.Exception exception)
						{
							// We just ignore exception because the app can't deal with it anyway.
							log.Warn(string.Format("PowerPointDocumentStateTracker.CloseFile has failed, app type '{0}' and it's process id '{1}'.", DocumentWindow.AppType, DocumentWindow.ProcessId), exception);
						}
					}
				}
				finally
				{
					COMInterop.SafeReleaseComObject(windows);
					COMInterop.SafeReleaseComObject(app);
				}
			}
			else
			{
				Presentation.Close();
			}
		}

		public override void FileSaveAs(string fullFilename)
		{
			// msoTriStateMixed is passed for EmbedTrueTypeFonts.
			Presentation.SaveAs(fullFilename, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
		}

		#endregion

		#region Overriden protected methods of abstract base class

		/// <summary>
		/// Frees resources allocated by this object.
		/// </summary>
		/// <param name="disposing">Indicates whether of not managed object or not.</param>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposed)
				return;

			if (disposing)
			{
				// Copied and cleared before release so later reads see null rather than a released
				// object.
				var doc = Presentation;
				Presentation = null;

				COMInterop.SafeReleaseComObject(doc);
			}

			disposed = true;

			base.Dispose(disposing);
		}

		#endregion
	}
}
