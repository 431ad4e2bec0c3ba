/*
 * Wraps a native handle as a SafeHandle that treats zero and minus one as invalid and releases a
 * valid handle through NativeMethod.CloseHandle, reporting whether that succeeded.
 */
namespace CSCreateLowIntegrityProcess
{
    using Microsoft.Win32.SafeHandles;
    using System;
    using System.Security;

    internal class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeTokenHandle() : base(true)
        {
        }

        internal SafeTokenHandle(IntPtr handle) : base(true)
        {
            base.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethod.CloseHandle(this.handle);
        }
    }
}
