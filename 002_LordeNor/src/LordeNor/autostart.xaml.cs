/*
 * Lets the user pick launcher buttons from a 6×6, multi-page grid held in the shared settings
 * object and build two ordered lists, start and end, of at most ten entries each. Each entry is a
 * label such as "[2:3,4] text", whose digit characters at positions 1, 3 and 5 are read back as
 * page, row and column and passed to the main window to press that button. Both lists, the launch
 * interval and two check boxes are loaded from and saved to SolsavikLaunch.xml in the executable's
 * folder. After the window first renders, it may strip the title-bar system menu depending on the
 * OS version and a registry value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System;
using System.Threading;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Reflection;

namespace LordeNor
{
	/// <summary>
	/// autostart.xaml の相互作用ロジック
	/// </summary>
	public partial class AutoStart : Window
	{
		/// <summary>
		/// Upper limit for each list; it also sets how many numbered AutoExeStart/AutoExeEnd nodes
		/// are read and written.
		/// </summary>
		private const int MaxItems = 10;
		private SettingData data;
		private Window1 win1;

		/// <summary>
		/// システムメニュー消し処理
		/// </summary>
		private const int GWL_STYLE = -16;
		/// <summary>
		/// Style bit that is masked off in Window_ContentRendered to hide the system menu.
		/// </summary>
		private const int WS_SYSMENU = 0x00080000;
		/// <summary>
		/// GetWindowLong/SetWindowLong serve 32-bit processes, and the Ptr variants serve 64-bit
		/// ones; Window_ContentRendered chooses by IntPtr.Size.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
		[DllImport("user32.dll")]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);
		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		/// <summary>
		/// The button list for page 0 must be built before the saved lists are loaded; win1 is only
		/// needed later by the execute handlers.
		/// </summary>
		public AutoStart(ref SettingData fileData, Window1 mainwin)
		{
			data = fileData;
			this.InitializeComponent();

			// ボタン一覧を作成
			MakeButtonList(0);

			// 設定ファイルを読み込む
			ReadAutoStartSetting();

			win1 = mainwin;
		}

		// ボタン一覧を作成
		private bool MakeButtonList(int pageNum)
		{
			// Rebuilt from scratch on each page change, so entries already copied into StartList
			// or EndList stay put.
			listBox1.Items.Clear();

			for (int gy = 0; gy < 6; gy++)
			{
				for (int gx = 0; gx < 6; gx++)
				{
					// それぞれのボタンに登録されている情報を取得
					Info p = data[pageNum, gy, gx];

					// Grid cells with an empty Path are skipped, so only assigned buttons appear.
					if (p.Path.Length != 0)
					{
						string info = "";

						// コメントあり
						if (p.Comment.Length != 0)
						{
							// The label prefix "[p:y,x]" takes exactly seven characters while
							// every index is one digit; the execute handlers and
							// ReadAutoStartSetting depend on this layout.
							info = "[" + pageNum + ":" + gy + "," + gx + "] " + p.Comment;
						}
						// コメントなし
						else
						{
							info = "[" + pageNum + ":" + gy + "," + gx + "] " + p.Path;
						}

						listBox1.Items.Add(info);
					}
				}
			}

			// Always returns true; no caller uses the result.
			return true;
		}

		// ページ選択中のページのボタン一覧を作成
		private void PageCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				int tPageNum = PageCombo.SelectedIndex;
				// SelectedIndex is -1 when nothing is selected; any exception while rebuilding is
				// swallowed.
				if (tPageNum != -1)
				{
					MakeButtonList(tPageNum);
				}
			}
			catch
			{
			}
		}

		// 選択状態のボタンを起動リストに追加
		private void AddItemToStart_Click(object sender, RoutedEventArgs e)
		{
			int itemCount = listBox1.SelectedItems.Count;

			for (int i = 0; i < itemCount; i++)
			{
				// The limit is checked before each addition. With 9 entries and 3 selected, one is
				// added and the warning stops the rest.
				if (StartList.Items.Count >= MaxItems)
				{
					MessageBox.Show("登録数が上限に達しました", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
				// Labels already in the list are skipped silently and do not count toward the
				// limit.
				if (!StartList.Items.Contains(listBox1.SelectedItems[i].ToString()))
				{
					StartList.Items.Add(listBox1.SelectedItems[i].ToString());
				}
			}
		}

		// 選択状態のボタンを終了リストに追加
		private void AddItemToEnd_Click(object sender, RoutedEventArgs e)
		{
			int itemCount = listBox1.SelectedItems.Count;

			for (int i = 0; i < itemCount; i++)
			{
				if (EndList.Items.Count >= MaxItems)
				{
					MessageBox.Show("登録数が上限に達しました", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
				// Same rule as the start list: duplicates are skipped, and the warning ends the
				// loop at MaxItems.
				if (!EndList.Items.Contains(listBox1.SelectedItems[i].ToString()))
				{
					EndList.Items.Add(listBox1.SelectedItems[i].ToString());
				}
			}
		}

		// 起動リストで選択中のアイテムを削除
		private void DeleteStartItem_Click(object sender, RoutedEventArgs e)
		{
			if (StartList.SelectedItems.Count == 0)
			{
				return;
			}
			int index = StartList.SelectedIndex;
			// The selection is then moved to the next item, or to the new last one.
			StartList.Items.RemoveAt(index);

			// 消した位置以降にあったならばそこにカーソルを置く
			if (StartList.Items.Count >= index + 1)
			{
				StartList.SelectedIndex = index;
			}
			// 消した位置が最後だった場合の処理
			else
			{
				// Example: with 3 items, deleting index 2 leaves Count 2, so 2 >= 3 fails and
				// index 1 is selected. If the list becomes empty, this sets -1 and clears the
				// selection.
				StartList.SelectedIndex = StartList.Items.Count - 1;
			}
		}

		// 終了リストで選択中のアイテムを削除
		private void DeleteEndItem_Click(object sender, RoutedEventArgs e)
		{
			if (EndList.SelectedItems.Count == 0)
			{
				return;
			}
			int index = EndList.SelectedIndex;
			EndList.Items.RemoveAt(index);

			// 消した位置以降にあったならばそこにカーソルを置く
			if (EndList.Items.Count >= index + 1)
			{
				EndList.SelectedIndex = index;
			}
			// 消した位置が最後だった場合の処理
			else
			{
				EndList.SelectedIndex = EndList.Items.Count - 1;
			}
		}

		// 起動リストで選択中のアイテムを1つ上に
		private void StartItemUp_Click(object sender, RoutedEventArgs e)
		{
			if (StartList.SelectedItem == null)
			{
				return;
			}
			int index = StartList.SelectedIndex;
			if (index == 0)
			{
				return;
			}

			object item = StartList.SelectedItem;
			// A move is done as remove then insert one slot higher, after which the selection is
			// put back on the moved item.
			StartList.Items.Remove(item);
			StartList.Items.Insert(index - 1, item);
			StartList.SelectedIndex = index - 1;
		}

		// 起動リストで選択中のアイテムを1つ下に
		private void StartItemDown_Click(object sender, RoutedEventArgs e)
		{
			if (StartList.SelectedItem == null)
			{
				return;
			}
			int index = StartList.SelectedIndex;
			// The last item cannot move down, so the handler stops here.
			if (index == StartList.Items.Count - 1)
			{
				return;
			}

			object item = StartList.SelectedItem;
			StartList.Items.Remove(item);
			StartList.Items.Insert(index + 1, item);
			StartList.SelectedIndex = index + 1;
		}

		// 終了リストで選択中のアイテムを1つ上に
		private void EndItemUp_Click(object sender, RoutedEventArgs e)
		{
			if (EndList.SelectedItem == null)
			{
				return;
			}
			// Mirrors StartItemUp_Click for the end list.
			int index = EndList.SelectedIndex;
			if (index == 0)
			{
				return;
			}

			object item = EndList.SelectedItem;
			EndList.Items.Remove(item);
			EndList.Items.Insert(index - 1, item);
			EndList.SelectedIndex = index - 1;
		}

		// 終了リストで選択中のアイテムを1つ下に
		private void EndItemDown_Click(object sender, RoutedEventArgs e)
		{
			if (EndList.SelectedItem == null)
			{
				return;
			}
			// Mirrors StartItemDown_Click for the end list.
			int index = EndList.SelectedIndex;
			if (index == EndList.Items.Count - 1)
			{
				return;
			}

			object item = EndList.SelectedItem;
			EndList.Items.Remove(item);
			EndList.Items.Insert(index + 1, item);
			EndList.SelectedIndex = index + 1;
		}

		// 起動リストで選択中のアイテムを実行
		private void StartItemSelExecute_Click(object sender, RoutedEventArgs e)
		{
			if (StartList.SelectedItem == null)
			{
				return;
			}
			string tStr = StartList.SelectedItem.ToString();
			// Convert.ToInt32 on a char gives its code, so subtracting '0' gives the digit. For
			// "[2:3,4] x" this yields page 2, row 3, column 4.
			int tPage = Convert.ToInt32(tStr[1]) - '0';
			int tY = Convert.ToInt32(tStr[3]) - '0';
			int tX = Convert.ToInt32(tStr[5]) - '0';

			// 起動実行
			if ((tPage >= 0 && tPage < 6) && (tY >= 0 && tY < 6) && (tX >= 0 && tX < 6))
			{
				// The range check drops labels whose characters are not digits 0–5.
				win1.Btn_Click_Do_Pub(tPage, tY, tX);
			}
		}

		// 起動リストをすべて実行
		private void StartItemAllExecute_Click(object sender, RoutedEventArgs e)
		{
			if (StartList.Items.Count == 0)
			{
				return;
			}
			string tStr;
			// Combo index to delay: 1→500 ms, 2→1000, 3→3000, 4→5000, anything else (including
			// -1)→250 ms.
			int tSpan = comboBox1.SelectedIndex;
			// 起動間隔を算出
			int span = 250;
			switch (tSpan)
			{
				case 1:
					span = 500;
					break;
				case 2:
					span = 1000;
					break;
				case 3:
					span = 3000;
					break;
				case 4:
					span = 5000;
					break;
				default:
					span = 250;
					break;
			}
			int tCount = StartList.Items.Count;
			// Buttons are pressed in list order, so the list order is the launch order.
			for (int cnt = 0; cnt < tCount; cnt++)
			{
				tStr = StartList.Items[cnt].ToString();
				int tPage = Convert.ToInt32(tStr[1]) - '0';
				int tY = Convert.ToInt32(tStr[3]) - '0';
				int tX = Convert.ToInt32(tStr[5]) - '0';

				if ((tPage >= 0 && tPage < 6) && (tY >= 0 && tY < 6) && (tX >= 0 && tX < 6))
				{
					win1.Btn_Click_Do_Pub(tPage, tY, tX);
					// 最後の項目以外は処理を一時停止
					if (cnt != tCount - 1)
					{
						// Sleep runs on the thread handling the click, between valid entries only
						// and never after the last one.
						Thread.Sleep(span);
					}
				}
			}
		}

		// 終了リストで選択中のアイテムを実行
		private void EndItemSelExecute_Click(object sender, RoutedEventArgs e)
		{
			if (EndList.SelectedItem == null)
			{
				return;
			}
			// Same parsing and range check as StartItemSelExecute_Click, applied to the end list.
			string tStr = EndList.SelectedItem.ToString();
			int tPage = Convert.ToInt32(tStr[1]) - '0';
			int tY = Convert.ToInt32(tStr[3]) - '0';
			int tX = Convert.ToInt32(tStr[5]) - '0';

			// 起動実行
			if ((tPage >= 0 && tPage < 6) && (tY >= 0 && tY < 6) && (tX >= 0 && tX < 6))
			{
				win1.Btn_Click_Do_Pub(tPage, tY, tX);
			}
		}

		// 終了リストをすべて実行
		private void EndItemAllExecute_Click(object sender, RoutedEventArgs e)
		{
			if (EndList.Items.Count == 0)
			{
				return;
			}
			string tStr;
			int tSpan = comboBox1.SelectedIndex;
			// 起動間隔を算出
			int span = 250;
			// Uses the same interval combo and mapping as the start list.
			switch (tSpan)
			{
				case 1:
					span = 500;
					break;
				case 2:
					span = 1000;
					break;
				case 3:
					span = 3000;
					break;
				case 4:
					span = 5000;
					break;
				default:
					span = 250;
					break;
			}
			int tCount = EndList.Items.Count;
			for (int cnt = 0; cnt < tCount; cnt++)
			{
				tStr = EndList.Items[cnt].ToString();
				int tPage = Convert.ToInt32(tStr[1]) - '0';
				int tY = Convert.ToInt32(tStr[3]) - '0';
				int tX = Convert.ToInt32(tStr[5]) - '0';

				if ((tPage >= 0 && tPage < 6) && (tY >= 0 && tY < 6) && (tX >= 0 && tX < 6))
				{
					win1.Btn_Click_Do_Pub(tPage, tY, tX);
					// 最後の項目以外は処理を一時停止
					if (cnt != tCount - 1)
					{
						// Same pause rule as the start list: it runs only between pressed buttons.
						Thread.Sleep(span);
					}
				}
			}
		}

		// 起動設定を保存
		private void SaveAutoStartSetting_Click(object sender, RoutedEventArgs e)
		{
			// The combo index is saved as is, not the millisecond value, and ReadAutoStartSetting
			// restores it straight into SelectedIndex.
			int tSpan = comboBox1.SelectedIndex;

			int tChk = 0;
			if (AutoCloseCheckBox.IsChecked == true)
			{
				tChk = 1;
			}
			int tSkip = 0;
			if (AllSkipCheckBox.IsChecked == true)
			{
				tSkip = 1;
			}

			int tStartCount = StartList.Items.Count;
			int tEndCount = EndList.Items.Count;

			// 現在のディレクトリが実行ファイルのを参照していない場合があるので、
			// 強制的にexeからファイルを読めるようにする
			Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Any exception here, including a missing node giving a null reference, ends in the
			// error message below, and the window stays open.
			try
			{

				if (File.Exists("SolsavikLaunch.xml"))
				{
					// DOMドキュメントを做成
					XmlDocument domDoc = new XmlDocument();
					// With a null resolver, XmlDocument does not fetch external resources
					// referenced by the file.
					domDoc.XmlResolver = null;
					domDoc.Load("SolsavikLaunch.xml");

					// ノード0'ルートエレメント
					XmlNode mainNode = domDoc.DocumentElement;

					// 簡易に読めるようにするための概念
					// Startxml(番号,ノードリスト)
					// Endxml(番号,ノードリスト)
					XmlNode Startxml, Endxml;
					int Count1;

					// 起動リスト記録
					for (Count1 = 0; Count1 < MaxItems; Count1++)
					{
						// All ten numbered nodes are rewritten on each save; slots past the list
						// length are blanked, so stale entries from a longer earlier list are
						// removed.
						Startxml = mainNode.SelectSingleNode("//Setting/AutoExeStart" + Count1);
						// 足りない場合は空白を入れる
						if (Count1 >= tStartCount)
						{
							Startxml.InnerText = string.Empty;
						}
						else
						{
							Startxml.InnerText = StartList.Items[Count1].ToString();
						}
						Startxml = null;
					}

					// 終了リストを記録
					for (Count1 = 0; Count1 < MaxItems; Count1++)
					{
						Endxml = mainNode.SelectSingleNode("//Setting/AutoExeEnd" + Count1);
						// 足りない場合は空白を入れる
						if (Count1 >= tEndCount)
						{
							Endxml.InnerText = string.Empty;
						}
						else
						{
							Endxml.InnerText = EndList.Items[Count1].ToString();
						}
						Endxml = null;
					}

					XmlNode SpanNode, CloseNode, SkipNode;

					// 実行間隔を記録
					SpanNode = mainNode.SelectSingleNode("//Setting/AutoExeSpan");
					// AutoExeSpan, AutoExeClose and AutoExeSkip must already exist in the file;
					// this code only updates nodes and never creates them.
					SpanNode.InnerText = tSpan.ToString();

					// 終了するかどうかを記録
					CloseNode = mainNode.SelectSingleNode("//Setting/AutoExeClose");
					CloseNode.InnerText = tChk.ToString();

					// ダイアログを無視するかどうかを記録
					SkipNode = mainNode.SelectSingleNode("//Setting/AutoExeSkip");
					SkipNode.InnerText = tSkip.ToString();

					// 設定ファイルへ出力
					domDoc.Save("SolsavikLaunch.xml");

					// The window closes only after the file has been saved.
					Close();
				}
				else
				{
					MessageBox.Show("設定ファイル「SolsavikLaunch.xml」が見つかりません", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			catch
			{
				MessageBox.Show("設定書き込み時に例外が発生しました", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		// 起動設定を読み込む
		private void ReadAutoStartSetting()
		{
			// 現在のディレクトリが実行ファイルのを参照していない場合があるので、
			// 強制的にexeからファイルを読めるようにする
			Environment.CurrentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			// Failures such as a missing node or non-numeric AutoExeSpan text are caught below and
			// reported in a message box; entries added before the failure stay in the lists.
			try
			{
				if (File.Exists("SolsavikLaunch.xml"))
				{
					XmlDocument domDoc = new XmlDocument();
					domDoc.XmlResolver = null;
					domDoc.Load("SolsavikLaunch.xml");

					// ノード0'ルートエレメント
					XmlNode mainNode = domDoc.DocumentElement;

					// 簡易に読めるようにするための概念
					// Startxml(番号,ノードリスト)
					// Endxml(番号,ノードリスト)
					XmlNode Startxml, Endxml;
					int Count1;

					// 起動リスト読み込み
					for (Count1 = 0; Count1 < MaxItems; Count1++)
					{
						Startxml = mainNode.SelectSingleNode("//Setting/AutoExeStart" + Count1);
						// Seven characters is the length of the "[p:y,x]" prefix, so blanked slots
						// and shorter text are not loaded.
						if (Startxml.InnerText.Length >= 7)
						{
							StartList.Items.Add(Startxml.InnerText);
						}
						Startxml = null;
					}

					// 終了リスト読み込み
					for (Count1 = 0; Count1 < MaxItems; Count1++)
					{
						Endxml = mainNode.SelectSingleNode("//Setting/AutoExeEnd" + Count1);
						if (Endxml.InnerText.Length >= 7)
						{
							EndList.Items.Add(Endxml.InnerText);
						}
						Endxml = null;
					}

					// 実行間隔読み込み
					XmlNode SpanNode, CloseNode, SkipNode;
					SpanNode = mainNode.SelectSingleNode("//Setting/AutoExeSpan");
					if (SpanNode.InnerText.Length != 0)
					{
						// The stored text is parsed as the combo index written by
						// SaveAutoStartSetting_Click.
						comboBox1.SelectedIndex = Int32.Parse(SpanNode.InnerText);
					}

					// 実行後終了読み込み
					CloseNode = mainNode.SelectSingleNode("//Setting/AutoExeClose");
					if (CloseNode.InnerText.Length != 0)
					{
						// Only the exact text "1" checks the box; any other value leaves the box
						// unchanged.
						if (CloseNode.InnerText == "1")
						{
							AutoCloseCheckBox.IsChecked = true;
						}
					}

					// ダイアログを無視するかどうか
					SkipNode = mainNode.SelectSingleNode("//Setting/AutoExeSkip");
					if (SkipNode.InnerText.Length != 0)
					{
						if (SkipNode.InnerText == "1")
						{
							AllSkipCheckBox.IsChecked = true;
						}
					}
				}
				else
				{
					MessageBox.Show("設定ファイル「SolsavikLaunch.xml」が見つかりません", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			catch
			{
				MessageBox.Show("設定読み込み時に例外が発生しました", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		// ウィンドウを閉じる
		private void CloseWin_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		// 起動時の処理
		private void Window_ContentRendered(object sender, EventArgs e)
		{
			// .Netのバージョンが4.5以上かの判定
			bool isNet45or51 = false;
			// The flag is set for Win32NT with major version 10 or higher, or major 6 with minor 2
			// or higher; otherwise the registry is consulted.
			OperatingSystem os = Environment.OSVersion;
			if (os.Platform == PlatformID.Win32NT)
			{
				if (os.Version.Major >= 10)
				{
					isNet45or51 = true;
				}
				else if (os.Version.Major == 6 &&
					(os.Version.Minor >= 2))
				{
					isNet45or51 = true;
				}
			}

			if (isNet45or51 == false)
			{
				// Reads the 32-bit view of the v4 Full key; if the key or its Release value is
				// absent, the system menu is removed.
				using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
				{
					if (ndpKey == null || ndpKey.GetValue("Release") == null)
					{
						// システムメニュー非表示処理
						IntPtr handle = new WindowInteropHelper(this).Handle;

						// A 4-byte IntPtr means a 32-bit process, which uses the non-Ptr style
						// calls.
						if (IntPtr.Size == 4)
						{
							SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);
						}
						else
						{
							// Clearing WS_SYSMENU in the window style removes the title-bar system
							// menu along with its close button.
							SetWindowLongPtr(handle, GWL_STYLE, new IntPtr((GetWindowLongPtr(handle, GWL_STYLE).ToInt64()) & ~WS_SYSMENU));
						}
					}
				}
			}
		}
	}
}
