// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word): a plain stand-in with the
// members 002's InUseNotifications calls, not the library. Word cannot be had here: no Word object
// ever exists, and ApplicationClass fails as it does where Word is not installed.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        string Version { get; }

        bool Visible { get; set; }

        MsoAutomationSecurity AutomationSecurity { get; set; }

        Documents Documents { get; }

        Windows Windows { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Application : _Application
    {
    }

    /// <summary>Creating it fails with "class not registered", as where Word is not installed.</summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            // The real class starts Word here. This stub always throws the "class not registered"
            // error, which the real class gives only where Word is not installed.
            throw NotInstalled();
        }

        public string Version => throw NotInstalled();

        public bool Visible { get => throw NotInstalled(); set => throw NotInstalled(); }

        public MsoAutomationSecurity AutomationSecurity { get => throw NotInstalled(); set => throw NotInstalled(); }

        public Documents Documents => throw NotInstalled();

        public Windows Windows => throw NotInstalled();

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) => throw NotInstalled();

        private static COMException NotInstalled() => new COMException("Class not registered", unchecked((int)0x80040154));
    }

    public interface Documents
    {
        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform);
    }

    public interface _Document
    {
        Application Application { get; }

        string FullName { get; }

        bool Saved { get; }

        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);

        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
    }

    public interface Document : _Document
    {
    }

    public interface Windows
    {
        int Count { get; }
    }

    public interface Window
    {
        Application Application { get; }

        Document Document { get; }
    }
}
