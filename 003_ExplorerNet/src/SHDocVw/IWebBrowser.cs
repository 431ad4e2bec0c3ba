using System.Runtime.InteropServices;

namespace SHDocVw
{
    /// <summary>
    /// Base interface of IWebBrowserApp and IWebBrowser2 (exdisp.idl). Nothing is called on it
    /// directly, so no member is declared.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("EAB22AC1-30C1-11CF-A7EB-0000C05BAE0B")]
    public interface IWebBrowser
    {
    }
}
