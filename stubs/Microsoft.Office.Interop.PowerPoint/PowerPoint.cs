// Stand-in for the PowerPoint interop assembly (Microsoft.Office.Interop.PowerPoint): a plain
// stand-in with the members 002's InUseNotifications calls, not the library. PowerPoint cannot be
// had here: no PowerPoint object ever exists, and ApplicationClass fails as it does where
// PowerPoint is not installed.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpWindowState
    {
        ppWindowMinimized = 2,
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11,
    }

    public interface _Application
    {
        string Version { get; }

        MsoTriState Visible { get; set; }

        MsoAutomationSecurity AutomationSecurity { get; set; }

        PpWindowState WindowState { get; set; }

        Presentations Presentations { get; }

        Presentation ActivePresentation { get; }

        DocumentWindows Windows { get; }
    }

    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);

    public delegate void EApplication_PresentationCloseFinalEventHandler(Presentation Pres);

    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);

    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);

    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);

    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);

    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);

    /// <summary>The application's events; no PowerPoint here ever raises them.</summary>
    public interface EApplication_Event
    {
        event EApplication_PresentationCloseEventHandler PresentationClose;

        event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;

        event EApplication_PresentationSaveEventHandler PresentationSave;

        event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;

        event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;

        event EApplication_WindowActivateEventHandler WindowActivate;

        event EApplication_WindowDeactivateEventHandler WindowDeactivate;
    }

    public interface Application : _Application, EApplication_Event
    {
    }

    /// <summary>Creating it fails with "class not registered", as where PowerPoint is not installed.</summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            // The real class starts PowerPoint here. This stub always throws the "class not
            // registered" error, which the real class gives only where PowerPoint is not
            // installed.
            throw NotInstalled();
        }

        public string Version => throw NotInstalled();

        public MsoTriState Visible { get => throw NotInstalled(); set => throw NotInstalled(); }

        public MsoAutomationSecurity AutomationSecurity { get => throw NotInstalled(); set => throw NotInstalled(); }

        public PpWindowState WindowState { get => throw NotInstalled(); set => throw NotInstalled(); }

        public Presentations Presentations => throw NotInstalled();

        public Presentation ActivePresentation => throw NotInstalled();

        public DocumentWindows Windows => throw NotInstalled();

        public event EApplication_PresentationCloseEventHandler PresentationClose { add => throw NotInstalled(); remove => throw NotInstalled(); }

        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal { add => throw NotInstalled(); remove => throw NotInstalled(); }

        public event EApplication_PresentationSaveEventHandler PresentationSave { add => throw NotInstalled(); remove => throw NotInstalled(); }

        public event EApplication_PresentationNewSlideEventHandler PresentationNewSlide { add => throw NotInstalled(); remove => throw NotInstalled(); }

        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange { add => throw NotInstalled(); remove => throw NotInstalled(); }

        public event EApplication_WindowActivateEventHandler WindowActivate { add => throw NotInstalled(); remove => throw NotInstalled(); }

        public event EApplication_WindowDeactivateEventHandler WindowDeactivate { add => throw NotInstalled(); remove => throw NotInstalled(); }

        private static COMException NotInstalled() => new COMException("Class not registered", unchecked((int)0x80040154));
    }

    public interface Presentations
    {
        Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow);
    }

    public interface _Presentation
    {
        Application Application { get; }

        string FullName { get; }

        MsoTriState Saved { get; }

        void Close();

        void SaveAs(string FileName, PpSaveAsFileType FileFormat, MsoTriState EmbedTrueTypeFonts);
    }

    public interface Presentation : _Presentation
    {
    }

    public interface DocumentWindows
    {
        int Count { get; }
    }

    public interface Slide
    {
    }

    public interface Selection
    {
    }

    public interface DocumentWindow
    {
        Application Application { get; }

        Presentation Presentation { get; }

        string Caption { get; }
    }
}
