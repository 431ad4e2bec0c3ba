namespace ShellConMenu
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Shows Explorer's context menu for files at a screen point, through shell32's IShellFolder and
    /// IContextMenu. The files must share one folder (their menu is asked of that folder). A failed
    /// shell call throws Win32Exception with its HRESULT.
    /// </summary>
    public class ShellContextMenu : NativeWindow
    {
        private const uint CMF_EXPLORE = 0x4;
        private const uint TPM_RETURNCMD = 0x100;
        private const int WM_DRAWITEM = 0x2B, WM_MEASUREITEM = 0x2C, WM_INITMENUPOPUP = 0x117;
        private const int CmdFirst = 1, CmdLast = 0x7FFF;

        private static Guid IID_IShellFolder = new Guid("000214E6-0000-0000-C000-000000000046");
        private static Guid IID_IContextMenu = new Guid("000214E4-0000-0000-C000-000000000046");

        // Set while the menu is open, so that the submenus drawn by the handler ("Send to", "Open
        // with") get their messages.
        private IContextMenu2 menu2;

        public void ShowContextMenu(FileInfo[] files, Point screenPos)
        {
            IShellFolder desktop = null, parent = null;
            IContextMenu menu = null;
            IntPtr parentPidl = IntPtr.Zero, hMenu = IntPtr.Zero;
            IntPtr[] pidls = new IntPtr[files.Length];
            this.CreateHandle(new CreateParams());
            try
            {
                uint eaten, attr = 0;
                object obj;
                Check(SHGetDesktopFolder(out desktop));
                Check(desktop.ParseDisplayName(this.Handle, IntPtr.Zero, files[0].DirectoryName, out eaten, out parentPidl, ref attr));
                Check(desktop.BindToObject(parentPidl, IntPtr.Zero, ref IID_IShellFolder, out obj));
                parent = (IShellFolder)obj;
                for (int i = 0; i < files.Length; i++)
                {
                    Check(parent.ParseDisplayName(this.Handle, IntPtr.Zero, files[i].Name, out eaten, out pidls[i], ref attr));
                }
                Check(parent.GetUIObjectOf(this.Handle, (uint)pidls.Length, pidls, ref IID_IContextMenu, IntPtr.Zero, out obj));
                menu = (IContextMenu)obj;
                this.menu2 = obj as IContextMenu2;

                hMenu = CreatePopupMenu();
                Check(menu.QueryContextMenu(hMenu, 0, CmdFirst, CmdLast, CMF_EXPLORE));
                SetForegroundWindow(this.Handle);
                uint cmd = TrackPopupMenuEx(hMenu, TPM_RETURNCMD, screenPos.X, screenPos.Y, this.Handle, IntPtr.Zero);
                if (cmd >= CmdFirst)
                {
                    CMINVOKECOMMANDINFO info = new CMINVOKECOMMANDINFO();
                    info.cbSize = Marshal.SizeOf(typeof(CMINVOKECOMMANDINFO));
                    info.hwnd = this.Handle;
                    info.lpVerb = (IntPtr)(cmd - CmdFirst);
                    info.nShow = 1; // SW_SHOWNORMAL
                    Check(menu.InvokeCommand(ref info));
                }
            }
            finally
            {
                this.menu2 = null;
                if (hMenu != IntPtr.Zero) DestroyMenu(hMenu);
                foreach (IntPtr pidl in pidls) Marshal.FreeCoTaskMem(pidl);
                Marshal.FreeCoTaskMem(parentPidl);
                if (menu != null) Marshal.ReleaseComObject(menu);
                if (parent != null) Marshal.ReleaseComObject(parent);
                if (desktop != null) Marshal.ReleaseComObject(desktop);
                this.DestroyHandle();
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (this.menu2 != null && (m.Msg == WM_INITMENUPOPUP || m.Msg == WM_DRAWITEM || m.Msg == WM_MEASUREITEM)
                && this.menu2.HandleMenuMsg((uint)m.Msg, m.WParam, m.LParam) == 0)
            {
                m.Result = (IntPtr)(m.Msg == WM_INITMENUPOPUP ? 0 : 1);
                return;
            }
            base.WndProc(ref m);
        }

        private static void Check(int hr)
        {
            if (hr < 0) throw new Win32Exception(hr);
        }

        [DllImport("shell32.dll")]
        private static extern int SHGetDesktopFolder(out IShellFolder ppshf);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr CreatePopupMenu();

        [DllImport("user32.dll")]
        private static extern bool DestroyMenu(IntPtr hMenu);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern uint TrackPopupMenuEx(IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

        [StructLayout(LayoutKind.Sequential)]
        private struct CMINVOKECOMMANDINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public IntPtr lpVerb;
            [MarshalAs(UnmanagedType.LPStr)] public string lpParameters;
            [MarshalAs(UnmanagedType.LPStr)] public string lpDirectory;
            public int nShow;
            public uint dwHotKey;
            public IntPtr hIcon;
        }

        // shobjidl.idl, in vtable order.
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214E6-0000-0000-C000-000000000046")]
        private interface IShellFolder
        {
            [PreserveSig] int ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName, out uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);
            [PreserveSig] int EnumObjects(IntPtr hwnd, uint grfFlags, out IntPtr ppenumIDList);
            [PreserveSig] int BindToObject(IntPtr pidl, IntPtr pbc, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);
            [PreserveSig] int BindToStorage(IntPtr pidl, IntPtr pbc, ref Guid riid, out IntPtr ppv);
            [PreserveSig] int CompareIDs(IntPtr lParam, IntPtr pidl1, IntPtr pidl2);
            [PreserveSig] int CreateViewObject(IntPtr hwndOwner, ref Guid riid, out IntPtr ppv);
            [PreserveSig] int GetAttributesOf(uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, ref uint rgfInOut);
            [PreserveSig] int GetUIObjectOf(IntPtr hwndOwner, uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, ref Guid riid, IntPtr rgfReserved, [MarshalAs(UnmanagedType.Interface)] out object ppv);
        }

        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214E4-0000-0000-C000-000000000046")]
        private interface IContextMenu
        {
            [PreserveSig] int QueryContextMenu(IntPtr hmenu, uint indexMenu, uint idCmdFirst, uint idCmdLast, uint uFlags);
            [PreserveSig] int InvokeCommand(ref CMINVOKECOMMANDINFO pici);
        }

        // IContextMenu2 repeats IContextMenu's three slots before its own.
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F4-0000-0000-C000-000000000046")]
        private interface IContextMenu2
        {
            [PreserveSig] int QueryContextMenu(IntPtr hmenu, uint indexMenu, uint idCmdFirst, uint idCmdLast, uint uFlags);
            [PreserveSig] int InvokeCommand(ref CMINVOKECOMMANDINFO pici);
            [PreserveSig] int GetCommandString(UIntPtr idCmd, uint uType, IntPtr pReserved, IntPtr pszName, uint cchMax);
            [PreserveSig] int HandleMenuMsg(uint uMsg, IntPtr wParam, IntPtr lParam);
        }
    }
}
