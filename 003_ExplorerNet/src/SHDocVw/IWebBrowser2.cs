/*
 * Declares the COM IWebBrowser2 interface for late-bound IDispatch calls. Only two read-only
 * string properties are exposed, each reached by its DISPID, with the returned BSTR marshaled to a
 * .NET string.
 */
using System;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace SHDocVw
{
    [Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Name")]
    public interface IWebBrowser2 : IWebBrowserApp, IWebBrowser
    {
        [DispId(211)]
        string LocationURL { [DispId(211)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(400)]
        string FullName { [DispId(400)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)]get; }
    }
}
