/*
 * Manages the launcher's direct-execution hotkeys in a dialog. It lists the configured entries of
 * one grid page, lets the user bind a modifier and key combination to the selected entry, and
 * shows the bindings in a second list. Bindings are loaded from SolsavikLaunch.xml, located next
 * to the executing assembly, and written back to it on Save. Each list row shares its index with
 * the two parallel arrays that hold its modifier mask and virtual-key code. Saving rewrites all 30
 * numbered slots from those arrays and rows.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Data;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Globalization;
using System.Windows.Input;

namespace LordeNor
{
    /// <summary>
    /// Interaction logic for hotkeys.xaml
    /// </summary>
    public partial class HotKeys : Window
    {
        /// <summary>
        /// Bounds the parallel arrays, the number of binding rows, and the numbered XML slots,
        /// whose element-name suffixes run from 0 to 29.
        /// </summary>
        const int MaxItems = 30;
        private SettingData data;
        /// <summary>
        /// Row i of listView1 owns HotKeyModList[i] and HotKeyVKList[i], so any add or remove on
        /// the list must keep both arrays aligned with it.
        /// </summary>
        private uint[] HotKeyModList = new uint[MaxItems];
        private uint[] HotKeyVKList = new uint[MaxItems];
        /// <summary>
        /// Holds the WPF key name of the last key pressed in the window; the locals named key in
        /// the other methods are separate variables of type Keys.
        /// </summary>
        private string key = "";

        /// <summary>
        /// The launcher-show and UI hotkeys read from the settings file; they are kept only so
        /// SetHotKey_Click can reject a combination that equals one of them.
        /// </summary>
        private uint WinShowHotKeyMod;
        private uint WinShowHotKeyVK;
        private uint UIautoHotKeyMod;
        private uint UIautoHotKeyVK;
        /// <summary>
        /// Virtual-key code of the last key pressed in the window; it stays 0 until a key is
        /// pressed, and KeyCodeCopy_Click uses that to ignore the button.
        /// </summary>
        private int keyval;

        /// <summary>
        /// The Win32 window-style index and the system-menu style bit, used to take the title-bar
        /// system menu off the window.
        /// </summary>
        const int GWL_STYLE = (-16);
        const int WS_SYSMENU = 0x00080000;

        /* Winform-ish API setting
         */
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        /// <summary>
        /// Both 32-bit and pointer-sized variants are declared because user32 on 32-bit Windows
        /// does not export GetWindowLongPtr; Window_ContentRendered picks one by IntPtr.Size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", SetLastError = true)]
        public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Keeps the caller's SettingData for building the entry list, fills that list for page 0,
        /// then loads the saved bindings.
        /// </summary>
        public HotKeys(ref SettingData fileData)
        {
            InitializeComponent();
            data = fileData;
            MakeButtonList(0);
            ReadHotKeys();
        }

        /// <summary>
        /// Walks the page's 6×6 grid and adds each slot with a non-empty Path, labelled with page,
        /// row and column and then the comment or, if there is none, the path, e.g. "[0:2,3] memo".
        /// Always returns true.
        /// </summary>
        private bool MakeButtonList(int pageNum)
        {
            listBox1.Items.Clear();
            for (int yi = 0; yi < 6; yi++)
            {
                for (int xi = 0; xi < 6; xi++)
                {
                    Info item = data[pageNum, yi, xi];
                    if (item.Path.Length != 0)
                    {
                        string name = "";
                        if (item.Comment.Length != 0)
                        {
                            name = "[" + pageNum.ToString() + ":" + yi.ToString() + "," + xi.ToString() + "] " + item.Comment;
                        }
                        else
                        {
                            name = "[" + pageNum.ToString() + ":" + yi.ToString() + "," + xi.ToString() + "] " + item.Path;
                        }
                        listBox1.Items.Add(name);
                    }
                }
            }
            return true;
        }

        private void PageCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 while nothing is chosen; the page number is the combo index,
                // and any exception from the rebuild is swallowed.
                int n = PageCombo.SelectedIndex;
                if (n != -1)
                {
                    MakeButtonList(n);
                }
            }
            catch
            {
                ;
            }
        }

        /*
         * 設定ファイルからHOTKEY情報を読み込み
         */
        private void ReadHotKeys()
        {
            listView1.Items.Clear();
            try
            {
                int n;
                // Clears every slot first, so slots that are absent or skipped in the file end up
                // with zero modifiers and zero key code.
                for (n = 0; n < MaxItems; n++)
                {
                    HotKeyModList[n] = 0;
                    HotKeyVKList[n] = 0;
                }
                string setFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\" + "SolsavikLaunch.xml";
                if (File.Exists(setFile) == true)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(setFile);
                    XmlNode root = doc.DocumentElement;
                    // These four elements are read without a null check, so a file that lacks one
                    // ends in the catch below. Values are hex text, for example "0011".
                    XmlNode nodeMod = root.SelectSingleNode("//Setting/HotKeyMod");
                    if (nodeMod.InnerText.Length != 0)
                    {
                        WinShowHotKeyMod = UInt32.Parse(nodeMod.InnerText, NumberStyles.HexNumber);
                    }

                    XmlNode nodeVK = root.SelectSingleNode("//Setting/HotKeyVK");
                    if (nodeVK.InnerText.Length != 0)
                    {
                        WinShowHotKeyVK = UInt32.Parse(nodeVK.InnerText, NumberStyles.HexNumber);
                    }

                    nodeMod = root.SelectSingleNode("//Setting/HotKeyUIMod");
                    if (nodeMod.InnerText.Length != 0)
                    {
                        UIautoHotKeyMod = UInt32.Parse(nodeMod.InnerText, NumberStyles.HexNumber);
                    }

                    nodeVK = root.SelectSingleNode("//Setting/HotKeyUIVK");
                    if (nodeVK.InnerText.Length != 0)
                    {
                        UIautoHotKeyVK = UInt32.Parse(nodeVK.InnerText, NumberStyles.HexNumber);
                    }

                    // Unlike the other elements, this one may be absent; the checkbox is only set
                    // when the text is exactly "1" and is never cleared here.
                    XmlNode nodesender = root.SelectSingleNode("//Setting/DirectExeHotKeySkip");
                    if (nodesender != null && nodesender.InnerText.Length != 0)
                    {
                        if (nodesender.InnerText == "1")
                        {
                            HotKeySkipCheckBox.IsChecked = true;
                        }
                    }

                    XmlNode node1;
                    XmlNode node2;
                    XmlNode node3;
                    UInt32 Mod;
                    UInt32 vkCode = 0;
                    string keyText;
                    string vkText;
                    string shownKey;
                    string shownTarget;
                    int idx = 0;
                    // Each slot n is stored in three elements named with the suffix n: the
                    // modifier mask, the key code and the target label.
                    for (int hn = 0; hn < MaxItems; hn++)
                    {
                        node1 = root.SelectSingleNode("//Setting/DirectExeHotKeyMod" + hn.ToString());
                        node2 = root.SelectSingleNode("//Setting/DirectExeHotKeyVK" + hn.ToString());
                        node3 = root.SelectSingleNode("//Setting/DirectExeHotKeyTarget" + hn.ToString());
                        keyText = string.Empty;
                        vkText = string.Empty;
                        shownKey = string.Empty;
                        if (node1.InnerText.Length != 0)
                        {
                            Mod = UInt32.Parse(node1.InnerText, NumberStyles.HexNumber);
                        }
                        else
                        {
                            Mod = 0;
                        }
                        shownTarget = string.Empty;
                        // Modifier bits are 0x01 Shift, 0x10 Ctrl, 0x100 Alt and 0x1000 Win; for
                        // example 0x0110 gives "Ctrl/Alt", which becomes "Ctrl+Alt+" after the
                        // trailing slash is trimmed.
                        if (Mod != 0)
                        {
                            if ((Mod & 0x01) == 0x01)
                            {
                                keyText += @"Shift/";
                            }
                            if ((Mod & 0x10) == 0x10)
                            {
                                keyText += @"Ctrl/";
                            }
                            if ((Mod & 0x100) == 0x100)
                            {
                                keyText += @"Alt/";
                            }
                            if ((Mod & 0x1000) == 0x1000)
                            {
                                keyText += @"Win/";
                            }
                            if (keyText.Length != 0)
                            {
                                keyText = keyText.TrimEnd('/');
                                keyText += "+";
                            }

                            vkText = node2.InnerText;
                            if (vkText.Length != 0)
                            {
                                vkCode = Convert.ToUInt32(vkText, 16);
                                // Only codes 0x08 to 0xFF are shown by name through the Forms Keys
                                // enum, so 0x41 with mask 0x10 displays as "Ctrl+A"; anything else
                                // marks the slot as having no key.
                                if (vkCode >= 0x08 && vkCode <= 0xFF)
                                {
                                    System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)vkCode;
                                    // Assigns the full "Mods+Key" text to both keyText and shownKey.
                                    shownKey = keyText += key.ToString();
                                }
                                else
                                {
                                    shownKey = "なし";
                                }
                            }
                            else
                            {
                                shownKey = "なし";
                            }
                        }
                        else
                        {
                            shownKey = "なし";
                        }

                        if (node3.InnerText.Length == 0)
                        {
                            shownTarget = "未設定";
                        }
                        else
                        {
                            shownTarget = node3.InnerText;
                        }

                        // A slot becomes a row only if it has both a key and a target, so rows are
                        // compacted: file slots 0 and 5 can become rows 0 and 1.
                        if ((shownKey != "なし") && (shownTarget != "未設定"))
                        {
                            // The index returned by Add is the row's position, so the slot's mask
                            // and code are stored at that index to keep rows and arrays aligned.
                            idx = listView1.Items.Add(new string[] { shownKey, shownTarget });
                            HotKeyModList[idx] = Mod;
                            HotKeyVKList[idx] = vkCode;
                        }

                        node1 = null;
                        node2 = null;
                        node3 = null;
                    }
                }
                else
                {
                    // When the file is missing the lists stay empty, and the constructor goes on
                    // to show the dialog anyway.
                    MessageBox.Show("設定ファイル「SolsavikLaunch.xml」が見つかりません", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch
            {
                string errmsg = "設定ファイル「SolsavikLaunch.xml」の読み込み中に例外が発生しました";
                MessageBox.Show(errmsg, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /*
         * 設定ファイルにHOTKEY情報を書き込み
         */
        private void SaveHotKeys()
        {
            try
            {
                // Saving needs the existing file: it is edited in place, and only the skip element
                // is created when absent.
                string setFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\" + "SolsavikLaunch.xml";
                if (File.Exists(setFile) == true)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(setFile);
                    XmlNode root = doc.DocumentElement;
                    XmlNode nodesender = root.SelectSingleNode("//Setting/DirectExeHotKeySkip");
                    if (nodesender != null)
                    {
                        if (HotKeySkipCheckBox.IsChecked == true)
                        {
                            nodesender.InnerText = "1";
                        }
                        else
                        {
                            nodesender.InnerText = "0";
                        }
                    }
                    else
                    {
                        // A file from an older version lacks the node; it is added so the flag
                        // is saved with the hotkeys.
                        nodesender = root.SelectSingleNode("//Setting").AppendChild(doc.CreateElement("DirectExeHotKeySkip"));
                        nodesender.InnerText = (HotKeySkipCheckBox.IsChecked == true) ? "1" : "0";
                    }

                    XmlNode node1;
                    XmlNode node2;
                    XmlNode node3;
                    UInt32 Mod;
                    UInt32 vkCode;
                    UInt32 idx;
                    string[] itemlist;
                    // Row idx of the list is written to slot idx, so after a delete the remaining
                    // rows move down into lower-numbered slots.
                    for (idx = 0; idx < MaxItems; idx++)
                    {
                        node1 = root.SelectSingleNode("//Setting/DirectExeHotKeyMod" + idx.ToString());
                        node2 = root.SelectSingleNode("//Setting/DirectExeHotKeyVK" + idx.ToString());
                        node3 = root.SelectSingleNode("//Setting/DirectExeHotKeyTarget" + idx.ToString());

                        Mod = HotKeyModList[idx];
                        vkCode = HotKeyVKList[idx];
                        // Key codes outside 0x08–0xFF are stored as 0.
                        if ((vkCode < 0x08) || (vkCode > 0xFF))
                        {
                            vkCode = 0x00;
                        }
                        // X4 and X2 give fixed-width hex such as mask 0x11 as "0011" and code 0x41
                        // as "41", the same hex text that ReadHotKeys parses back.
                        node1.InnerText = Mod.ToString("X4");
                        node2.InnerText = vkCode.ToString("X2");
                        // Slots past the last row are cleared to an empty target with zero mask
                        // and code, which ReadHotKeys then skips.
                        if (idx < listView1.Items.Count)
                        {
                            itemlist = (string[])listView1.Items[(int)idx];
                            // Column 1 of a row is the target label. The "not set" text is never
                            // written; such a slot is cleared instead.
                            if (itemlist[1] != "未設定")
                            {
                                node3.InnerText = itemlist[1];
                            }
                            else
                            {
                                node3.InnerText = "";
                                node1.InnerText = "0000";
                                node2.InnerText = "00";
                            }
                        }
                        else
                        {
                            node3.InnerText = "";
                            node1.InnerText = "0000";
                            node2.InnerText = "00";
                        }

                        node1 = null;
                        node2 = null;
                        node3 = null;
                    }
                    // The document is saved only after all 30 slots are updated, so an exception
                    // part way through leaves the file as it was.
                    doc.Save(setFile);
                }
                else
                {
                    string errmsg = "設定ファイル「SolsavikLaunch.xml」が見つかりません";
                    MessageBox.Show(errmsg, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            catch
            {
                string errmsg = "設定ファイル「SolsavikLaunch.xml」の書き込み中に例外が発生しました";
                MessageBox.Show(errmsg, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /*
         * Saveボタンクリックイベント
         */
        private void SaveHotKey_Click(object sender, RoutedEventArgs e)
        {
            // The window closes even if saving failed, after the error message has been shown.
            SaveHotKeys();
            this.Close();
        }

        /*
         * Setボタンクリックイベント
         */
        private void SetHotKey_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in a fixed order, and each one that fails shows a warning and returns
            // before anything is added: free row, selected entry, at least one modifier, valid hex
            // key code, then no clash.
            if (listView1.Items.Count >= MaxItems)
            {
                MessageBox.Show("ホットキー設定数が上限に達しました", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int sel = listBox1.SelectedItems.Count;
            if (sel == 0)
            {
                MessageBox.Show("ホットキー設定対象項目が選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            string keyText = string.Empty;
            UInt32 Mod = 0;
            UInt32 vkCode;
            System.Windows.Forms.Keys key;
            // Builds the same mask and "Shift/Ctrl/Alt/Win" text that ReadHotKeys decodes, so that
            // displayed and reloaded rows match.
            if (checkBox2.IsChecked == true)
            {
                Mod |= 0x01;
                keyText += @"Shift/";
            }
            if (checkBox3.IsChecked == true)
            {
                Mod |= 0x10;
                keyText += @"Ctrl/";
            }
            if (checkBox4.IsChecked == true)
            {
                Mod |= 0x100;
                keyText += @"Alt/";
            }
            if (checkBox5.IsChecked == true)
            {
                Mod |= 0x1000;
                keyText += @"Win/";
            }

            if (Mod == 0)
            {
                MessageBox.Show("ホットキーの修飾キーが1つも選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            keyText = keyText.TrimEnd('/');
            keyText += "+";
            
            if (textBox1.Text.Length == 0)
            {
                MessageBox.Show("ホットキーのキーが指定されていません\n" + "仮想キーコードを16進数で指定してください", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            vkCode = 0;
            try
            {
                // The text is parsed as hex, so "41" is 0x41 (A). Text that is not hex throws and
                // reaches the catch, which shows the same warning as an out-of-range code.
                vkCode = Convert.ToUInt32(textBox1.Text, 16);
                if ((vkCode >= 0x08) && (vkCode <= 0xFF))
                {
                    key = (System.Windows.Forms.Keys)vkCode;
                    keyText += key.ToString();
                }
                else
                {
                    MessageBox.Show("ホットキーのキーコードの値が異常です\n" + "仮想キーコードを16進数で指定してください", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            catch
            {
                MessageBox.Show("ホットキーのキーコードの値が異常です\n" + "仮想キーコードを16進数で指定してください", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int cnt = listView1.Items.Count;
            // Only the first Count array slots are compared, since those are the ones that belong
            // to rows; the clashing row is selected before the warning so the user can see it.
            for (int i = 0; i < cnt; i++)
            {
                if ((HotKeyModList[i] == Mod) && (HotKeyVKList[i] == vkCode))
                {
                    int idx = i + 1;
                    string msg = "指定されたホットキーは " + idx.ToString() + "番目の項目ですでに使われています\n\n別のホットキーを指定してください";
                    listView1.SelectedIndex = i;
                    MessageBox.Show(msg, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            if ((Mod == WinShowHotKeyMod) && (vkCode == WinShowHotKeyVK))
            {
                MessageBox.Show("指定されたホットキーはランチャーウィンドウ切り替え用に使われています\n\n別のホットキーを指定してください", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if ((Mod == UIautoHotKeyMod) && (vkCode == UIautoHotKeyVK))
            {
                MessageBox.Show("指定されたホットキーはカーソル直下文字列取得用に使われています\n\n別のホットキーを指定してください", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The stored target is the entry's list label itself, such as "[0:2,3] memo", which is
            // what SaveHotKeys writes as the slot's target.
            int idx2 = listView1.Items.Add(new string[] { keyText, listBox1.SelectedItems[0].ToString() });
            HotKeyModList[idx2] = Mod;
            HotKeyVKList[idx2] = vkCode;
        }

        /*
         * Deleteボタンクリックイベント
         */
        private void DeleteHotKey_Click(object sender, RoutedEventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("ホットキー設定が選択されていません", "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // After the row is removed, every later array slot moves down one to match the list,
            // and the last slot is zeroed because nothing moves into it.
            int idx = listView1.SelectedIndex;
            listView1.Items.RemoveAt(idx);
            for (int i = idx; i < (MaxItems - 1); i++)
            {
                HotKeyModList[i] = HotKeyModList[i + 1];
                HotKeyVKList[i] = HotKeyVKList[i + 1];
                HotKeyModList[i + 1] = 0;
                HotKeyVKList[i + 1] = 0;
            }
            HotKeyModList[MaxItems - 1] = 0;
            HotKeyVKList[MaxItems - 1] = 0;
        }

        /*
         * ウィンドウのキーダウンイベント
         */
        private void Form_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Shows the pressed key's WPF name with its virtual-key code in hex, e.g. "A (41)", so
            // the user can look up the code to enter in textBox1.
            key = e.Key.ToString();
            keyval = KeyInterop.VirtualKeyFromKey(e.Key);
            textBox2.Text = key + " (" + keyval.ToString("X2") + ")";
        }

        /*
         * KeyCode Coopyボタンクリック
         */
        private void KeyCodeCopy_Click(object sender, RoutedEventArgs e)
        {
            if (keyval != 0)
            {
                // Copies the code in the same hex form that SetHotKey_Click parses.
                textBox1.Text = keyval.ToString("X2");
            }
        }

        /*
         * ウィンドウが表示された際のイベント
         */
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            bool supportwpf = false;
            OperatingSystem os = System.Environment.OSVersion;

            // Major version 10 or higher, or 6.2 and above (Windows 8 onward), hides button4 at
            // once.
            if (os.Platform == PlatformID.Win32NT)
            {
                if (os.Version.Major >= 10)
                {
                    supportwpf = true;
                }
                else if ((os.Version.Major == 6) && (os.Version.Minor >= 2))
                {
                    supportwpf = true;
                }
            }

            if (supportwpf == false)
            {
                // On older Windows, a Release value under the .NET 4 Full setup key also hides
                // button4. Without it, the window's system menu is removed instead, which also
                // takes the close button off the title bar.
                using (RegistryKey rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    if ((rkey != null) && (rkey.GetValue("Release") != null))
                    {
                        button4.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                        // On a 32-bit process the plain Get/SetWindowLong pair is used; on 64-bit
                        // the pointer-sized pair is used, with the style masked as a 64-bit value.
                        if (IntPtr.Size == 4)
                        {
                            int lStyle = GetWindowLong(hWnd, GWL_STYLE);
                            SetWindowLong(hWnd, GWL_STYLE, (lStyle & ~WS_SYSMENU));
                        }
                        else
                        {
                            IntPtr lStyle = GetWindowLongPtr(hWnd, GWL_STYLE);
                            SetWindowLongPtr(hWnd, GWL_STYLE, (IntPtr)(lStyle.ToInt64() & ~WS_SYSMENU));
                        }
                    }
                }
            }
            else
            {
                button4.Visibility = Visibility.Hidden;
            }
        }
    }
}
