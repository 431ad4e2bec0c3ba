/*
 * Shows a dialog that lists the other running processes so the caller can pick one. Each row holds
 * the process name, its main window title, its executable path and its command-line arguments.
 * MakeProcList builds the list on load and on refresh, getting each path and command line from WMI
 * and removing the path from the command line. OK copies the chosen row into the public Sel fields
 * and closes the window. After the first render, some systems also lose the window's system menu.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using Microsoft.Win32;

namespace LordeNor
{
	/// <summary>
	/// ProcessWindowList.xaml の相互作用ロジック
	/// </summary>
	public partial class ProcessWindowList : Window
	{
#region WindowsAPIの定義
		/// <summary>
		/// GWL_STYLE selects the window style value for the Get/SetWindowLong calls, and WS_SYSMENU
		/// is the style bit that Window_ContentRendered clears.
		/// </summary>
		const int GWL_STYLE = -16;
		const int WS_SYSMENU = 0x00080000;
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
		[DllImport("user32.dll")]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);
		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
#endregion
#region メンバー
		/// <summary>
		/// The caller reads these after the dialog closes. MakeProcList resets each one to empty,
		/// and only an OK on a row with a usable path fills them.
		/// </summary>
		public string SelProcName;
		public string SelWinName;
		public string SelPath;
		public string SelOption;
#endregion
		public ProcessWindowList()
		{
			InitializeComponent();
		}
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			MakeProcList();
		}
		/// <summary>
		/// Rebuilds every row from scratch, so a refresh also throws away any earlier choice held
		/// in the Sel fields.
		/// </summary>
		private void MakeProcList()
		{
			listView1.Items.Clear();
			SelProcName = string.Empty;
			SelWinName = string.Empty;
			SelPath = string.Empty;
			SelOption = string.Empty;
			
			Process ThisProc = Process.GetCurrentProcess();
			try{
				Process[] ProcList = Process.GetProcesses();
				foreach(var p in ProcList)
				{
					// Skips this dialog's own process and the ids 4 and 0.
					if(p.Id != ThisProc.Id && p.Id != 4 && p.Id != 0)
					{
						// If one process fails, for example because it exits during the loop, only
						// its row is dropped. The outer catch handles a failure of the enumeration
						// itself.
						try{
							string path = GetMainModuleFilepath(p.Id);
							if(path == null){
								//アクセス権がないと取れないか拡張子がexe以外の場合は取れない
								path = string.Empty;
							}
							// Example: for the command line "C:\A\b.exe" -x with path C:\A\b.exe,
							// the first quoted Replace below leaves -x.
							string option = GetProcOption(p.Id);
							if(option.Length == 0)
							{
								option = string.Empty;
							}
							else
							{
								if(option.StartsWith("\""))
								{
									// Path removal is a plain substring replace. An unquoted
									// command line is left whole when the path is unknown
									// (empty), since Replace with an empty old value throws.
									option = option.Replace("\"" + path + "\" ", "");
									option = option.Replace("\"" + path + "\"", "");
								}
								else if(path.Length != 0)
								{
									option = option.Replace(path + " ", "");
									option = option.Replace(path, "");
								}
							}
							IntPtr isNullIntPtr = IntPtr.Zero;
							// A process without a main window gets an empty title column.
							if(!isNullIntPtr.Equals(p.MainWindowHandle))
							{
								// Inserting at index 0 reverses the GetProcesses order. Each row
								// is a string[] of name, title, path and options, which the button
								// handlers read by index.
								listView1.Items.Insert(0, 
								                      new string[]{p.ProcessName, p.MainWindowTitle, path, option});
							}
							else
							{
								listView1.Items.Insert(0, 
								                      new string[]{p.ProcessName, string.Empty, path, option});
							}
						}catch{
						}
					}
				}
			}catch{
			}
		}
		/// <summary>
		/// Returns the ExecutablePath from the matching WMI row, which can be null when it can't be
		/// read, or the text Error when no row matches. Callers treat empty and Error as having no
		/// path.
		/// </summary>
		private string GetMainModuleFilepath(int processId)
		{
		    string wmiQuery = "SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId;
		    using(ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQuery))
		    using(ManagementObjectCollection retObjetCollection = searcher.Get())
		    {
		        ManagementObject retObject = retObjetCollection.Cast<ManagementObject>().FirstOrDefault();
		        if (retObject != null)
		        {
		            return (string)retObject["ExecutablePath"];
		        }
		    }
		    return "Error";
		}
		/// <summary>
		/// Returns the first non-null CommandLine for the id, or an empty string when there is no
		/// row or the value is null.
		/// </summary>
		private string GetProcOption(int processId)
		{
			string wmiQuery = "SELECT CommandLine FROM Win32_Process WHERE ProcessId = " + processId;
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQuery))
			using (ManagementObjectCollection results = searcher.Get())
			{
				foreach (ManagementObject process in results)
				{
					var CommandLine = process.Properties["CommandLine"].Value;
					if(CommandLine != null)
					{
						return CommandLine.ToString();
					}
				}
			}
			return "";
		}
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// A row without a path is refused, so the Sel fields are only set when there is an
			// executable path. The catch reports a row that can't be read.
			if(listView1.SelectedItem != null)
			{
				try{
					string[] item = (string[])listView1.Items[listView1.SelectedIndex];
					if(item[2].Length == 0 || item[2] == "Error")
					{
						MessageBox.Show("パスが取得できていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					}
					SelProcName = item[0];
					SelWinName = item[1];
					SelPath = item[2];
					SelOption = item[3];
					this.Close();
				}catch{
					MessageBox.Show("選択項目の情報が取得できません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
			else
			{
				MessageBox.Show("プロセスが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}
		/// <summary>
		/// Refresh rebuilds the list and clears any earlier selection.
		/// </summary>
		private void button3_Click(object sender, RoutedEventArgs e)
		{
			MakeProcList();
		}

		/// <summary>
		/// Opens the folder of the selected executable by starting its directory path as the
		/// process file name. A launch failure gets its own error message, separate from unreadable
		/// row data.
		/// </summary>
		private void buttonFolder_Click(object sender, RoutedEventArgs e)
		{
			if(listView1.SelectedItem != null)
			{
				try{
					string[] item = (string[])listView1.Items[listView1.SelectedIndex];
					if(item[2].Length == 0 || item[2] == "Error")
					{
						MessageBox.Show("パスが取得できていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					}
					try {
						Process p = new Process();
						p.EnableRaisingEvents = false;
						p.StartInfo.FileName = System.IO.Path.GetDirectoryName(item[2]);
						p.Start();
					} catch {
						MessageBox.Show("フォルダのオープンに失敗しました", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
					}
				}catch{
					MessageBox.Show("選択項目の情報が取得できません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
			else
			{
				MessageBox.Show("プロセスが選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{
			// Becomes true on NT 6.2 and later (major 10 or higher, or major 6 with minor 2 or
			// higher), which skips the registry lookup.
			bool ignoreCheck = false;
			
			// PCの種類を調べて、対象ならNet確認をすっとばす //
			//http://stackoverflow.com/questions/13156248/c-sharp-how-to-find-out-the-os-name
			//Windows Vista: MajorVersion=6 and MinorVersion=0
			//Windows 7: MajorVersion=6 and MinorVersion=1
			//Windows 8: MajorVersion=6 and MinorVersion=2
			//Windows 8.1: MajorVersion=6 and MinorVersion=3
			//Windows 10: MajorVersion=10 and MinorVersion=0(Platform=2)
			OperatingSystem os = Environment.OSVersion;
			//http://msdn.microsoft.com/ja-jp/library/system.environment.osversion.aspx
			if(os.Platform == PlatformID.Win32NT)
			{
				//NT系
				if(os.Version.Major >= 10)
				{
					ignoreCheck = true;
				}
				else if(os.Version.Major == 6 && os.Version.Minor >= 2)
				{
					ignoreCheck = true;
				}
			}
			
			if(!ignoreCheck)
			{
				// Reads the 32-bit registry view. If the key or its Release value is missing, the
				// system menu is removed.
				using (var ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
				{
					//Popupのダイアログが標準イベントに奪われるので、障害回避の為にOuterハンドルにシステムメニューNG処理を格納
					if (null == ndpKey || null == ndpKey.GetValue("Release")) {
						// The interop handle is only non-zero once the window's source exists,
						// which is already the case when ContentRendered fires.
						var handle = new WindowInteropHelper(this).Handle;
						//systemMenu非表示
						if (IntPtr.Size == 4) {
							SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);
						} else {
							SetWindowLongPtr(handle, GWL_STYLE, (IntPtr)(GetWindowLongPtr(handle, GWL_STYLE).ToInt64() & ~WS_SYSMENU));
						}
					}
				}
			}
		}
	}
}
