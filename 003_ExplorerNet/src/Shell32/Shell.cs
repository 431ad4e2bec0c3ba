using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>
    /// Shell.Application (CLSID 13709620-C279-11CE-A49E-444553540000), reached through
    /// IShellDispatch, which every version of the object supports. The interface is dual and called
    /// by vtable slot: the members before Windows() are declared in the order of shldisp.idl so that
    /// Windows() lands on its own slot.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    public interface Shell
    {
        [DispId(0x60020000)]
        object Application { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0x60020001)]
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder NameSpace([In][MarshalAs(UnmanagedType.Struct)] object vDir);

        [DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder BrowseForFolder([In] int Hwnd, [In][MarshalAs(UnmanagedType.BStr)] string Title, [In] int Options, [In][Optional][MarshalAs(UnmanagedType.Struct)] object RootFolder);

        /// <summary>
        /// The collection of the open shell windows (Explorer and Internet Explorer).
        /// </summary>
        [DispId(0x60020004)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        SHDocVw.ShellWindows Windows();
    }
}
