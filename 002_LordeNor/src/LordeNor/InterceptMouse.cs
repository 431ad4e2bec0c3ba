using System;
using System.Runtime.InteropServices;

namespace LordeNor
{
    /// <summary>
    /// マウスのグローバルフック (WH_MOUSE_LL). Left button down (0x201), middle button down (0x207)
    /// and moves (0x200) go to showhide with the screen position; the wheel goes to scrolIcon, and
    /// a wheel turn that it uses (true) is kept from the window under the cursor.
    /// The hook runs on the thread that calls SetHook, which must pump messages (the UI thread).
    /// </summary>
    public static class InterceptMouse
    {
        public delegate void ShowHide(int msg, int x, int y);
        public delegate bool ScrolIcon(int next);

        /// <summary>Receives button and move reports: (message, x, y).</summary>
        public static ShowHide showhide;

        /// <summary>Receives wheel turns: 1 for towards the user (next page, smaller), 0 for away.</summary>
        public static ScrolIcon scrolIcon;

        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MOUSEWHEEL = 0x020A;

        [StructLayout(LayoutKind.Sequential)]
        private struct MSLLHOOKSTRUCT
        {
            public int x;
            public int y;
            public uint mouseData;
            public uint flags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        // Held in a static field so the collector keeps the callback while the hook lives.
        private static readonly LowLevelHook.Proc proc = HookCallback;
        private static IntPtr hookID = IntPtr.Zero;

        /// <summary>
        /// Starts the hook. A hook already set is removed first, so there is only ever one.
        /// </summary>
        public static void SetHook()
        {
            LowLevelHook.Set(ref hookID, WH_MOUSE_LL, proc);
        }

        /// <summary>
        /// Removes the hook, if one is set.
        /// </summary>
        public static void UnhookWindowsHookEx()
        {
            LowLevelHook.Remove(ref hookID);
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            IntPtr hook = hookID;
            if (nCode >= 0)
            {
                int msg = wParam.ToInt32();
                MSLLHOOKSTRUCT info = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
                if (msg == WM_MOUSEWHEEL)
                {
                    // The high word of mouseData is the signed wheel delta; below zero is a turn
                    // towards the user.
                    int delta = (short)(info.mouseData >> 16);
                    ScrolIcon scrol = scrolIcon;
                    if (scrol != null && scrol(delta < 0 ? 1 : 0))
                    {
                        return (IntPtr)1;
                    }
                }
                else if (msg == WM_LBUTTONDOWN || msg == WM_MBUTTONDOWN || msg == WM_MOUSEMOVE)
                {
                    ShowHide report = showhide;
                    if (report != null)
                    {
                        report(msg, info.x, info.y);
                    }
                }
            }
            return LowLevelHook.CallNextHookEx(hook, nCode, wParam, lParam);
        }
    }
}
