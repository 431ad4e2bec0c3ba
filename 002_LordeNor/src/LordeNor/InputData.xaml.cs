/*
 * Edits the settings of one launcher button. The page, row and column passed to the constructor
 * select an entry in the shared SettingData and the matching EXE element in SolsavikLaunch.xml,
 * which sits next to the executable. Window_Loaded copies that entry into the controls and builds
 * an icon preview, and path_TextChanged rebuilds the preview whenever the target changes. The
 * browse, process-list, app-list and preset handlers only fill controls; btnOk_Click validates the
 * form, replaces the XML element in place, mirrors the values into the entry and saves.
 * button1_Click writes cleared values the same way when Shift is held, and GetRealPath, which also
 * resets the current directory to the executable's folder, resolves every path before it is
 * tested.
 */
namespace LordeNor {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shapes;
    using System.Xml;
    using IWshRuntimeLibrary;
    using Microsoft.Win32;
    
    
    /// <summary>
    /// InputData
    /// </summary>
    public partial class InputData : System.Windows.Window {
        
        /// <summary>
        /// Shared settings table indexed as [page, row, col] with a zero-based page. The dialog
        /// reads its slot on load and writes the same fields back only after the XML element has
        /// been replaced.
        /// </summary>
        private SettingData data;
        
        /// <summary>
        /// Zero-based page number. It is both the first index into data and the id attribute
        /// matched in the XPath query.
        /// </summary>
        private int pageNo;
        
        /// <summary>
        /// Row and column of the button within the page. With six buttons per row they give the
        /// 1-based position of the EXE element (see countNum in btnOk_Click).
        /// </summary>
        private int row;
        
        private int col;
        
        /// <summary>
        /// Index passed to GetWindowLong/SetWindowLong to read or write the window's style word.
        /// </summary>
        private const int GWL_STYLE = -16;
        
        /// <summary>
        /// Style flag for the title-bar system menu. Window_ContentRendered clears only this flag
        /// and keeps the rest of the style.
        /// </summary>
        private const int WS_SYSMENU = 524288;
        
        /// <summary>
        /// Child dialogs are held in fields only while they are in use. Each handler creates a
        /// fresh instance, shows it modally, then reads its result properties.
        /// </summary>
        private IconListForm ILform;
        
        private ProcessWindowList ProcWinList;
        
        private UWPappList UWPlist;
        
        /// <summary>
        /// Local import used only to count icons: called with index -1 and null output arrays, it
        /// returns how many icons the file holds. Actual icon extraction elsewhere goes through
        /// GetIcon.ExtractIconEx.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Shell32.dll", EntryPoint="ExtractIconEx")]
        public static extern int ExtractIconEx(string libName, int iconIndex, System.IntPtr[] largeIcon, System.IntPtr[] smallIcon, int nIcons);
        
        /// <summary>
        /// The high bit of the result is set while the key is down at the moment of the call. The
        /// Shift-modified buttons test that bit to detect a held Shift.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern ushort GetAsyncKeyState(int vKey);
        
        /// <summary>
        /// The int-sized style calls are used in a 32-bit process, and the pointer-sized variants
        /// below in a 64-bit one; Window_ContentRendered chooses between them by IntPtr.Size.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="GetWindowLong", SetLastError=true)]
        public static extern int GetWindowLong([System.Runtime.InteropServices.InAttribute()] System.IntPtr hWnd, [System.Runtime.InteropServices.InAttribute()] int nIndex);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="SetWindowLong")]
        public static extern int SetWindowLong([System.Runtime.InteropServices.InAttribute()] System.IntPtr hWnd, [System.Runtime.InteropServices.InAttribute()] int nIndex, int dwNewLong);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="GetWindowLongPtr", SetLastError=true)]
        public static extern System.IntPtr GetWindowLongPtr([System.Runtime.InteropServices.InAttribute()] System.IntPtr hWnd, [System.Runtime.InteropServices.InAttribute()] int nIndex);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="SetWindowLongPtr")]
        public static extern System.IntPtr SetWindowLongPtr([System.Runtime.InteropServices.InAttribute()] System.IntPtr hWnd, [System.Runtime.InteropServices.InAttribute()] int nIndex, System.IntPtr dwNewLong);
        
        /// <summary>
        /// InputData Constructor
        /// </summary>
        public InputData(ref SettingData filedata, int page, int row, int col) {
            // The ref parameter is read only once. Later updates go through the stored reference,
            // and the dialog never reassigns the caller's variable.
            this.data = filedata;
            this.row = row;
            this.col = col;
            // Callers pass a 1-based page number. Page 1 becomes 0 here, which is both the first
            // data index and the id value searched for in the XML.
            pageNo = page-1;
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Copies the stored entry into the controls and builds the initial icon preview. All Info
        /// fields are strings, and an empty string means "not set", which selects the default shown
        /// in each branch.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            Info w = data[pageNo, row, col];
            System.Drawing.Icon oicon = null;
            // Assigning Text can raise path_TextChanged before iconpath and iconidx are filled.
            // The block at the end of this method builds the final preview once every field is
            // set.
            this.path.Text = w.Path;
            this.comm.Text = w.Comment;
            this.arg.Text = w.Arguments;
            this.work.Text = w.WorkPath;
            this.iconpath.Text = w.IconPath;
            this.iconidx.Text = w.IconIndex;
            // IsAdmin and WinSize are used only when they fall inside the combo's item range. For
            // example, a stored "5" in a three-item combo falls back to index 0; non-numeric text
            // makes int.Parse throw.
            if (w.IsAdmin.Length == 0) {
                this.comboAdmin.SelectedIndex = 0;
            }
            else {
                int sel = int.Parse(w.IsAdmin);
                if ((sel >= 0) 
                            && (sel < this.comboAdmin.Items.Count)) {
                    this.comboAdmin.SelectedIndex = sel;
                }
                else {
                    this.comboAdmin.SelectedIndex = 0;
                }
            }
            if (w.WinSize.Length == 0) {
                this.combowinsize.SelectedIndex = 0;
            }
            else {
                int sel = int.Parse(w.WinSize);
                if ((sel >= 0) 
                            && (sel < this.combowinsize.Items.Count)) {
                    this.combowinsize.SelectedIndex = sel;
                }
                else {
                    this.combowinsize.SelectedIndex = 0;
                }
            }
            // Flags are stored as "1" or "0". Any other value, including an empty one, leaves the
            // box unchecked.
            if (w.AddDebugPriv == "1") {
                this.checkDebugPriv.IsChecked = true;
            }
            // Priority defaults to index 3 when the field is empty, the same default ClearAllItems
            // uses; a stored value is applied directly.
            if (w.SetPrio.Length == 0) {
                this.comboPrio.SelectedIndex = 3;
            }
            else {
                this.comboPrio.SelectedIndex = int.Parse(w.SetPrio);
            }
            if (w.UseCPU1 == "1") {
                this.checkCPU1.IsChecked = true;
            }
            if (w.LowMand == "1") {
                this.checkLowMand.IsChecked = true;
            }
            // The IO and memory priority combos default to their first item when the stored field
            // is empty.
            if (w.IOprio.Length == 0) {
                this.comboBoxIOprio.SelectedIndex = 0;
            }
            else {
                this.comboBoxIOprio.SelectedIndex = int.Parse(w.IOprio);
            }
            if (w.MEMprio.Length == 0) {
                this.comboBoxMEMprio.SelectedIndex = 0;
            }
            else {
                this.comboBoxMEMprio.SelectedIndex = int.Parse(w.MEMprio);
            }
            // No target means no preview. When an icon source is set, the icon at iconidx is taken
            // from it; when there is no icon source, the icon comes from the target itself with
            // surrounding quotes removed.
            if (this.path.Text.Length != 0) {
                if (this.iconpath.Text.Length != 0) {
                    if (System.IO.File.Exists(GetRealPath(this.iconpath.Text))) {
                        System.IntPtr[] Hicon2 = new System.IntPtr[1];
                        // The extracted handle is cloned into a managed Icon first, so the native
                        // handle can be released immediately afterwards.
                        if (GetIcon.ExtractIconEx(GetRealPath(this.iconpath.Text), int.Parse(this.iconidx.Text), Hicon2, null, 1) != 0) {
                            oicon = ((System.Drawing.Icon)(System.Drawing.Icon.FromHandle(Hicon2[0]).Clone()));
                            try {
                                GetIcon.DestroyIcon(Hicon2[0]);
                            }
                            catch {
                            }
                        }
                    }
                    // This fallback runs when the icon source file does not exist or extraction
                    // returned 0. A configured icon source therefore always yields some image: a
                    // fixed icon from shell32.dll.
                    if (oicon == null) {
                        System.IntPtr[] Hicon3 = new System.IntPtr[1];
                        GetIcon.ExtractIconEx("shell32.dll", 77, Hicon3, null, 1);
                        oicon = ((System.Drawing.Icon)(System.Drawing.Icon.FromHandle(Hicon3[0]).Clone()));
                        try {
                            GetIcon.DestroyIcon(Hicon3[0]);
                        }
                        catch {
                        }
                    }
                }
                else {
                    oicon = GetIcon.GetIconFromPathBig(this.path.Text.Trim('\"'));
                }
                // Converts the GDI icon to a WPF image by saving it as PNG into memory and
                // decoding it. OnLoad caching decodes the whole stream immediately, so the image
                // outlives the disposed MemoryStream, and Freeze makes the source immutable.
                if (oicon != null) {
                    this.icon.IsEnabled = true;
                    using (System.Drawing.Bitmap iconBmp = oicon.ToBitmap()) {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                            iconBmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                            ms.Seek(0, System.IO.SeekOrigin.Begin);
                            System.Windows.Media.Imaging.PngBitmapDecoder pngDecoder = new System.Windows.Media.Imaging.PngBitmapDecoder(ms, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                            this.icon.Source = pngDecoder.Frames[0];
                            this.icon.Source.Freeze();
                            try {
                                // The handle of the cloned icon is also released. Errors are
                                // ignored because the WPF image no longer depends on it.
                                GetIcon.DestroyIcon(oicon.Handle);
                            }
                            catch {
                            }
                        }
                    }
                }
                else {
                    this.icon.Source = null;
                }
            }
            else {
                this.icon.Source = null;
            }
        }
        
        /// <summary>
        /// Validates the form, then replaces this button's EXE element in SolsavikLaunch.xml,
        /// updates the data entry and saves. Every failed check shows a message and returns before
        /// anything is written; a missing XML file throws instead.
        /// </summary>
        private void btnOk_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Targets of two characters or fewer are rejected, except "." and "..". For example,
            // "C:" or an empty box shows the error, while ".." continues to the checks below.
            if ((this.path.Text.Length <= 2) 
                        && ((this.path.Text != ".") 
                        && (this.path.Text != ".."))) {
                System.Windows.MessageBox.Show("起動対象ファイル/フォルダのパスが異常です\n\n起動対象ファイル/フォルダを絶対パスで指定してみてください\n\nこのボタン設定を無効化するならば、Shiftキーを押しながら「クリア」あるいは、\n「キャンセル」でこの情報入力ダイアログを閉じてから\nShiftキーを押しながら当該ボタンを左クリックしてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            // The relative file operations later in this method, including doc.Load and doc.Save
            // with a bare file name, resolve against this folder.
            System.Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // URLs and UWP: ids skip the existence test. The SolsavikLaunch_* names are internal
            // commands that also skip it; each only receives a default comment when none was
            // typed.
            if ((!(this.path.Text.ToLower().StartsWith("http:") || this.path.Text.ToLower().StartsWith("https:"))) 
                        && (!this.path.Text.StartsWith("UWP:"))) {
                if (this.path.Text == @"SolsavikLaunchSetting") {
                    if (this.comm.Text.Length == 0) {
                        this.comm.Text = "SolsavikLaunchの動作設定画面を表示";
                    }
                }
                else if (this.path.Text == @"SolsavikLaunch_Sleep") {
                    if (this.comm.Text.Length == 0) {
                        this.comm.Text = "スリープ";
                    }
                }
                else if (this.path.Text == @"SolsavikLaunch_MonitorOff") {
                    if (this.comm.Text.Length == 0) {
                        this.comm.Text = "モニターの電源を切る";
                    }
                }
                else if (this.path.Text == @"SolsavikLaunch_HideDesktop") {
                    if (this.comm.Text.Length == 0) {
                        this.comm.Text = "デスクトップのアイコンを非表示にする";
                    }
                }
                else if (this.path.Text == @"SolsavikLaunch_ShowDesktop") {
                    if (this.comm.Text.Length == 0) {
                        this.comm.Text = "デスクトップのアイコンを表示する";
                    }
                }
                else {
                    // Any other target must resolve to an existing file or folder. GetRealPath can
                    // throw on malformed text, and that case gets its own message.
                    try {
                        if ((!System.IO.File.Exists(GetRealPath(this.path.Text)) 
                                    && !System.IO.Directory.Exists(GetRealPath(this.path.Text)))) {
                            System.Windows.MessageBox.Show("起動対象ファイル/フォルダのパスが解決できません\n\n起動対象ファイル/フォルダを絶対パスで指定してみてください\n\nリムーバブルメディア上のファイル/フォルダ指定ならば\nメディアを接続してから対象ファイル/フォルダを指定してください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            return;
                        }
                    }
                    catch {
                        System.Windows.MessageBox.Show("起動対象ファイル/フォルダのパスを解決中に例外が発生しました\n\n起動対象ファイル/フォルダを絶対パスで指定してみてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return;
                    }
                }
            }
            // Icon checks run only when an icon source is given: the file must exist, an empty
            // index may be set to 0 after confirmation, and the index must lie below the icon
            // count.
            if (this.iconpath.Text.Length != 0) {
                try {
                    if (!System.IO.File.Exists(GetRealPath(this.iconpath.Text))) {
                        System.Windows.MessageBox.Show("アイコン元ファイルのパスが解決できません\n\nアイコン元パスを絶対パスで指定してみてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return;
                    }
                }
                catch {
                    System.Windows.MessageBox.Show("アイコン元ファイルのパスを解決中に例外が発生しました\n\nアイコン元パスを絶対パスで指定してみてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
                if (this.iconidx.Text.Length == 0) {
                    System.Windows.MessageBoxResult MR = System.Windows.MessageBox.Show("アイコン元ファイル内のアイコン番号が指定されていません\n\n番号にゼロを指定してもよろしいですか？", "エラー", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Error);
                    if ((MR == System.Windows.MessageBoxResult.Yes)) {
                        this.iconidx.Text = "0";
                    }
                    else {
                        return;
                    }
                }
                // Index -1 with no output arrays asks for the number of icons in the file. A
                // result of 0 means the file contains none.
                int resnum = ExtractIconEx(GetRealPath(this.iconpath.Text), -1, null, null, 1);
                if ((resnum == 0)) {
                    System.Windows.MessageBox.Show("指定されたアイコン元ファイルにはアイコンが含まれていません\n\n別のファイルを指定してください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
                try {
                    // Indexes are 0-based, so with resnum = 3 the accepted values are 0 to 2. "3"
                    // gives 3 + 1 = 4 > 3 and is refused, and non-numeric text makes int.Parse
                    // throw into the catch.
                    if ((int.Parse(this.iconidx.Text) + 1) > resnum) {
                        System.Windows.MessageBox.Show("指定されたアイコン番号は存在しません\n\nアイコン番号を修正してください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return;
                    }
                }
                catch {
                    System.Windows.MessageBox.Show("アイコン番号の取得時に例外が発生しました\n\nアイコン番号を半角数字で修正してください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
            }
            // With the resolver set to null, loading does not fetch external DTDs or entities that
            // the file references.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            string xmlFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\SolsavikLaunch.xml";
            // The existence check uses the absolute path, but Load below uses the bare name and
            // relies on the current directory set earlier.
            if (!System.IO.File.Exists(xmlFilePath)) {
                throw new System.IO.FileNotFoundException("SolsavikLaunch.xml が見つからず設定追加ができません");
            }
            doc.Load(@"SolsavikLaunch.xml");
            // Builds a complete replacement EXE element. Its children carry the same values that
            // are written into the data entry further down.
            XmlElement po = doc.CreateElement("EXE");
            XmlElement ch1 = doc.CreateElement("path");
            // Surrounding quotes are stripped from the target before it is stored; w.Path receives
            // the same trimmed value.
            XmlText chT1 = doc.CreateTextNode(this.path.Text.Trim('\"'));
            ch1.AppendChild(chT1);
            po.AppendChild(ch1);
            XmlElement ch2 = doc.CreateElement("arguments");
            XmlText chT2 = doc.CreateTextNode(this.arg.Text);
            ch2.AppendChild(chT2);
            po.AppendChild(ch2);
            XmlElement ch3 = doc.CreateElement("comment");
            XmlText chT3 = doc.CreateTextNode(this.comm.Text);
            ch3.AppendChild(chT3);
            po.AppendChild(ch3);
            XmlElement ch4 = doc.CreateElement("workpath");
            XmlText chT4 = doc.CreateTextNode(this.work.Text);
            ch4.AppendChild(chT4);
            po.AppendChild(ch4);
            XmlElement ch5 = doc.CreateElement("iconpath");
            XmlText chT5 = doc.CreateTextNode(this.iconpath.Text);
            ch5.AppendChild(chT5);
            po.AppendChild(ch5);
            XmlElement ch6 = doc.CreateElement("iconindex");
            XmlText chT6 = doc.CreateTextNode(this.iconidx.Text);
            ch6.AppendChild(chT6);
            po.AppendChild(ch6);
            // Combo choices are stored as their SelectedIndex. Reordering a combo's items
            // therefore changes the meaning of settings that were already saved.
            XmlElement ch7 = doc.CreateElement("isadmin");
            XmlText chT7 = doc.CreateTextNode(this.comboAdmin.SelectedIndex.ToString());
            ch7.AppendChild(chT7);
            po.AppendChild(ch7);
            XmlElement ch8 = doc.CreateElement("winsize");
            XmlText chT8 = doc.CreateTextNode(this.combowinsize.SelectedIndex.ToString());
            ch8.AppendChild(chT8);
            po.AppendChild(ch8);
            XmlElement ch9 = doc.CreateElement("adddebugpriv");
            string ScheckDebugPriv;
            // IsChecked is nullable, and only an explicit true is stored as "1", so an
            // indeterminate state saves as "0".
            if ((this.checkDebugPriv.IsChecked == true)) {
                ScheckDebugPriv = "1";
            }
            else {
                ScheckDebugPriv = "0";
            }
            XmlText chT9 = doc.CreateTextNode(ScheckDebugPriv);
            ch9.AppendChild(chT9);
            po.AppendChild(ch9);
            XmlElement ch10 = doc.CreateElement("setprio");
            XmlText chT10 = doc.CreateTextNode(this.comboPrio.SelectedIndex.ToString());
            ch10.AppendChild(chT10);
            po.AppendChild(ch10);
            XmlElement ch11 = doc.CreateElement("usecpu1");
            string ScheckCPU1;
            if ((this.checkCPU1.IsChecked == true)) {
                ScheckCPU1 = "1";
            }
            else {
                ScheckCPU1 = "0";
            }
            XmlText chT11 = doc.CreateTextNode(ScheckCPU1);
            ch11.AppendChild(chT11);
            po.AppendChild(ch11);
            XmlElement ch12 = doc.CreateElement("lowmand");
            string ScheckLowMand;
            if ((this.checkLowMand.IsChecked == true)) {
                ScheckLowMand = "1";
            }
            else {
                ScheckLowMand = "0";
            }
            XmlText chT12 = doc.CreateTextNode(ScheckLowMand);
            ch12.AppendChild(chT12);
            po.AppendChild(ch12);
            XmlElement ch13 = doc.CreateElement("ioprio");
            XmlText chT13 = doc.CreateTextNode(this.comboBoxIOprio.SelectedIndex.ToString());
            ch13.AppendChild(chT13);
            po.AppendChild(ch13);
            XmlElement ch14 = doc.CreateElement("memprio");
            XmlText chT14 = doc.CreateTextNode(this.comboBoxMEMprio.SelectedIndex.ToString());
            ch14.AppendChild(chT14);
            po.AppendChild(ch14);
            // EXE elements are addressed by 1-based position with six buttons per row. For row 2,
            // col 3 the value is 6*2 + 3 + 1 = 16, the 16th EXE under the page whose id equals
            // pageNo.
            int countNum = ((6 * this.row) 
                        + (this.col + 1));
            XmlNode node = doc.SelectSingleNode("//Setting/page[@id=\'" + this.pageNo.ToString() + "\']/EXE[" + countNum.ToString() + "]");
            // The old element is replaced at the same position. Its previous sibling is captured
            // before removal, and InsertAfter places the new element after that sibling; for a
            // first child the sibling is null, and InsertAfter then inserts at the beginning.
            if (node != null) {
                XmlNode brotherNode = node.PreviousSibling;
                XmlNode targetNode = node.ParentNode;
                targetNode.RemoveChild(node);
                targetNode.InsertAfter(po, brotherNode);
            }
            else {
                // Returning here leaves both the XML file and the data entry unchanged.
                System.Windows.MessageBox.Show("SolsavikLaunch.xml が壊れています\n\n修正が必要です", "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            // The in-memory entry is updated only after the XML element was found, using the same
            // values written into the element above.
            Info w = data[this.pageNo, this.row, this.col];
            w.Path = this.path.Text.Trim('\"');
            w.Arguments = this.arg.Text;
            w.Comment = this.comm.Text;
            w.WorkPath = this.work.Text;
            w.IconPath = this.iconpath.Text;
            w.IconIndex = this.iconidx.Text;
            w.IsAdmin = this.comboAdmin.SelectedIndex.ToString();
            w.WinSize = this.combowinsize.SelectedIndex.ToString();
            if ((this.checkDebugPriv.IsChecked == true)) {
                w.AddDebugPriv = "1";
            }
            else {
                w.AddDebugPriv = "0";
            }
            w.SetPrio = this.comboPrio.SelectedIndex.ToString();
            if ((this.checkCPU1.IsChecked == true)) {
                w.UseCPU1 = "1";
            }
            else {
                w.UseCPU1 = "0";
            }
            if ((this.checkLowMand.IsChecked == true)) {
                w.LowMand = "1";
            }
            else {
                w.LowMand = "0";
            }
            w.IOprio = this.comboBoxIOprio.SelectedIndex.ToString();
            w.MEMprio = this.comboBoxMEMprio.SelectedIndex.ToString();
            // Saves to the bare file name, which resolves to the executable's folder set as
            // current directory earlier. If Save throws, the dialog stays open.
            doc.Save("SolsavikLaunch.xml");
            this.Close();
        }
        
        /// <summary>
        /// Looks for cmdpath in each directory of the process PATH and returns the first
        /// combination that exists as a file; when nothing matches, the input comes back unchanged.
        /// For a rooted cmdpath, Path.Combine ignores the directory, so only that path itself is
        /// tested.
        /// </summary>
        private string getEnvPath(string cmdpath) {
            string inPath = System.Environment.GetEnvironmentVariable("Path", System.EnvironmentVariableTarget.Process);
            string[] pathList = inPath.Split(';');
            foreach (string inPath2 in pathList) {
                if (System.IO.File.Exists(System.IO.Path.Combine(inPath2, cmdpath))) {
                    return System.IO.Path.Combine(inPath2, cmdpath);
                }
            }
            return cmdpath;
        }
        
        /// <summary>
        /// Rebuilds the preview whenever the target changes. It is also called directly with a null
        /// event argument, which this method never reads.
        /// </summary>
        private void path_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            System.Drawing.Icon oicon = null;
            // URLs never get a preview.
            if ((this.path.Text.ToLower().StartsWith("http:") 
                        || this.path.Text.ToLower().StartsWith("https:"))) {
                this.icon.Source = null;
                return;
            }
            if (this.path.Text.Length != 0) {
                string fullpath = this.path.Text;
                // Text that is not an existing file as typed is resolved first. If it resolves to
                // a folder, a fixed shell32.dll icon is shown and the method returns early.
                if (!System.IO.File.Exists(fullpath)) {
                    try {
                        fullpath = GetRealPath(fullpath);
                        if (System.IO.Directory.Exists(fullpath)) {
                            System.IntPtr[] Hicon5 = new System.IntPtr[1];
                            ExtractIconEx("shell32.dll", 4, Hicon5, null, 1);
                            oicon = ((System.Drawing.Icon)(System.Drawing.Icon.FromHandle(Hicon5[0]).Clone()));
                            GetIcon.DestroyIcon(Hicon5[0]);
                            this.icon.IsEnabled = true;
                            using (System.Drawing.Bitmap iconBmp = oicon.ToBitmap()) {
                                using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                                    iconBmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                                    System.Windows.Media.Imaging.PngBitmapDecoder pngDecoder = new System.Windows.Media.Imaging.PngBitmapDecoder(ms, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                                    this.icon.Source = pngDecoder.Frames[0];
                                    this.icon.Source.Freeze();
                                    try {
                                        GetIcon.DestroyIcon(oicon.Handle);
                                    }
                                    catch {
                                    }
                                }
                            }
                            return;
                        }
                    }
                    catch {
                    }
                    // If resolution threw, fullpath still holds the raw text. Unresolvable text
                    // clears the preview unless it is an internal SolsavikLaunch command or a UWP:
                    // id; those continue so that a configured icon source can still supply an
                    // image.
                    if ((!System.IO.File.Exists(fullpath) 
                                && (!this.path.Text.StartsWith("SolsavikLaunch") 
                                && !this.path.Text.StartsWith("UWP:")))) {
                        this.icon.Source = null;
                        return;
                    }
                }
                // Same icon-source logic as Window_Loaded, with one difference: a non-numeric
                // index is rewritten to "0" in the box first, so the parse below cannot throw on
                // typed letters.
                if (this.iconpath.Text.Length != 0) {
                    string realIconPath = "";
                    try {
                        realIconPath = GetRealPath(this.iconpath.Text);
                    }
                    catch {
                    }
                    if (System.IO.File.Exists(realIconPath)) {
                        try {
                            int.Parse(this.iconidx.Text);
                        }
                        catch {
                            this.iconidx.Text = "0";
                        }
                        System.IntPtr[] Hicon4 = new System.IntPtr[1];
                        if (GetIcon.ExtractIconEx(GetRealPath(this.iconpath.Text), int.Parse(this.iconidx.Text), Hicon4, null, 1) != 0) {
                            oicon = ((System.Drawing.Icon)(System.Drawing.Icon.FromHandle(Hicon4[0]).Clone()));
                            try {
                                GetIcon.DestroyIcon(Hicon4[0]);
                            }
                            catch {
                            }
                        }
                    }
                    if (oicon == null) {
                        System.IntPtr[] Hicon5 = new System.IntPtr[1];
                        GetIcon.ExtractIconEx("shell32.dll", 77, Hicon5, null, 1);
                        oicon = ((System.Drawing.Icon)(System.Drawing.Icon.FromHandle(Hicon5[0]).Clone()));
                        try {
                            GetIcon.DestroyIcon(Hicon5[0]);
                        }
                        catch {
                        }
                    }
                }
                else {
                    // Without an icon source, the icon is taken from the resolved target path.
                    oicon = GetIcon.GetIconFromPathBig(fullpath.Trim('\"'));
                }
                // Same PNG conversion as in Window_Loaded. Every path through this method either
                // sets a new image or clears it.
                if (oicon != null) {
                    this.icon.IsEnabled = true;
                    using (System.Drawing.Bitmap iconBmp = oicon.ToBitmap()) {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                            iconBmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                            ms.Seek(0, System.IO.SeekOrigin.Begin);
                            System.Windows.Media.Imaging.PngBitmapDecoder pngDecoder = new System.Windows.Media.Imaging.PngBitmapDecoder(ms, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                            this.icon.Source = pngDecoder.Frames[0];
                            this.icon.Source.Freeze();
                            try {
                                GetIcon.DestroyIcon(oicon.Handle);
                            }
                            catch {
                            }
                        }
                    }
                    return;
                }
                this.icon.Source = null;
                return;
            }
            this.icon.Source = null;
        }
        
        /// <summary>
        /// Opens a file picker seeded with the current target when that file exists. Choosing a
        /// file also fills in the comment.
        /// </summary>
        private void btnPath_Click(object sender, System.Windows.RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog oD = new Microsoft.Win32.OpenFileDialog();
            if (System.IO.File.Exists(this.path.Text.Trim('\"'))) {
                oD.FileName = this.path.Text.Trim('\"');
            }
            System.Nullable<bool> result = oD.ShowDialog();
            if ((result == true)) {
                string tmp = "";
                this.path.Text = oD.FileName;
                // With checkGetExeRes ticked, version info is read only for files whose first two
                // bytes match the two values tested, and a non-empty FileDescription becomes the
                // comment. Read errors, a null description or a mismatch fall through to the
                // file-name default.
                if (this.checkGetExeRes.IsChecked == true) {
                    byte[] check = new byte[2];
                    try {
                        using (System.IO.FileStream stream = new System.IO.FileStream(this.path.Text, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                            stream.Read(check, 0, check.Length);
                            stream.Close();
                        }
                        if (((check[1] == 90) 
                                    && (check[0] == 77))) {
                            System.Diagnostics.FileVersionInfo fv;
                            try {
                                fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(this.path.Text);
                                if (fv.FileDescription.Length != 0) {
                                    tmp = fv.FileDescription;
                                }
                            }
                            catch {
                            }
                            if (tmp.Length != 0) {
                                this.comm.Text = tmp;
                            }
                        }
                    }
                    catch {
                    }
                }
                // The default comment is the file name without its extension; for example,
                // C:\Tools\app.exe gives "app".
                if (tmp.Length == 0) {
                    this.comm.Text = System.IO.Path.GetFileNameWithoutExtension(this.path.Text);
                }
            }
        }
        
        /// <summary>
        /// Folder picker for the target. A path of three characters or fewer, such as "D:\", is
        /// copied whole into the comment, because GetFileNameWithoutExtension of a drive root
        /// returns an empty string.
        /// </summary>
        private void btnFolder_Click(object sender, System.Windows.RoutedEventArgs e) {
            FolderSelectDialog dlg = new FolderSelectDialog();
            dlg.Title = "フォルダーを選択してください";
            dlg.Path = "";
            if ((!string.IsNullOrEmpty(this.path.Text) 
                        && System.IO.Directory.Exists(this.path.Text))) {
                dlg.Path = this.path.Text;
            }
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                this.path.Text = dlg.Path;
                if (this.path.Text.Length <= 3) {
                    this.comm.Text = this.path.Text;
                }
                else {
                    this.comm.Text = System.IO.Path.GetFileNameWithoutExtension(this.path.Text);
                }
            }
        }
        
        /// <summary>
        /// Shows the process and window picker modally. An empty SelPath means nothing was chosen,
        /// and the form is left unchanged.
        /// </summary>
        private void btnProcWinList_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.ProcWinList = new ProcessWindowList();
            this.ProcWinList.Owner = this;
            this.ProcWinList.Activate();
            this.ProcWinList.ShowDialog();
            try {
                if (this.ProcWinList.SelPath.Length != 0) {
                    this.path.Text = this.ProcWinList.SelPath;
                    this.arg.Text = this.ProcWinList.SelOption;
                    string tmp = "";
                    System.Diagnostics.FileVersionInfo fv;
                    if (this.checkGetExeRes.IsChecked == true) {
                        try {
                            fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(this.path.Text);
                            if (fv.FileDescription.Length != 0) {
                                tmp = fv.FileDescription;
                            }
                        }
                        catch {
                        }
                    }
                    // The comment is chosen in this order: the file description (only when
                    // checkGetExeRes is ticked), then "process [window]" when a window title
                    // exists, else the process name alone. For example, process "app" with title
                    // "doc1" gives "app [doc1]".
                    if (tmp.Length != 0) {
                        this.comm.Text = tmp;
                    }
                    else if (this.ProcWinList.SelWinName.Length != 0) {
                        this.comm.Text = this.ProcWinList.SelProcName + " [" + this.ProcWinList.SelWinName + "]";
                    }
                    else {
                        this.comm.Text = this.ProcWinList.SelProcName;
                    }
                }
            }
            catch (System.Exception expn) {
                // Any exception while reading the picker's results is shown in full as a warning,
                // and the form keeps whatever had already been assigned.
                System.Windows.MessageBox.Show(expn.ToString(), "警告:例外発生", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }
        
        /// <summary>
        /// The app list requires Windows NT 6.2 or later: 10.x, 6.3 and 6.2 pass, while 6.1 is
        /// refused before the picker opens. Window_ContentRendered repeats the same version test.
        /// </summary>
        private void btnUWPappList_Click(object sender, System.Windows.RoutedEventArgs e) {
            bool isValidOS = false;
            System.OperatingSystem os = System.Environment.OSVersion;
            if (os.Platform == System.PlatformID.Win32NT) {
                if (os.Version.Major >= 10) {
                    isValidOS = true;
                }
                else if ((os.Version.Major == 6) 
                            && (os.Version.Minor >= 2)) {
                    isValidOS = true;
                }
            }
            if (!isValidOS) {
                System.Windows.MessageBox.Show("このOS上ではUWPアプリが取得できません", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            this.UWPlist = new UWPappList();
            this.UWPlist.Owner = this;
            this.UWPlist.Activate();
            this.UWPlist.ShowDialog();
            try {
                // The chosen app's name fills the comment and its path the target; the path
                // assignment then raises path_TextChanged for the new value.
                if (this.UWPlist.SelUWPappName.Length != 0) {
                    this.comm.Text = this.UWPlist.SelUWPappName;
                    this.path.Text = this.UWPlist.SelUWPappPath;
                }
            }
            catch (System.Exception expn) {
                System.Windows.MessageBox.Show(expn.ToString(), "警告:例外発生", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }
        
        /// <summary>
        /// Picks the working folder, starting from the current one when it exists.
        /// </summary>
        private void btnWorkFolder_Click(object sender, System.Windows.RoutedEventArgs e) {
            FolderSelectDialog dlg = new FolderSelectDialog();
            dlg.Title = "フォルダーを選択してください";
            dlg.Path = "";
            if ((!string.IsNullOrEmpty(this.work.Text) 
                        && System.IO.Directory.Exists(this.work.Text))) {
                dlg.Path = this.work.Text;
            }
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                this.work.Text = dlg.Path;
            }
        }
        
        /// <summary>
        /// Derives the working folder from the target. URLs, UWP: ids, internal commands and an
        /// empty box are refused; the target must resolve to an existing file, not a folder, and
        /// its parent becomes the working folder. For example, %SystemRoot%\System32\CMD.EXE gives
        /// the expanded System32 folder.
        /// </summary>
        private void btnWorkFolderFromPath_Click(object sender, System.Windows.RoutedEventArgs e) {
            string result = "";
            try {
                if ((this.path.Text.ToLower().StartsWith("http:") 
                            || (this.path.Text.ToLower().StartsWith("https:") 
                            || (this.path.Text.StartsWith("UWP:") 
                            || (this.path.Text.StartsWith("SolsavikLaunch") 
                            || (this.path.Text.Length == 0)))))) {
                    System.Windows.MessageBox.Show("ファイルパスが入力されていません", "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                result = GetRealPath(this.path.Text);
                if ((result.Length == 0)) {
                    System.Windows.MessageBox.Show("ファイルパスが取得できません", "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                if (!System.IO.File.Exists(result)) {
                    System.Windows.MessageBox.Show("ファイルパスが存在しません", "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                this.work.Text = System.IO.Path.GetDirectoryName(result);
            }
            catch (System.Exception expn) {
                System.Windows.MessageBox.Show("パスから親フォルダを取得する処理で例外が発生しました\r\n" + expn.ToString(), "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }
        
        /// <summary>
        /// The current directory reflects whatever GetRealPath or btnOk_Click last set, which is
        /// the executable's folder once either has run.
        /// </summary>
        private void btnWorkFolderFromCurrent_Click(object sender, System.Windows.RoutedEventArgs e) {
            string st = "";
            st = System.IO.Directory.GetCurrentDirectory();
            if (st.Length != 0) {
                this.work.Text = st;
                return;
            }
            System.Windows.MessageBox.Show("カレントディレクトリが取得できません", "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
        
        /// <summary>
        /// The picker is seeded with the launch target, not with the current icon source.
        /// </summary>
        private void btnIconPath_Click(object sender, System.Windows.RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog oD = new Microsoft.Win32.OpenFileDialog();
            if (System.IO.File.Exists(this.path.Text.Trim('\"'))) {
                oD.FileName = this.path.Text.Trim('\"');
            }
            oD.Title = "アイコン抽出元となるファイルを選択してください";
            oD.Filter = "実行ファイル|*.exe;*.dll;*.cpl|アイコンファイル|*.ico;*.icl|BMPファイル|*.bmp|全てのファイル|*.*";
            System.Nullable<bool> result = oD.ShowDialog();
            if ((result == true)) {
                this.iconpath.Text = oD.FileName;
            }
        }
        
        /// <summary>
        /// Opens the icon picker for the resolved icon source, after the same length, resolution
        /// and existence checks used by btnOk_Click.
        /// </summary>
        private void btnIconList_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.iconpath.Text.Length <= 2) {
                System.Windows.MessageBox.Show("アイコン元ファイルのパスが異常です\n\nアイコン元パスを絶対パスで指定してみてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            string fullpath = String.Empty;
            try {
                fullpath = GetRealPath(this.iconpath.Text);
            }
            catch {
                System.Windows.MessageBox.Show("アイコン元ファイルのパスの解決中に例外が発生しました\n\nアイコン元パスを絶対パスで指定してみてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            if (!System.IO.File.Exists(fullpath)) {
                System.Windows.MessageBox.Show("アイコン元ファイルのパスが解決できません\n\nアイコン元パスを絶対パスで指定してみてください", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            this.ILform = new IconListForm(fullpath);
            this.ILform.Activate();
            this.ILform.ShowDialog();
            // On OK, a non-empty MyProp becomes the icon index. The preview is refreshed
            // explicitly either way.
            if (this.ILform.DialogResult == System.Windows.Forms.DialogResult.OK) {
                if (this.ILform.MyProp.Length != 0) {
                    this.iconidx.Text = this.ILform.MyProp;
                }
                this.path_TextChanged(sender, null);
            }
            this.ILform = null;
        }
        
        /// <summary>
        /// Clears the form. If Shift is held at the time of the click, the cleared defaults also
        /// overwrite this slot's XML element and data entry, the file is saved and the dialog
        /// closes. Without Shift only the form changes, and nothing is stored until OK.
        /// </summary>
        private void button1_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.ClearAllItems();
            ushort asyncInput = GetAsyncKeyState(((int)(System.Windows.Forms.Keys.ShiftKey)));
            if ((asyncInput & 0x8000) == 0x8000) {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                // Unlike btnOk_Click, this path loads and saves through the absolute file path, so
                // it does not depend on the current directory.
                string xmlFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\SolsavikLaunch.xml";
                if (!System.IO.File.Exists(xmlFilePath)) {
                    throw new System.IO.FileNotFoundException("SolsavikLaunch.xml が見つからず設定追加ができません");
                }
                doc.Load(xmlFilePath);
                XmlElement po = doc.CreateElement("EXE");
                XmlElement ch1 = doc.CreateElement("path");
                XmlText chT1 = doc.CreateTextNode(this.path.Text.Trim('\"'));
                ch1.AppendChild(chT1);
                po.AppendChild(ch1);
                XmlElement ch2 = doc.CreateElement("arguments");
                XmlText chT2 = doc.CreateTextNode(this.arg.Text);
                ch2.AppendChild(chT2);
                po.AppendChild(ch2);
                XmlElement ch3 = doc.CreateElement("comment");
                XmlText chT3 = doc.CreateTextNode(this.comm.Text);
                ch3.AppendChild(chT3);
                po.AppendChild(ch3);
                XmlElement ch4 = doc.CreateElement("workpath");
                XmlText chT4 = doc.CreateTextNode(this.work.Text);
                ch4.AppendChild(chT4);
                po.AppendChild(ch4);
                XmlElement ch5 = doc.CreateElement("iconpath");
                XmlText chT5 = doc.CreateTextNode(this.iconpath.Text);
                ch5.AppendChild(chT5);
                po.AppendChild(ch5);
                XmlElement ch6 = doc.CreateElement("iconindex");
                XmlText chT6 = doc.CreateTextNode(this.iconidx.Text);
                ch6.AppendChild(chT6);
                po.AppendChild(ch6);
                XmlElement ch7 = doc.CreateElement("isadmin");
                XmlText chT7 = doc.CreateTextNode(this.comboAdmin.SelectedIndex.ToString());
                ch7.AppendChild(chT7);
                po.AppendChild(ch7);
                XmlElement ch8 = doc.CreateElement("winsize");
                XmlText chT8 = doc.CreateTextNode(this.combowinsize.SelectedIndex.ToString());
                ch8.AppendChild(chT8);
                po.AppendChild(ch8);
                XmlElement ch9 = doc.CreateElement("adddebugpriv");
                string ScheckDebugPriv;
                if ((this.checkDebugPriv.IsChecked == true)) {
                    ScheckDebugPriv = "1";
                }
                else {
                    ScheckDebugPriv = "0";
                }
                XmlText chT9 = doc.CreateTextNode(ScheckDebugPriv);
                ch9.AppendChild(chT9);
                po.AppendChild(ch9);
                XmlElement ch10 = doc.CreateElement("setprio");
                XmlText chT10 = doc.CreateTextNode(this.comboPrio.SelectedIndex.ToString());
                ch10.AppendChild(chT10);
                po.AppendChild(ch10);
                XmlElement ch11 = doc.CreateElement("usecpu1");
                string ScheckCPU1;
                if ((this.checkCPU1.IsChecked == true)) {
                    ScheckCPU1 = "1";
                }
                else {
                    ScheckCPU1 = "0";
                }
                XmlText chT11 = doc.CreateTextNode(ScheckCPU1);
                ch11.AppendChild(chT11);
                po.AppendChild(ch11);
                XmlElement ch12 = doc.CreateElement("lowmand");
                string ScheckLowMand;
                if ((this.checkLowMand.IsChecked == true)) {
                    ScheckLowMand = "1";
                }
                else {
                    ScheckLowMand = "0";
                }
                XmlText chT12 = doc.CreateTextNode(ScheckLowMand);
                ch12.AppendChild(chT12);
                po.AppendChild(ch12);
                XmlElement ch13 = doc.CreateElement("ioprio");
                XmlText chT13 = doc.CreateTextNode(this.comboBoxIOprio.SelectedIndex.ToString());
                ch13.AppendChild(chT13);
                po.AppendChild(ch13);
                XmlElement ch14 = doc.CreateElement("memprio");
                XmlText chT14 = doc.CreateTextNode(this.comboBoxMEMprio.SelectedIndex.ToString());
                ch14.AppendChild(chT14);
                po.AppendChild(ch14);
                // Same 1-based position rule as in btnOk_Click; the int operands are concatenated
                // into the XPath string.
                int countNum = ((6 * this.row) 
                            + (this.col + 1));
                XmlNode node = doc.SelectSingleNode(("//Setting/page[@id=\'" 
                                    + (this.pageNo + ("\']/EXE[" 
                                    + (countNum + "]")))));
                if (node != null) {
                    XmlNode brotherNode = node.PreviousSibling;
                    XmlNode targetNode = node.ParentNode;
                    targetNode.RemoveChild(node);
                    targetNode.InsertAfter(po, brotherNode);
                }
                else {
                    System.Windows.MessageBox.Show("SolsavikLaunch.xml が壊れています\n\n修正が必要です", "警告", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
                // The entry receives the cleared values, in the same field order and flag encoding
                // as in btnOk_Click.
                Info w = data[this.pageNo, this.row, this.col];
                w.Path = this.path.Text.Trim('\"');
                w.Arguments = this.arg.Text;
                w.Comment = this.comm.Text;
                w.WorkPath = this.work.Text;
                w.IconPath = this.iconpath.Text;
                w.IconIndex = this.iconidx.Text;
                w.IsAdmin = this.comboAdmin.SelectedIndex.ToString();
                w.WinSize = this.combowinsize.SelectedIndex.ToString();
                if ((this.checkDebugPriv.IsChecked == true)) {
                    w.AddDebugPriv = "1";
                }
                else {
                    w.AddDebugPriv = "0";
                }
                w.SetPrio = this.comboPrio.SelectedIndex.ToString();
                if ((this.checkCPU1.IsChecked == true)) {
                    w.UseCPU1 = "1";
                }
                else {
                    w.UseCPU1 = "0";
                }
                if ((this.checkLowMand.IsChecked == true)) {
                    w.LowMand = "1";
                }
                else {
                    w.LowMand = "0";
                }
                w.IOprio = this.comboBoxIOprio.SelectedIndex.ToString();
                w.MEMprio = this.comboBoxMEMprio.SelectedIndex.ToString();
                doc.Save(xmlFilePath);
                this.Close();
            }
        }
        
        /// <summary>
        /// Resets every control to the defaults Window_Loaded uses for empty fields (priority 3,
        /// other combos 0, flags off). It also clears checkGetExeRes, which is never stored;
        /// clearing path raises path_TextChanged, which clears the preview as well.
        /// </summary>
        private void ClearAllItems() {
            this.path.Text = System.String.Empty;
            this.arg.Text = System.String.Empty;
            this.comm.Text = System.String.Empty;
            this.work.Text = System.String.Empty;
            this.iconpath.Text = System.String.Empty;
            this.iconidx.Text = System.String.Empty;
            this.checkDebugPriv.IsChecked = false;
            this.checkCPU1.IsChecked = false;
            this.checkLowMand.IsChecked = false;
            this.comboPrio.SelectedIndex = 3;
            this.comboAdmin.SelectedIndex = 0;
            this.combowinsize.SelectedIndex = 0;
            this.icon.Source = null;
            this.checkGetExeRes.IsChecked = false;
            this.comboBoxIOprio.SelectedIndex = 0;
            this.comboBoxMEMprio.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Creates a .url or .lnk file for the current settings. Internal commands and an empty
        /// target are refused; local targets must exist, and a target ending in .lnk is refused.
        /// </summary>
        private void btnCreateShortcut_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (string.IsNullOrEmpty(this.path.Text) 
                        || ((this.path.Text == "SolsavikLaunchSetting") 
                        || ((this.path.Text == "SolsavikLaunch_Sleep") 
                        || ((this.path.Text == "SolsavikLaunch_MonitorOff") 
                        || ((this.path.Text == "SolsavikLaunch_HideDesktop") 
                        || (this.path.Text == "SolsavikLaunch_ShowDesktop")))))) {
                System.Windows.MessageBox.Show("起動対象パスが解決できません", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            if ((!(this.path.Text.ToLower().StartsWith("http:") 
                        || this.path.Text.ToLower().StartsWith("https:")) 
                        && !this.path.Text.StartsWith("UWP:"))) {
                if ((!System.IO.File.Exists(GetRealPath(this.path.Text)) 
                            && !System.IO.Directory.Exists(GetRealPath(this.path.Text)))) {
                    System.Windows.MessageBox.Show("起動対象のパスが解決できません", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
                if ((System.IO.Path.GetExtension(GetRealPath(this.path.Text)) == ".lnk")) {
                    System.Windows.MessageBox.Show("ショートカットのショートカットは作成できません", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
            }
            string SveDir;
            // Without Shift, the user picks the destination folder; with Shift held, the shortcut
            // goes into the executable's folder.
            ushort asyncInput = GetAsyncKeyState((int)System.Windows.Forms.Keys.ShiftKey);
            if ((asyncInput & 0x8000) != 0x8000) {
                FolderSelectDialog dlg = new FolderSelectDialog();
                dlg.Title = "フォルダーを選択してください";
                dlg.Path = "";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    SveDir = dlg.Path;
                    if (SveDir.EndsWith(@"\")) {
                        SveDir = SveDir.Replace(@"\", "");
                    }
                }
                else {
                    return;
                }
            }
            else {
                SveDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            // URL targets become a minimal .url file encoded as Shift_JIS. The name comes from the
            // comment, with NoName when it is empty and InvalidName when IsSafePath rejects it.
            if ((this.path.Text.ToLower().StartsWith("http:") 
                        || this.path.Text.ToLower().StartsWith("https:"))) {
                string SveName = this.comm.Text;
                if (SveName.Length == 0) {
                    SveName = "NoName";
                }
                else if (!IsSafePath(this.comm.Text, true)) {
                    SveName = "InvalidName";
                }
                System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("shift_jis");
                // Uniqueness loop: the bare name is tried first, then 001, 002 and so on. If
                // Foo.url and Foo001.url exist, sb ends as "002" and Foo002.url is written; D3
                // keeps three digits up to 999.
                int kai = 1;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                while (System.IO.File.Exists((SveDir + 
                            (@"\" + 
                            (SveName + (sb.ToString() + ".url")))))) {
                    sb.Clear();
                    sb.Append(kai.ToString("D3"));
                    kai = (kai + 1);
                }
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter((SveDir + 
                                (@"\" + 
                                (SveName + (sb.ToString() + ".url")))), false, sjisEnc)) {
                    sw.WriteLine("[InternetShortcut]");
                    sw.WriteLine("URL=" + this.path.Text);
                }
                return;
            }
            WshShell wsh = null;
            IWshShortcut shortcut = null;
            try {
                string targetPath = "";
                // UWP: ids are kept literally, and every other target is resolved to an absolute
                // path.
                if (!this.path.Text.StartsWith("UWP:")) {
                    targetPath = GetRealPath(this.path.Text);
                }
                else {
                    targetPath = this.path.Text;
                }
                // Folders and UWP apps are named after the comment, with the same
                // NoName/InvalidName fallbacks; files are named after the target's file name
                // without extension. From here on, SveDir holds the full path without suffix or
                // extension.
                if (System.IO.Directory.Exists(targetPath) || targetPath.StartsWith("UWP:")) {
                    if (this.comm.Text.Length != 0) {
                        if (!IsSafePath(this.comm.Text, true)) {
                            SveDir += @"\InvalidName";
                        }
                        else {
                            SveDir = (SveDir + (@"\" + this.comm.Text));
                        }
                    }
                    else {
                        SveDir += @"\NoName";
                    }
                }
                else {
                    SveDir = (SveDir + (@"\" + System.IO.Path.GetFileNameWithoutExtension(targetPath)));
                }
                // Same numbering loop as for .url files, applied to the .lnk name.
                int kai = 1;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                while (System.IO.File.Exists((SveDir + (sb.ToString() + ".lnk")))) {
                    sb.Clear();
                    sb.Append(kai.ToString("D3"));
                    kai = (kai + 1);
                }
                // CreateShortcut only prepares the shortcut object; nothing is written to disk
                // until Save.
                wsh = new WshShell();
                shortcut = ((IWshShortcut)(wsh.CreateShortcut((SveDir + (sb.ToString() + ".lnk")))));
                shortcut.TargetPath = targetPath;
                // A UWP app is opened through explorer.exe with shell:AppsFolder\ plus the id
                // after the prefix. A folder is opened through explorer.exe with its path as the
                // argument, quoted when it contains spaces. The arguments box is used only for
                // plain file targets.
                if (targetPath.StartsWith("UWP:")) {
                    shortcut.Arguments = ("shell:AppsFolder\\" + targetPath.Replace("UWP:", ""));
                    shortcut.TargetPath = GetRealPath(@"%SystemRoot%\explorer.exe");
                }
                else if (System.IO.Directory.Exists(targetPath)) {
                    if (targetPath.Contains(" ")) {
                        shortcut.Arguments = "\"" + targetPath + "\"";
                    }
                    else {
                        shortcut.Arguments = targetPath;
                    }
                    shortcut.TargetPath = GetRealPath(@"%SystemRoot%\explorer.exe");
                }
                else if (this.arg.Text.Length != 0) {
                    shortcut.Arguments = this.arg.Text;
                }
                if (this.comm.Text.Length != 0) {
                    shortcut.Description = this.comm.Text;
                }
                // The icon location has the form "path,index", with index 0 when the box is empty.
                // A missing icon file is reported and skipped without stopping the shortcut.
                if (this.iconpath.Text.Length != 0) {
                    string iconpath = GetRealPath(this.iconpath.Text);
                    if (!System.IO.File.Exists(iconpath)) {
                        System.Windows.MessageBox.Show("アイコン取得対象ファイルのパスが解決できません\n\nアイコンの設定をスキップします", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else if (this.iconidx.Text.Length != 0) {
                        shortcut.IconLocation = (iconpath + ("," + this.iconidx.Text));
                    }
                    else {
                        shortcut.IconLocation = (iconpath + ",0");
                    }
                }
                // Combo indexes 0, 1 and 2 map to the WindowStyle values 1, 3 and 7; any other
                // index falls back to 1, as for index 0.
                switch (this.combowinsize.SelectedIndex) {
                    case 0:
                        shortcut.WindowStyle = 1;
                        break;
                    case 1:
                        shortcut.WindowStyle = 3;
                        break;
                    case 2:
                        shortcut.WindowStyle = 7;
                        break;
                    default:
                        shortcut.WindowStyle = 1;
                        break;
                }
                // A working folder that does not resolve to an existing directory is reported and
                // left unset.
                if (this.work.Text.Length != 0) {
                    string workPath = GetRealPath(this.work.Text);
                    if (!System.IO.Directory.Exists(workPath)) {
                        System.Windows.MessageBox.Show("作業フォルダのパスが解決できません\n\n作業フォルダの設定をスキップします", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else {
                        shortcut.WorkingDirectory = workPath;
                    }
                }
                shortcut.Save();
            }
            catch {
                // Save is the last step, so a failure anywhere before it leaves no .lnk on disk.
                // All failures share this single message.
                System.Windows.MessageBox.Show("ショートカットの作成に失敗しました", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            finally {
                // The COM wrappers are released explicitly instead of waiting for finalization.
                // The null checks cover a failure that happened before they were created.
                if (shortcut != null) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shortcut);
                }
                if (wsh != null) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wsh);
                }
            }
        }
        
        /// <summary>
        /// Returns false for null or empty text, for any character the platform disallows (the
        /// file-name set or the path set, chosen by isFileName), and for reserved device names as a
        /// whole segment. For example, "CON" and "con.txt" fail, but "Console" passes because the
        /// name must be followed by a dot, a separator or the end.
        /// </summary>
        private bool IsSafePath(string path, bool isFileName) {
            // パスが空なら、お断り
            if (string.IsNullOrEmpty(path)) {return false;}
            // ファイル名として使用できる文字以外が含まれていたら使わない
            char[] invalidChars;
            if (isFileName) {
                invalidChars = System.IO.Path.GetInvalidFileNameChars();
            }
            else {
                invalidChars = System.IO.Path.GetInvalidPathChars();
            }
            if (path.IndexOfAny(invalidChars) >= 0) {return false;}
            // デバイスファイル名を含んでる場合は使わない
            if (System.Text.RegularExpressions.Regex.IsMatch(path, @"(^|\\|/)(CON|PRN|AUX|NUL|CLOCK\$|COM[0-9]|LPT[0-9])(\.|\\|/|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase)) {return false;}
            return true;
        }
        
        /// <summary>
        /// Resolves paths typed by the user, first setting the current directory to the
        /// executable's folder so relative text resolves there. For unrooted text, each %NAME% is
        /// expanded, the result is looked up on PATH and then made absolute; "pwsh.exe" becomes the
        /// first PATH directory holding it, or else the executable's folder plus the name. Rooted
        /// text is only normalized, and GetFullPath can throw on malformed text, which callers
        /// catch.
        /// </summary>
        private string GetRealPath(string tmppath) {
            System.Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            if (!System.IO.Path.IsPathRooted(tmppath)) {
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("(%[^%]+%)", (System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline));
                System.Text.RegularExpressions.MatchCollection matches = reg.Matches(tmppath);
                // Each %NAME% match is replaced on its own. Names with no matching variable stay
                // as typed, so "%NOPE%\a.exe" is passed on unchanged.
                foreach (System.Text.RegularExpressions.Match match in matches) {
                    tmppath = tmppath.Replace(match.Groups[1].Value, System.Environment.ExpandEnvironmentVariables(match.Groups[1].Value));
                }
                tmppath = getEnvPath(tmppath);
                tmppath = System.IO.Path.GetFullPath(tmppath);
            }
            else {
                tmppath = System.IO.Path.GetFullPath(tmppath);
            }
            return tmppath;
        }
        
        /// <summary>
        /// Runs after the window has a handle, so WindowInteropHelper returns a valid one. On
        /// systems older than Windows NT 6.2, button9 is disabled and the registry check below may
        /// strip the system menu.
        /// </summary>
        private void Window_ContentRendered(object sender, System.EventArgs e) {
            bool isValidOS = false;
            System.OperatingSystem os = System.Environment.OSVersion;
            if (os.Platform == System.PlatformID.Win32NT) {
                if (os.Version.Major >= 10) {
                    isValidOS = true;
                }
                else if ((os.Version.Major == 6) 
                            && (os.Version.Minor >= 2)) {
                    isValidOS = true;
                }
            }
            if (!isValidOS) {
                this.button9.IsEnabled = false;
                // Registry32 reads the 32-bit view of HKLM regardless of the process's bitness.
                // The style is changed only when that key or its Release value is absent.
                using (Microsoft.Win32.RegistryKey NetReg = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\")) {
                    if (((NetReg == null) 
                                || (NetReg.GetValue("Release") == null))) {
                        System.IntPtr h = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                        // An IntPtr.Size of 4 means a 32-bit process, which uses the int-sized
                        // calls; otherwise the pointer-sized ones are used. Both read the current
                        // style and clear only WS_SYSMENU.
                        if ((System.IntPtr.Size == 4)) {
                            SetWindowLong(h, GWL_STYLE, (GetWindowLong(h, GWL_STYLE) 
                                            & ~WS_SYSMENU));
                        }
                        else {
                            SetWindowLongPtr(h, GWL_STYLE, ((System.IntPtr)((GetWindowLongPtr(h, GWL_STYLE).ToInt64() 
                                            & ~((long)(WS_SYSMENU))))));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Preset picker. Item 0 does nothing; any other item clears the form and fills in fixed
        /// values. Icon indexes are positions inside the named system file, and several presets
        /// pick a different index or label when the major OS version is 10 or higher.
        /// </summary>
        private void comboBox1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (this.comboBox1.SelectedIndex == 0) {
                return;
            }
            this.ClearAllItems();
            System.OperatingSystem os = System.Environment.OSVersion;
            switch (this.comboBox1.SelectedIndex) {
                case 1:
                    // The shutdown.exe presets differ only in their arguments, label and icon
                    // index, and each also selects combowinsize index 2.
                    this.path.Text = @"%SystemRoot%\System32\shutdown.exe";
                    this.arg.Text = "/s /t 0";
                    this.comm.Text = "シャットダウン";
                    this.combowinsize.SelectedIndex = 2;
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "27";
                    break;
                case 2:
                    this.path.Text = @"%SystemRoot%\System32\shutdown.exe";
                    this.arg.Text = "/r /t 0";
                    this.comm.Text = "再起動";
                    this.combowinsize.SelectedIndex = 2;
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "112";
                    break;
                case 3:
                    this.path.Text = @"%SystemRoot%\System32\shutdown.exe";
                    this.arg.Text = "/l";
                    this.comm.Text = "ログオフ";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "170";
                    this.combowinsize.SelectedIndex = 2;
                    break;
                case 4:
                    // Internal commands such as SolsavikLaunch_Sleep are stored as plain names.
                    // btnOk_Click skips the existence check for them, and btnCreateShortcut_Click
                    // refuses them.
                    this.path.Text = @"SolsavikLaunch_Sleep";
                    this.comm.Text = "スリープ";
                    this.combowinsize.SelectedIndex = 2;
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "265";
                    break;
                case 5:
                    this.path.Text = @"%SystemRoot%\System32\rundll32.exe";
                    this.arg.Text = "user32.dll,LockWorkStation";
                    this.comm.Text = "コンピューターのロック";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "44";
                    break;
                case 6:
                    this.path.Text = @"SolsavikLaunch_MonitorOff";
                    this.comm.Text = "モニターの電源を切る";
                    this.iconpath.Text = @"%systemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "96";
                    break;
                case 7:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:ControlPanelFolder";
                    this.comm.Text = "コントロールパネル";
                    this.iconpath.Text = @"%SystemRoot%\system32\CONTROL.EXE";
                    this.iconidx.Text = "0";
                    break;
                case 8:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{ed7ba470-8e54-465e-825c-99712043e01c}";
                    this.comm.Text = "GoodMode";
                    this.iconpath.Text = @"%SystemRoot%\system32\CONTROL.EXE";
                    this.iconidx.Text = "0";
                    break;
                case 9:
                    // UWP: entries are stored as the prefix plus an app id, which
                    // btnCreateShortcut_Click turns into an explorer.exe shell:AppsFolder
                    // shortcut. An icon source is set because the id does not resolve to a file
                    // for the preview.
                    this.path.Text = @"UWP:windows.immersivecontrolpanel_cw5n1h2txyewy!microsoft.windows.immersivecontrolpanel";
                    this.comm.Text = "設定（Windows10用）";
                    this.iconpath.Text = @"%systemRoot%\ImmersiveControlPanel\SystemSettings.exe";
                    this.iconidx.Text = "0";
                    break;
                case 10:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Common Administrative Tools";
                    this.comm.Text = "管理ツール";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "109";
                    break;
                case 11:
                    this.path.Text = @"%SystemRoot%\system32\compmgmt.msc";
                    this.comm.Text = "コンピューターの管理";
                    break;
                case 12:
                    this.path.Text = @"%SystemRoot%\system32\taskmgr.exe";
                    this.comm.Text = "タスクマネージャー";
                    break;
                case 13:
                    this.path.Text = @"%SystemRoot%\system32\taskschd.msc";
                    this.comm.Text = "タスクスケジューラ";
                    break;
                case 14:
                    this.path.Text = @"%SystemRoot%\system32\services.msc";
                    this.comm.Text = "サービス";
                    break;
                case 15:
                    this.path.Text = @"%SystemRoot%\system32\eventvwr.msc";
                    this.comm.Text = "イベントビューアー";
                    break;
                case 16:
                    this.path.Text = @"%SystemRoot%\system32\CMD.EXE";
                    this.comm.Text = "コマンドプロンプト";
                    break;
                case 17:
                    // Prefers pwsh.exe found on PATH. If resolution throws or finds no file, the
                    // bare name powershell.exe is stored and resolved at use time.
                    string runpath = String.Empty;
                    try {
                        runpath = GetRealPath("pwsh.exe");
                    }
                    catch {
                    }
                    if (!System.IO.File.Exists(runpath)) {
                        this.path.Text = "powershell.exe";
                    }
                    else {
                        this.path.Text = runpath;
                    }
                    this.comm.Text = "PowerShell";
                    break;
                case 18:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{6c8eec18-8d75-41b2-a177-8831d59d2d50}";
                    this.comm.Text = "マウスのプロパティ";
                    this.iconpath.Text = @"%SystemRoot%\system32\main.cpl";
                    this.iconidx.Text = "0";
                    break;
                case 19:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{725be8f7-668e-4c7b-8f90-46bdb0936430}";
                    this.comm.Text = "キーボードのプロパティ";
                    this.iconpath.Text = @"%SystemRoot%\system32\main.cpl";
                    this.iconidx.Text = "5";
                    break;
                case 20:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{f82df8f7-8b9f-442e-a48c-818ea735ff9b}";
                    this.comm.Text = "ペンとタッチ";
                    this.iconpath.Text = @"%SystemRoot%\System32\tabletpc.cpl";
                    this.iconidx.Text = "1";
                    break;
                case 21:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{025a5937-a6be-4686-a844-36fe4bec8b6d}";
                    this.comm.Text = "電源オプション";
                    this.iconpath.Text = @"%SystemRoot%\system32\powercpl.dll";
                    this.iconidx.Text = "0";
                    break;
                case 22:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{7b81be6a-ce2b-4676-a29e-eb907a5126c5}";
                    this.comm.Text = "プログラムと機能";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "82";
                    break;
                case 23:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{17cd9488-1228-4b2f-88ce-4298e93e0966}";
                    this.comm.Text = "既定のプログラム";
                    this.iconpath.Text = @"%SystemRoot%\system32\sud.dll";
                    this.iconidx.Text = "0";
                    break;
                case 24:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{74246bfc-4c96-11d0-abef-0020af6b0b7a}";
                    this.comm.Text = "デバイス マネージャー";
                    this.iconpath.Text = @"%SystemRoot%\system32\devmgr.dll";
                    if (os.Version.Major >= 10) {
                        this.iconidx.Text = "5";
                    }
                    else {
                        this.iconidx.Text = "4";
                    }
                    break;
                case 25:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "ms-settings:display";
                    this.comm.Text = "ディスプレイ（Windows10用）";
                    this.iconpath.Text = @"%SystemRoot%\system32\Display.dll";
                    this.iconidx.Text = "0";
                    break;
                case 26:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{992cffa0-f557-101a-88ec-00dd010ccc48}";
                    this.comm.Text = "ネットワーク接続";
                    this.iconpath.Text = @"%SystemRoot%\system32\netcenter.dll";
                    if (os.Version.Major >= 10) {
                        this.iconidx.Text = "0";
                    }
                    else {
                        this.iconidx.Text = "4";
                    }
                    break;
                case 27:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{a3dd4f92-658a-410f-84fd-6fbbbef2fffe}";
                    this.comm.Text = "インターネットのプロパティ";
                    this.iconpath.Text = @"%SystemRoot%\system32\inetcpl.cpl";
                    if (os.Version.Major >= 10) {
                        this.iconidx.Text = "26";
                    }
                    else {
                        this.iconidx.Text = "27";
                    }
                    break;
                case 28:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{62d8ed13-c9d0-4ce8-a914-47dd628fb1b0}";
                    if (os.Version.Major >= 10) {
                        this.comm.Text = "地域";
                    }
                    else {
                        this.comm.Text = "地域と言語";
                    }
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "138";
                    break;
                case 29:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{e2e7934b-dce5-43c4-9576-7fe4f75e7480}";
                    this.comm.Text = "日付と時刻";
                    this.iconpath.Text = @"%SystemRoot%\system32\timedate.cpl";
                    this.iconidx.Text = "0";
                    break;
                case 30:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{f2ddfc82-8f12-4cdd-b7dc-d4fe1425aa4d}";
                    this.comm.Text = "サウンド";
                    this.iconpath.Text = @"%SystemRoot%\system32\mmsys.cpl";
                    this.iconidx.Text = "0";
                    break;
                case 31:
                    this.path.Text = @"%SystemRoot%\system32\SndVol.exe";
                    string st;
                    if ((os.Version.Major >= 10)) {
                        st = "-m ";
                    }
                    else {
                        st = "-r ";
                    }
                    // Packs half the current screen size into one int: the width in the low 16
                    // bits and the height in the high 16 bits. On a 1920x1080 screen, 960 | (540
                    // << 16) = 35390400, so the argument becomes "-m 35390400" when the major
                    // version is 10 or higher.
                    System.Drawing.Rectangle rectForm1 = new System.Drawing.Rectangle(((int)(this.Left)), ((int)(this.Top)), ((int)(this.Width)), ((int)(this.Height)));
                    System.Windows.Forms.Screen nowDisplay = System.Windows.Forms.Screen.FromRectangle(rectForm1);
                    int nowScreenWidthHalfValue = (nowDisplay.Bounds.Width / 2);
                    int nowScreenHeightHalfValue = (nowDisplay.Bounds.Height / 2);
                    int param = ((ushort)(nowScreenWidthHalfValue) 
                                | (nowScreenHeightHalfValue << 16));
                    this.arg.Text = (st + param.ToString());
                    this.comm.Text = "音量ミキサー";
                    break;
                case 32:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:::{6dfd7c5c-2451-11d3-a299-00c04f8ef6af}";
                    if ((os.Version.Major >= 10)) {
                        this.comm.Text = "エクスプローラーのオプション";
                    }
                    else {
                        this.comm.Text = "フォルダーオプション";
                    }
                    break;
                case 33:
                    this.path.Text = @"%SystemRoot%\regedit.exe";
                    this.comm.Text = "レジストリ エディター";
                    break;
                case 34:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:ProgramFiles";
                    this.comm.Text = "ProgramFiles フォルダ";
                    break;
                case 35:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:ProgramFilesX64";
                    this.comm.Text = "ProgramFiles(x64) フォルダ";
                    break;
                case 36:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:ProgramFilesX86";
                    this.comm.Text = "ProgramFiles(x86) フォルダ";
                    break;
                case 37:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:AppsFolder";
                    this.comm.Text = "UWPアプリフォルダ（Windows10用）";
                    break;
                case 38:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:AppData";
                    this.comm.Text = "アプリケーションデータ（現ユーザー） フォルダ";
                    break;
                case 39:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Common AppData";
                    this.comm.Text = "アプリケーションデータ（全ユーザー） フォルダ";
                    break;
                case 40:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Local AppData";
                    this.comm.Text = "アプリケーションデータ（ローカル） フォルダ";
                    break;
                case 41:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:LocalAppDataLow";
                    this.comm.Text = "アプリケーションデータ（ローカル Low） フォルダ";
                    break;
                case 42:
                    // This preset points directly at a folder instead of going through
                    // explorer.exe, so the preview takes the folder branch of path_TextChanged.
                    this.path.Text = @"%LOCALAPPDATA%\VirtualStore";
                    this.comm.Text = "アプリケーションデータ（バーチャルストア） フォルダ";
                    break;
                case 43:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Start Menu";
                    this.comm.Text = "スタート メニュー（現ユーザー） フォルダ";
                    break;
                case 44:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Common Start Menu";
                    this.comm.Text = "スタート メニュー（全ユーザー） フォルダ";
                    break;
                case 45:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Startup";
                    this.comm.Text = "スタートアップ（現ユーザー） フォルダ";
                    break;
                case 46:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Common Startup";
                    this.comm.Text = "スタートアップ（全ユーザー） フォルダ";
                    break;
                case 47:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:UserProfiles";
                    this.comm.Text = "ユーザー フォルダ";
                    break;
                case 48:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:UsersFilesFolder";
                    this.comm.Text = "ユーザープロファイル フォルダ";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "117";
                    break;
                case 49:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Downloads";
                    this.comm.Text = "ダウンロード フォルダ";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "175";
                    break;
                case 50:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Personal";
                    this.comm.Text = "ドキュメント フォルダ";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "107";
                    break;
                case 51:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:SavedGames";
                    this.comm.Text = "保存したゲーム フォルダ";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "177";
                    break;
                case 52:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Recent";
                    this.comm.Text = "最近使った項目 フォルダ";
                    this.iconpath.Text = @"%SystemRoot%\system32\imageres.dll";
                    this.iconidx.Text = "112";
                    break;
                case 53:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:RecycleBinFolder";
                    this.comm.Text = "ごみ箱";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "31";
                    break;
                case 54:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:SendTo";
                    this.comm.Text = "送る フォルダ";
                    break;
                case 55:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:MyComputerFolder";
                    this.comm.Text = "マイコンピュータ";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "15";
                    break;
                case 56:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:Windows";
                    this.comm.Text = "Windows フォルダ";
                    break;
                case 57:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:System";
                    this.comm.Text = "System32 フォルダ";
                    break;
                case 58:
                    this.path.Text = @"%SystemRoot%\explorer.exe";
                    this.arg.Text = "shell:SystemX86";
                    this.comm.Text = "SysWOW64 フォルダ";
                    break;
                case 59:
                    this.path.Text = @"UWP:Microsoft.MicrosoftEdge_8wekyb3d8bbwe!MicrosoftEdge";
                    this.comm.Text = "MicrosoftEdge（Windows10用）";
                    this.iconpath.Text = @"%SystemRoot%\SystemApps\Microsoft.MicrosoftEdge_8wekyb3d8bbwe\MicrosoftEdge.exe";
                    this.iconidx.Text = "0";
                    break;
                case 60:
                    this.path.Text = @"SolsavikLaunch_HideDesktop";
                    this.comm.Text = "デスクトップのアイコンを非表示にする";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "34";
                    break;
                case 61:
                    this.path.Text = @"SolsavikLaunch_ShowDesktop";
                    this.comm.Text = "デスクトップのアイコンを表示する";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "34";
                    break;
                case 62:
                    this.path.Text = @"SolsavikLaunchSetting";
                    this.comm.Text = "SolsavikLaunchの動作設定画面を表示";
                    this.iconpath.Text = @"%systemRoot%\system32\shell32.dll";
                    this.iconidx.Text = "71";
                    break;
            }
            // Setting path.Text above already raised path_TextChanged, but before iconpath and
            // iconidx were filled. This call rebuilds the preview with the final values.
            path_TextChanged(sender, null);
        }
    }
}
