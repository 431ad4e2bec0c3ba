using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// A SAPI object token (sapi.idl). Dual interface called by vtable slot: the members before
    /// GetAttribute are declared in their IDL order.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
    public interface ISpeechObjectToken
    {
        [DispId(1)]
        string Id { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(2)]
        object DataKey { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(3)]
        object Category { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription([In] int Locale = 0);

        [DispId(5)]
        void SetId([In][MarshalAs(UnmanagedType.BStr)] string Id, [In][MarshalAs(UnmanagedType.BStr)] string CategoryID = "", [In] bool CreateIfNotExist = false);

        /// <summary>
        /// The value of one attribute of the token, such as "Name", "Language" (a hexadecimal
        /// LCID such as "411") or "Gender".
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAttribute([In][MarshalAs(UnmanagedType.BStr)] string AttributeName);
    }
}
