// Stand-in for the Excel interop assembly (Microsoft.Office.Interop.Excel): a plain stand-in with
// the members 002's InUseNotifications calls, not the library. Excel cannot be had here: no Excel
// object ever exists, and ApplicationClass fails as it does where Excel is not installed.
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
    }

    public enum XlCorruptLoad
    {
        xlNormalLoad = 0,
    }

    public interface _Application
    {
        string Version { get; }

        bool Visible { get; set; }

        MsoAutomationSecurity AutomationSecurity { get; set; }

        Workbooks Workbooks { get; }

        Windows Windows { get; }

        void Quit();
    }

    public interface Application : _Application
    {
    }

    /// <summary>Creating it fails with "class not registered", as where Excel is not installed.</summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            throw NotInstalled();
        }

        public string Version => throw NotInstalled();

        public bool Visible { get => throw NotInstalled(); set => throw NotInstalled(); }

        public MsoAutomationSecurity AutomationSecurity { get => throw NotInstalled(); set => throw NotInstalled(); }

        public Workbooks Workbooks => throw NotInstalled();

        public Windows Windows => throw NotInstalled();

        public void Quit() => throw NotInstalled();

        private static COMException NotInstalled() => new COMException("Class not registered", unchecked((int)0x80040154));
    }

    public interface Workbooks
    {
        Workbook Open(object Filename, object ReadOnly = null, object IgnoreReadOnlyRecommended = null, object CorruptLoad = null);
    }

    public interface _Workbook
    {
        Application Application { get; }

        string Name { get; }

        string FullName { get; }

        string Path { get; }

        bool Saved { get; }

        void Close(object SaveChanges, object Filename, object RouteWorkbook);

        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode);
    }

    public delegate void WorkbookEvents_SheetChangeEventHandler(object Sh, Range Target);

    public delegate void WorkbookEvents_SheetCalculateEventHandler(object Sh);

    public delegate void WorkbookEvents_NewSheetEventHandler(object Sh);

    public delegate void WorkbookEvents_SheetActivateEventHandler(object Sh);

    /// <summary>The workbook's events; no Excel here ever raises them.</summary>
    public interface WorkbookEvents_Event
    {
        event WorkbookEvents_SheetChangeEventHandler SheetChange;

        event WorkbookEvents_SheetCalculateEventHandler SheetCalculate;

        event WorkbookEvents_NewSheetEventHandler NewSheet;

        event WorkbookEvents_SheetActivateEventHandler SheetActivate;
    }

    public interface Workbook : _Workbook, WorkbookEvents_Event
    {
    }

    public interface Windows
    {
        int Count { get; }
    }

    public interface Window
    {
        Application Application { get; }

        object Parent { get; }
    }

    public interface Range
    {
    }
}
