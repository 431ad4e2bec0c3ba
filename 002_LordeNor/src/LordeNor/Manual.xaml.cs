/*
 * Code-behind for a help window that shows a text resource in textBox1, or replaces it with a
 * system-information report that is also copied to the clipboard. The report is built from
 * environment values, registry values, WinForms SystemInformation and Screen, and WMI queries. A
 * font button cycles the window's font size relative to the size captured at construction. Once
 * the window has first rendered, the OS version and a .NET 4 registry key decide between hiding
 * button2 and removing the title-bar system menu, which makes button2 the only close control.
 */
using System;
using System.Diagnostics;                   // for Process
using System.Globalization;                 // for CultureInfo
using System.Management;                    // for ManagementObjectSearcher, etc...
using System.Reflection;                    // para Assembly
using System.Runtime.InteropServices;       // for DLL
using System.Security.Principal;             // for WindowsIdentitys
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Forms;

namespace LordeNor
{
    /// <summary>
    /// ManualWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class Manual : Window
    {
        // for close button
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// GWL_STYLE is the GetWindowLong index for the window style, and WS_SYSMENU is the style
        /// bit that gives the title bar its system menu and close box.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// Font size captured once in the constructor; FontAdd_Click returns to it after cycling.
        /// </summary>
        private double initfontsize;
        public Manual()
        {
            InitializeComponent();

            textBox1.Text = LordeNor.Properties.Resources.Manual;

            // Read after InitializeComponent so that any font size set in XAML is the base.
            initfontsize = this.FontSize;
        }

        private string getRegistryValue(string keyname, string valuename)
        {
            // The key name starts with the hive name. GetValue returns null when the key is absent
            // and the "" default when the value is absent, so both cases appear as an empty string
            // in the report.
            object retval = Microsoft.Win32.Registry.GetValue(keyname, valuename, "");
            return retval == null ? "" : retval.ToString();
        }

        /// <summary>
        /// システム情報の取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSysInfo_Click(object sender, RoutedEventArgs e)
        {
            // An exception anywhere below replaces the text box content with the exception text,
            // and nothing is copied, because the clipboard is written only at the end.
            try
            {
                string strtext = "";
                OperatingSystem wsi = System.Environment.OSVersion;

                strtext = "[OS]\r\n";
                strtext += "Version: " + System.Environment.OSVersion.VersionString + "\r\n";
                String osProductName = getRegistryValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName");
                strtext += "ProductName: " + osProductName;
                strtext += " " + System.Environment.OSVersion.ServicePack;
                strtext += System.Environment.Is64BitOperatingSystem ? " (64 bit)\r\n" : " (32 bit)\r\n";
                string osReleaseId = getRegistryValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ReleaseId");
                strtext += "ReleaseId: " + osReleaseId + "\r\n";
                strtext += "Language: " + CultureInfo.CurrentCulture.DisplayName + "\r\n";

                strtext += "\r\n[.Net Framework]\r\n";
                // Environment.Version is the running CLR version, while the two registry reads
                // below report the installed 4.x Version and Release numbers.
                strtext += ".Net Framework Version: " + System.Environment.Version.ToString() + "\r\n";
                String regver = getRegistryValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full", "Version");
                strtext += ".Net Framework Version(Reg): " + regver + "\r\n";
                String regrel = getRegistryValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full", "Release");
                strtext += ".Net Framework Release(Reg): " + regrel + "\r\n";

                strtext += "\r\n[Mouse/Monitor]\r\n";
                strtext += string.Format("Mouse: {0}Button ", SystemInformation.MouseButtons);
                strtext += SystemInformation.MouseWheelPresent ? "with Wheel\r\n" : "without Wheel\r\n";
                strtext += string.Format("Monitor Count: {0}\r\n", SystemInformation.MonitorCount);
                // Monitors are numbered from 1 in Screen.AllScreens order.
                int i = 1;
                foreach (Screen screen in Screen.AllScreens)
                {
                    // Bounds are in pixels and Right/Bottom equal Left+Width and Top+Height, so a
                    // 1920x1080 primary screen prints [(0,0)-(1920,1080)].
                    strtext += string.Format("Monitor{0}: {1}x{2} [({3},{4})-({5},{6})]\r\n", i, screen.Bounds.Width, screen.Bounds.Height, screen.Bounds.Left, screen.Bounds.Top, screen.Bounds.Right, screen.Bounds.Bottom);
                    i++;
                }
                // The virtual screen is the rectangle spanning all monitors, printed only when
                // there are at least two.
                if (SystemInformation.MonitorCount >= 2) { 
                    strtext += string.Format("Monitor(Virtual): {0}x{1} [({2},{3})-({4},{5})]\r\n", SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height, SystemInformation.VirtualScreen.Left, SystemInformation.VirtualScreen.Top, SystemInformation.VirtualScreen.Right, SystemInformation.VirtualScreen.Bottom);
                }
                // FromVisual returns null while the window has no presentation source, and the
                // scale line is then left out.
                PresentationSource source = PresentationSource.FromVisual(this);
                double scaleX = 1.0, scaleY = 1.0;
                if (source != null)
                {
                    // TransformToDevice holds the DPI scale factors, so multiplying by 100 gives a
                    // percentage: at 120 DPI, M11 is 1.25 and 125 is printed.
                    scaleX = source.CompositionTarget.TransformToDevice.M11 * 100.0;
                    scaleY = source.CompositionTarget.TransformToDevice.M22 * 100.0;
                    strtext += "MainScaleXY: " + scaleX.ToString() + "/" + scaleY.ToString() + "\r\n";
                }

                strtext += "\r\n[CPU]\r\n";
                var mc = new ManagementClass("Win32_Processor");
                var moc = mc.GetInstances();
                foreach (var m in moc)
                {
                    strtext += string.Format("Name: {0}\r\n", m["Name"]);
                    strtext += string.Format("MaxClockSpeed: {0}MHz\r\n", m["MaxClockSpeed"]);
                    strtext += string.Format("CPU Core (Logical): {0} ({1})", m["NumberOfCores"], m["NumberOfLogicalProcessors"]) + "\r\n";

                    // Each WMI object is disposed inside the loop, and the collection and class
                    // are disposed after it.
                    m.Dispose();
                }
                moc.Dispose();
                mc.Dispose();

                strtext += "\r\n[Memory]\r\n";
                var os = new ManagementClass("Win32_OperatingSystem");
                var oc = os.GetInstances();
                foreach (var m in oc)
                {
                    // Win32_OperatingSystem reports these sizes in kilobytes, and the integer
                    // division truncates to whole megabytes: 16658432 KB prints as 16268 MB.
                    strtext += string.Format("TotalPhysical: {0} MB\r\n", (int.Parse(m["TotalVisibleMemorySize"].ToString()) / 1024));
                    strtext += string.Format("FreePhysical: {0} MB\r\n", (int.Parse(m["FreePhysicalMemory"].ToString()) / 1024));
                    strtext += string.Format("TotalPageFile: {0} MB\r\n", (int.Parse(m["TotalVirtualMemorySize"].ToString()) / 1024));
                    strtext += string.Format("FreePageFile: {0} MB\r\n", (int.Parse(m["FreeVirtualMemory"].ToString()) / 1024));
                    m.Dispose();
                }

                oc.Dispose();
                os.Dispose();

                strtext += "\r\n[Graphic]\r\n";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
                var vc = searcher.Get();
                foreach (ManagementObject move in vc)
                {
                    strtext += "Video Card: " + move["Name"].ToString() + "\r\n";
                    strtext += "Video Driver: " + move["DriverVersion"].ToString() + "\r\n";
                    // AdapterRAM can be null, in which case the RAM line is skipped. Otherwise
                    // bytes are divided twice by 1024 as doubles, so 1073741824 prints 1024.
                    if (move["AdapterRAM"] != null)
                    {
                        double video_ram = (double.Parse(move["AdapterRAM"].ToString()) / 1024 / 1024);
                        strtext += "Video RAM: " + video_ram + " MB\r\n";
                    }

                    move.Dispose();
                }

                vc.Dispose();
                searcher.Dispose();

                strtext += "\r\n[SolsavikLaunch]\r\n";
                // The version comes from the file-version resource of the executing assembly's
                // file on disk.
                var ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strtext += string.Format("Version: {0}\r\n", ver.FileVersion);
                strtext += "Path: " + System.Reflection.Assembly.GetExecutingAssembly().Location + "\r\n";
                //WindowsIdentity OBJECT https://msdn.microsoft.com/ja-jp/library/System.Security.Principal.WindowsIdentity%28v=vs.110%29.aspx
                System.Security.Principal.WindowsIdentity wi =  System.Security.Principal.WindowsIdentity.GetCurrent();
                //WindowsPrincipal OBJECT https://msdn.microsoft.com/ja-jp/library/system.security.principal.windowsprincipal%28v=vs.110%29.aspx
                System.Security.Principal.WindowsPrincipal wp = new System.Security.Principal.WindowsPrincipal(wi);
                // Checks the current process's identity for the built-in Administrators role.
                bool isAdministrator = wp.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);

                strtext += isAdministrator ? "Administrator: YES\r\n" : "Administrator: NO\r\n";
                // The clipboard receives the report before the trailing notice is appended, so
                // that notice appears only in the text box.
                System.Windows.Clipboard.SetText(strtext);
                strtext += "\r\n上記をクリップボードにコピーしました";
                textBox1.Text = strtext;

            }
            catch (Exception ex)
            {
                this.textBox1.Text = "情報取得時に例外発生：\r\n" + ex.ToString();
            }
        }

        /// <summary>
        /// マニュアル表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonShowHelp_Click(object sender, RoutedEventArgs e)
        {
            // Replaces whatever is shown, including a system report, with the manual text again.
            textBox1.Text = LordeNor.Properties.Resources.Manual;

        }

        /// <summary>
        /// ヘルプ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonShowOnlineHelp_Click(object sender, RoutedEventArgs e)
        {
            // Opens the online help page with the system's default handler for the URL.
            Process.Start("https://help.example/webhelp/_RESOURCE/MenuItem/another/anotherSolsavikLaunch.html");
        }

        private void FontAdd_Click(object sender, RoutedEventArgs e)
        {
            // Each click adds one point and wraps on reaching base+5: from 12 the sizes go 13, 14,
            // 15, 16 and then back to 12.
            this.FontSize += 1;
            if (this.FontSize >= initfontsize + 5)
                this.FontSize = initfontsize;
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // button2 closes the window; on older systems without the .NET Release value it is the
            // only close control left.
            Close();
        }

        /// <summary>
        /// Runs after the first render, when the window's native handle exists for
        /// WindowInteropHelper.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            //https://social.msdn.microsoft.com/Forums/ja-JP/adab7871-d11b-4f1f-91e9-98a44cc04a5d/net-frameworkwinforms?forum=WindowsFormsJA
            //https://social.msdn.microsoft.com/Forums/ja-JP/4d10a097-5fbe-4f92-8099-27029374edc8/xaml113windows7x86vista?forum=wpfja
            bool _VistaOrNewer = false;

            var osver = System.Environment.OSVersion;
            if (osver.Platform == PlatformID.Win32NT)
            {
                // The flag becomes true only on the NT platform at version 6.2 or higher: 6.1
                // stays false, while 6.2 and 10.0 set it.
                if (osver.Version.Major >= 10) // Win10以降ならば
                {
                    _VistaOrNewer = true;
                }
                else if ((osver.Version.Major == 6) && (osver.Version.Minor >= 2)) // Win8以降ならば
                {
                    _VistaOrNewer = true;
                }
                
            }

            // On older systems a Release value under the 32-bit registry view of the .NET 4 Full
            // key hides button2, just as on newer systems. Without that value, button2 stays
            // visible and the system menu is stripped instead.
            if (_VistaOrNewer == false)
            {
                using (var ndpkey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    if ((ndpkey != null) && (ndpkey.GetValue("Release") != null))
                    {
                        button2.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        IntPtr hWindow = new WindowInteropHelper(this).Handle;
                        // IntPtr.Size chooses the entry point: 32-bit processes use GetWindowLong,
                        // because 32-bit user32 does not export GetWindowLongPtr.
                        if (IntPtr.Size == 4)                           // 32bit
                        {
                            int style = GetWindowLong(hWindow, GWL_STYLE);
                            // Only the WS_SYSMENU bit is cleared, and every other style bit is
                            // written back unchanged.
                            SetWindowLong(hWindow, GWL_STYLE, style & ~WS_SYSMENU);                   // ~ビット反転
                        }
                        else                                            // 64bit
                        {
                            var style = (GetWindowLongPtr(hWindow, GWL_STYLE)).ToInt64();
                            // ~WS_SYSMENU is widened to long with sign extension, so the upper 32
                            // bits of the style survive the mask.
                            SetWindowLongPtr(hWindow, GWL_STYLE, (IntPtr)(style & ~WS_SYSMENU));
                        }
                    }
                }


            }
            else
            {
                // On newer systems button2 is hidden and the title-bar close box is left in place.
                button2.Visibility = Visibility.Hidden;
            }


        }

    }

}
