using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Windows Script Host shell object (WScript.Shell), created with new. Its default interface
    /// is the dual IWshShell3; only CreateShortcut is called, and the four members before it are
    /// declared so that it takes its own vtable slot.
    /// </summary>
    [ComImport]
    [Guid("41904400-BE18-11D3-A28B-00104BD35090")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [CoClass(typeof(WshShellClass))]
    public interface WshShell
    {
        [DispId(100)]
        object SpecialFolders { [DispId(100)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(200)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object get_Environment([In][Optional] ref object Type);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1000)]
        int Run([In][MarshalAs(UnmanagedType.BStr)] string Command, [In][Optional] ref object WindowStyle, [In][Optional] ref object WaitOnReturn);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1001)]
        int Popup([In][MarshalAs(UnmanagedType.BStr)] string Text, [In][Optional] ref object SecondsToWait, [In][Optional] ref object Title, [In][Optional] ref object Type);

        /// <summary>
        /// Opens the shortcut at PathLink (or a new one, written by Save) as an IWshShortcut.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1002)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([In][MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    /// <summary>
    /// The WScript.Shell class; new WshShell() creates it through CoCreateInstance.
    /// </summary>
    [ComImport]
    [Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WshShellClass
    {
    }
}
