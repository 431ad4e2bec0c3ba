using System.Runtime.InteropServices;

namespace SHDocVw
{
    /// <summary>
    /// The browser application interface, between IWebBrowser and IWebBrowser2 (exdisp.idl).
    /// Nothing is called on it directly, so no member is declared.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("0002DF05-0000-0000-C000-000000000046")]
    public interface IWebBrowserApp : IWebBrowser
    {
    }
}
