/*
 * Declares a delegate that takes a Word Document and Window, each passed in only and marshaled as
 * a COM interface.
 */
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// TypeIdentifier marks this as an equivalent local type, matched to the interop type by scope
    /// GUID and name.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_WindowDeactivateEventHandler")]
    public delegate void ApplicationEvents4_WindowDeactivateEventHandler([System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Document Doc, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Window Wn);
}
