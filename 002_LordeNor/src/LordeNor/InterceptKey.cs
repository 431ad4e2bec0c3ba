using System;
using System.Runtime.InteropServices;

namespace LordeNor
{
    /// <summary>
    /// キーボードのグローバルフック (WH_KEYBOARD_LL). A key tapped twice within the double-click
    /// time, with no other key between, is reported as showhide(0x0101, id, 0), id being
    /// 1 Ctrl, 2 Shift, 3 Alt, 4 Windows key, 5 application (menu) key; left and right count as one.
    /// The hook runs on the thread that calls SetHook, which must pump messages (the UI thread).
    /// </summary>
    public static class InterceptKey
    {
        public delegate void ShowHide(int msg, int x, int y);

        /// <summary>Receives double taps: (0x0101, key id, 0).</summary>
        public static ShowHide showhide;

        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        [StructLayout(LayoutKind.Sequential)]
        private struct KBDLLHOOKSTRUCT
        {
            public uint vkCode;
            public uint scanCode;
            public uint flags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        // Held in a static field so the collector keeps the callback while the hook lives.
        private static readonly LowLevelHook.Proc proc = HookCallback;
        private static IntPtr hookID = IntPtr.Zero;

        // The tracked key now held (0 none), whether it is still a lone tap, and the last tap.
        private static int downId;
        private static bool tapValid;
        private static int lastTapId;
        private static uint lastTapTime;

        /// <summary>
        /// Starts the hook. A hook already set is removed first, so there is only ever one.
        /// </summary>
        public static void SetHook()
        {
            LowLevelHook.Set(ref hookID, WH_KEYBOARD_LL, proc);
        }

        /// <summary>
        /// Removes the hook, if one is set.
        /// </summary>
        public static void UnhookWindowsHookEx()
        {
            LowLevelHook.Remove(ref hookID);
        }

        /// <summary>
        /// The id of a tracked key from its virtual-key code, 0 for any other key.
        /// </summary>
        private static int KeyId(uint vk)
        {
            switch (vk)
            {
                case 0x11: case 0xA2: case 0xA3: return 1;  // Ctrl, left, right
                case 0x10: case 0xA0: case 0xA1: return 2;  // Shift, left, right
                case 0x12: case 0xA4: case 0xA5: return 3;  // Alt, left, right
                case 0x5B: case 0x5C: return 4;             // Windows, left, right
                case 0x5D: return 5;                        // application (menu)
                default: return 0;
            }
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            IntPtr hook = hookID;
            if (nCode >= 0)
            {
                int msg = wParam.ToInt32();
                KBDLLHOOKSTRUCT info = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(KBDLLHOOKSTRUCT));
                int id = KeyId(info.vkCode);
                if (msg == WM_KEYDOWN || msg == WM_SYSKEYDOWN)
                {
                    if (id == 0)
                    {
                        // Any other key breaks a tap in progress and the pair.
                        tapValid = false;
                        lastTapId = 0;
                    }
                    else if (id != downId)
                    {
                        // A second tracked key held with the first makes a combination, no tap.
                        tapValid = downId == 0;
                        if (!tapValid)
                        {
                            lastTapId = 0;
                        }
                        downId = id;
                    }
                    // The same key again is auto-repeat while it is held.
                }
                else if ((msg == WM_KEYUP || msg == WM_SYSKEYUP) && id != 0)
                {
                    bool tap = id == downId && tapValid;
                    downId = 0;
                    tapValid = false;
                    if (!tap)
                    {
                        lastTapId = 0;
                    }
                    else if (lastTapId == id && unchecked(info.time - lastTapTime) <= (uint)System.Windows.Forms.SystemInformation.DoubleClickTime)
                    {
                        lastTapId = 0;
                        ShowHide report = showhide;
                        if (report != null)
                        {
                            report(WM_KEYUP, id, 0);
                        }
                    }
                    else
                    {
                        lastTapId = id;
                        lastTapTime = info.time;
                    }
                }
            }
            return LowLevelHook.CallNextHookEx(hook, nCode, wParam, lParam);
        }
    }
}
