namespace Dordalor.Client.InUseNotifications
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows' OLE IOleObject interface (ole32), declared up to the one method ExcelHelper.IsEmbedded calls:
    /// the methods keep the interface's order, so GetClientSite reaches the right slot.
    /// </summary>
    [ComImport]
    [Guid("00000112-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOleObject
    {
        void SetClientSite([MarshalAs(UnmanagedType.Interface)] IOleClientSite pClientSite);

        void GetClientSite([MarshalAs(UnmanagedType.Interface)] ref IOleClientSite ppClientSite);
    }

    /// <summary>
    /// Windows' OLE IOleClientSite interface: an embedded object's container. Only its presence is asked.
    /// </summary>
    [ComImport]
    [Guid("00000118-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOleClientSite
    {
    }
}
