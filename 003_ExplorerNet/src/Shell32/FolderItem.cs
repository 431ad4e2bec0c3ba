using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>
    /// One item of a shell folder (shldisp.idl). Dual interface called by vtable slot: the members
    /// up to IsFileSystem are declared in their IDL order.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    public interface FolderItem
    {
        [DispId(0x60020000)]
        object Application { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0x60020001)]
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x60020004)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x60020005)]
        object GetLink { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0x60020006)]
        object GetFolder { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0x60020007)]
        bool IsLink { get; }

        [DispId(0x60020008)]
        bool IsFolder { get; }

        [DispId(0x60020009)]
        bool IsFileSystem { get; }
    }
}
