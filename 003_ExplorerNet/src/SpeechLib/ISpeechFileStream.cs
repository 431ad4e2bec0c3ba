/*
 * Declares the COM ISpeechFileStream interface, called through IDispatch. Open takes a file name,
 * a SpeechStreamFileMode that defaults to read-only, and a DoEvents flag that defaults to false.
 * Close ends the stream.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace SpeechLib
{
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("AF67F125-AB39-4E93-B4A2-CC2E66E182A7")]
    public interface ISpeechFileStream : ISpeechBaseStream
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(100)]
        void Open([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] SpeechStreamFileMode FileMode = SpeechStreamFileMode.SSFMOpenForRead, [In] bool DoEvents = false);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(101)]
        void Close();
    }
}
