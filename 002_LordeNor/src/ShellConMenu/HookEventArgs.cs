/*
 * Event data holding a hook code and raw wParam/lParam values.
 */
namespace ShellConMenu
{
    using System;

    public class HookEventArgs : EventArgs
    {
        public int HookCode;
        public IntPtr wParam;
        public IntPtr lParam;
    }
}
