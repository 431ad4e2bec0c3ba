using System;
using Shell32;
using System.Windows;
using System.Windows.Interop;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace ExplorerNet
{
    /// <summary>
    /// GrabExplorerWin.xaml の相互作用ロジック
    /// </summary>
    public partial class GrabExplorerWin : Window
    {
        // Win32 declarations
        private const int GWL_STYLE = (-16);

        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

        public string SelExpPath = string.Empty;

        public GrabExplorerWin()
        {
            this.InitializeComponent();

            //IE系のアドレスバーのパス取得し、リストボックスへ表示
            Type TypeShell = Type.GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000"));
            // The COM object is created from its class id and used as Shell32.Shell. Windows() on
            // it returns one entry for every open shell window, and that includes hosts other than
            // the file browser.
            Shell32.Shell shell = (Shell32.Shell)Activator.CreateInstance(TypeShell);

            SHDocVw.ShellWindows shellwindow = shell.Windows();          //全てのウィンドウ取得

            // Each entry is treated as an IWebBrowser2 so that its host executable path and its
            // current location can be read.
            foreach (SHDocVw.IWebBrowser2 one in shellwindow)
            {
                //IExplorerBrowserのリスト取得
                if (System.IO.Path.GetFileName(one.FullName).ToUpper() == "EXPLORER.EXE" && one.LocationURL != "")
                {
                    this.listBox1.Items.Add(new Uri(one.LocationURL).LocalPath);
                }
            }
        }

        private void GrabPathbutton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, an error dialog appears and the window stays open, so the
            // user can still pick a path or cancel.
            if (this.listBox1.SelectedItem == null)
            {
                TaskDialog info = new TaskDialog()
                {
                    StandardButtons = TaskDialogStandardButtons.Ok,
                    InstructionText = "パスが選択されていません",
                    Caption = "PortableExplorer エラー",
                    OwnerWindowHandle = new WindowInteropHelper(this).Handle,
                    Icon = TaskDialogStandardIcon.Error,
                    StartupLocation = TaskDialogStartupLocation.CenterOwner,
                    Cancelable = true,
                };
                info.Show();
                info.Dispose();
                return;
            }

            // SelExpPath is set only here and in the double-click handler. After Cancel or closing
            // the window it stays empty, so an empty value tells the caller nothing was chosen.
            this.SelExpPath = this.listBox1.SelectedItem.ToString();

            this.Close();
        }

        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on empty list space leaves the selection null. The window then stays
            // open and shows no message.
            if (this.listBox1.SelectedItem == null)
            {
                return;
            }

            this.SelExpPath = this.listBox1.SelectedItem.ToString();

            this.Close();
        }

        /// <summary>
        /// Helper method to support 32- and 64-bit environments.
        /// Uses pointer size to determine whether to call GetWindowLong
        /// or GetWindowLongPtr.
        /// </summary>
        /// <param name="hWnd">The window that owns the property.</param>
        /// <param name="nIndex">The property to retrieve.</param>
        /// <returns>The value of the property</returns>
        private IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
        {
            // A pointer size of 8 means a 64-bit process, which uses the GetWindowLongPtr export.
            // A 32-bit process goes through GetWindowLong instead.
            if (8 == IntPtr.Size)
            {
                return GetWindowLongPtr64(hWnd, nIndex);
            }
            else
            {
                return GetWindowLongPtr32(hWnd, nIndex);
            }
        }

        /// <summary>
        /// Helper method to support 32- and 64-bit environments.
        /// Uses pointer size to determine whether to call SetWindowLong
        /// or SetWindowLongPtr.
        /// </summary>
        /// <param name="hWnd">The window that owns the property.</param>
        /// <param name="nIndex">The property to set</param>
        /// <param name="dwNewLong">The new value of the property</param>
        /// <returns>The value of the property previous to the change</returns>
        private IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (8 == IntPtr.Size)
            {
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            }
            else
            {
                return SetWindowLongPtr32(hWnd, nIndex, dwNewLong);
            }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // The window handle exists only from SourceInitialized onward, so the style is changed
            // here, before the window is first shown.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Update the window's style to exclude the minimize box.
            int windowStyle = (int)this.GetWindowLongPtr(hwnd, GWL_STYLE);
            // Only the minimize-box bit is cleared and every other style bit is kept. A style of
            // 0x16CF0000 becomes 0x16CD0000.
            windowStyle = windowStyle & (~WS_MINIMIZEBOX);
            this.SetWindowLongPtr(hwnd, GWL_STYLE, new IntPtr(windowStyle));
        }
    }
}
