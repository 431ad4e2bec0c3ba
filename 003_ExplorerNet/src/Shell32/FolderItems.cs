using System.Collections;
using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>
    /// The items of a shell folder. Only enumerated (foreach), which goes through IDispatch's
    /// DISPID_NEWENUM, so no vtable member is declared.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("744129E0-CBE5-11CE-8350-444553540000")]
    public interface FolderItems : IEnumerable
    {
    }
}
