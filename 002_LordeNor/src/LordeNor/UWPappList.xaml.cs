/*
 * Lets the user pick an installed packaged app from the shell's AppsFolder and hands back its
 * display name and its app user model ID, prefixed with "UWP:", through two public fields.
 * Window_Loaded fills listView1 with two-element string rows. The OK handler checks the selected
 * row, copies it into the fields and closes the window. The other buttons read the same row and
 * strip the prefix. They then find the package folder or the logo path in the registry, or launch
 * the app through the shell. Window_ContentRendered may remove the system menu from the window's
 * style.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using Microsoft.Win32;

namespace LordeNor
{
	public partial class UWPappList : Window
	{
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        static extern int SHLoadIndirectString(string pszSource, StringBuilder pszOutBuf, int cchOutBuf, IntPtr ppvReserved);

        /// <summary>
        /// GetWindowLong and SetWindowLong are used only from a 32-bit process, because user32
        /// exports the Ptr variants only in 64-bit Windows.
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

		/// <summary>
		/// Results for the caller: both are reset to empty on load and set only when OK accepts a
		/// row, so closing any other way leaves them empty. The path keeps its "UWP:" prefix.
		/// </summary>
		public string SelUWPappName;
		public string SelUWPappPath;

        public UWPappList()
		{
			this.InitializeComponent();
		}

		void Window_Loaded(object sender, RoutedEventArgs e)
		{
			SelUWPappName = string.Empty;
			SelUWPappPath = string.Empty;
			
            // Without a registered Shell.Application class the method returns early, leaving the
            // list empty and both buttons enabled.
            Type shellAppType = Type.GetTypeFromProgID("Shell.Application");
            if (shellAppType == null)
            {
                return;
            }

            // Late-bound COM call; NameSpace("shell:AppsFolder") yields the virtual folder that
            // lists every app shown in the Start menu.
            dynamic shellApp = Activator.CreateInstance(shellAppType);
            Shell32.Folder fol = shellApp.NameSpace("shell:AppsFolder");
            if (fol == null)
            {
                return;
            }

            foreach (Shell32.FolderItem item in fol.Items())
            {
                if (item.Name == "") continue;

                string path = item.Path;

                // Packaged apps are virtual items whose Path is an app user model ID of the form
                // "PackageFamilyName!AppId". Desktop shortcuts are either file-system items or
                // lack the '!', so they are skipped.
                if (!item.IsFileSystem && path.Contains("!"))
                {
                    // Each row is {display name, "UWP:" + ID}; every handler below casts rows back
                    // to string[] and relies on this order.
                    listView1.Items.Add(new string[] { item.Name, "UWP:" + item.Path });
                }
            }

            // Dropping the references lets the COM objects be released once the loop is done.
            fol = null;
            shellApp = null;

            OperatingSystem os = Environment.OSVersion;
            // The folder and icon lookups are disabled on versions before 10; the version reported
            // here depends on the process manifest.
            if (os.Version.Major < 10)
            {
                buttonParent.IsEnabled = false;
                buttonIcon.IsEnabled = false;
            }
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (listView1.SelectedItem != null)
			{
				try
				{
					// Reading by SelectedIndex returns the same row as SelectedItem. A row that is
					// not a string[] throws and is reported by the catch below.
					var sub = (string[])listView1.Items[listView1.SelectedIndex];
					if ((sub[0].Length == 0 || sub[1].Length == 0))
					{
						MessageBox.Show("UWPアプリが取得できていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					}
					SelUWPappName = sub[0];
					SelUWPappPath = sub[1];
					Close();
				}
				catch
				{
					MessageBox.Show("選択項目の情報が取得できません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
			else
			{
				MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

        private void OpenParentFolder(object sender, RoutedEventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var sub = (string[])listView1.Items[listView1.SelectedIndex];
            if ((sub[0].Length == 0 || sub[1].Length == 0))
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Replace strips the "UWP:" prefix so OpenParent receives the bare app user model ID.
            try { OpenParent(sub[1].Replace("UWP:", ""), false); }
            catch (Exception ex) { MessageBox.Show("親フォルダが開けません\n\n" + ex.ToString(), "エラー"); }
        }

        private void OpenParentLogoFolder(object sender, RoutedEventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var sub = (string[])listView1.Items[listView1.SelectedIndex];
            if ((sub[0].Length == 0 || sub[1].Length == 0))
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            try { OpenParent(sub[1].Replace("UWP:", ""), true); }
            catch (Exception ex) { MessageBox.Show("画像フォルダが開けません\n\n" + ex.ToString(), "エラー"); }
        }

        private void OpenParent(string AUID, bool Assets)
        {
            // Under this key each package has one subkey, holding a "Path" value with its install
            // folder. Beneath that are subkeys named by the app user model IDs it contains.
            string regpath = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\PackageRepository\Packages\";
            RegistryKey ppRegKey = Registry.ClassesRoot.OpenSubKey(regpath);
            if (ppRegKey == null)
            {
                MessageBox.Show("システム情報から親フォルダが見つかりません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            RegistryKey ppKey;

            using (ppRegKey)
            {
                bool Match = false;
                var ppSubkeyNames = ppRegKey.GetSubKeyNames();
                foreach (var ppSubkeyName in ppSubkeyNames)
                {
                    ppKey = ppRegKey.OpenSubKey(ppSubkeyName);
                    using (ppKey)
                    {
                        string[] appUserModelIDs = ppKey.GetSubKeyNames();
                        // Exact, case-sensitive match against the subkey names; the first package
                        // containing the ID wins, because every branch below ends with break.
                        if (appUserModelIDs.Contains(AUID))
                        {
                            // Match is set before the path check, so an invalid path shows only
                            // its own warning and not the "not found" one.
                            Match = true;
                            string Path = (string)ppKey.GetValue("Path");
                            if (!Directory.Exists(Path))
                            {
                                MessageBox.Show("親フォルダのパスが不正で開けません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                                break;
                            }
                            if (Assets)
                            {
                                // Tries "Assets" first, then "images". If neither exists, it asks
                                // before opening the package root instead; Process.Start on a
                                // folder opens it in Explorer.
                                if (Directory.Exists(Path + "\\Assets")) Process.Start(Path + "\\Assets");
                                else if (Directory.Exists(Path + "\\images")) Process.Start(Path + "\\images");
                                else if (MessageBoxResult.Yes == MessageBox.Show("画像フォルダが見つかりません\n\n代わりに親フォルダを開きますか？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Warning)) Process.Start(Path);
                            }
                            else
                            {
                                Process.Start(Path);
                            }
                            break;
                        }
                    }
                }

                if (!Match)
                {
                    MessageBox.Show("対象フォルダが見つかりませんでした", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void GetIconInfo(object sender, RoutedEventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var sub = (string[])listView1.Items[listView1.SelectedIndex];
            if ((sub[0].Length == 0 || sub[1].Length == 0))
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            try { UWPGetIconPath(sub[1].Replace("UWP:", ""), false); }
            catch (Exception ex) { MessageBox.Show("アイコン用画像のパス情報が取得できません\n\n" + ex.ToString(), "エラー"); }
        }

        private void UWPGetIconPath(string AUID, bool SaveIcon)
        {
            // Scans every top-level HKCR key whose name begins with "AppX". Such a key may carry
            // an "Application" subkey with the app's user model ID and icon reference.
            string[] subkeyNames = Registry.ClassesRoot.GetSubKeyNames();
            RegistryKey rKey;
            bool Match = false;
            foreach (string SubName in subkeyNames)
            {
                if (SubName.StartsWith("AppX"))
                {
                    if (SubName.StartsWith("B") || SubName.StartsWith("b")) break;
                    rKey = Registry.ClassesRoot.OpenSubKey(SubName);
                    using (rKey)
                    {
                        RegistryKey aKey = rKey.OpenSubKey("Application");
                        if (aKey == null) continue;
                        using (aKey)
                        {
                            string CheckAUID = (string)aKey.GetValue("AppUserModelID");
                            // Keys without an AppUserModelID value are skipped rather than
                            // compared.
                            if (CheckAUID == null) continue;
                            if (CheckAUID == AUID)
                            {
                                Match = true;
                                string LogoPath = (string)aKey.GetValue("ApplicationIcon");
                                StringBuilder sb = new StringBuilder(1024);
                                // ApplicationIcon is usually an indirect "@{...}" reference. On
                                // success the resolved file path is shown. On a nonzero HRESULT
                                // the raw reference is shown instead, so the user still gets
                                // something to copy.
                                int ret = SHLoadIndirectString(LogoPath, sb, sb.Capacity, IntPtr.Zero);
                                if (ret != 0)
                                {
                                    MessageBox.Show(LogoPath, "アイコン用画像のパス情報: Ctrl+Cキーでコピー可", MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                                else
                                {
                                    MessageBox.Show(sb.ToString(), "アイコン用画像のパス情報: Ctrl+Cキーでコピー可", MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            if (!Match)
            {
                MessageBox.Show("アイコン用画像のパス情報が見つかりませんでした", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void TestLaunch(object sender, RoutedEventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var sub = (string[])listView1.Items[listView1.SelectedIndex];
            if ((sub[0].Length == 0 || sub[1].Length == 0))
            {
                MessageBox.Show("UWPアプリが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Opening "shell:AppsFolder\<ID>" asks the shell to activate the app, just as clicking
            // its Start menu entry would.
            try { Process.Start(@"shell:AppsFolder\" + sub[1].Replace("UWP:", "")); }
            catch (Exception ex) { MessageBox.Show("テスト起動に失敗しました\n\n" + ex.ToString(), "エラー"); }
        }

        //.NET Framework 4.0のドラッグ移動などで 起動時にShowDialogで呼ぶと×ボタンが機能しない対策
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // True for NT 6.2 and later, so Windows 8 (6.2) and 10 skip the registry check.
            // Windows 7 (6.1) falls through to it.
            bool IsDotNET45 = false;
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT)
            {
                if (os.Version.Major >= 10)
                {
                    IsDotNET45 = true;
                }
                else if (os.Version.Major == 6 && os.Version.Minor >= 2)
                {
                    IsDotNET45 = true;
                }
            }
            if (!IsDotNET45)
            {
                // The v4 "Full" key gains a "Release" value once .NET 4.5 or later is installed. A
                // missing key or value means only 4.0 is present, and only then is the style
                // changed.
                using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    if (ndpKey == null || ndpKey.GetValue("Release") == null)
                    {
                        IntPtr hwnd = new WindowInteropHelper(this).Handle;
                        if (IntPtr.Size == 4)
                        {
                            // Clears WS_SYSMENU, which also hides the close button; for example a
                            // style of 0x16CF0000 becomes 0x16C70000.
                            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
                        }
                        else
                        {
                            // The same mask is applied through 64-bit values, since the style is
                            // read and written as a pointer-sized value in a 64-bit process.
                            SetWindowLongPtr(hwnd, GWL_STYLE, (IntPtr)((long)GetWindowLongPtr(hwnd, GWL_STYLE) & ~(long)WS_SYSMENU));
                        }
                    }
                }
            }
        }
    }
}
