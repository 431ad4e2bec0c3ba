using System.Collections;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    /// <summary>
    /// The open shell windows (IShellWindows, exdisp.idl), one IWebBrowser2 each. Only enumerated
    /// (foreach), which goes through IDispatch's DISPID_NEWENUM, so no vtable member is declared.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("85CB6900-4D95-11CF-960C-0080C7F4EE85")]
    public interface ShellWindows : IEnumerable
    {
    }
}
