/*
 * Lists and displays the Win32 resources and .NET embedded manifest resources of an executable.
 * The path can come from a command-line argument, drag-and-drop, the browse button or the
 * re-analyze button, and each of these puts it in textBox1 and calls ShowResList. ShowResList
 * loads the file with ResourceLib's ResourceInfo and with reflection, records the path in the
 * static PEpath, and fills listView1 with rows of type, name, a 0/1/4 kind flag, hex size and
 * language. The selection, bulk-export and dump handlers parse those column texts back to find the
 * same resource again. Selecting a row shows text for six string-like types, an image for bitmaps,
 * icons, cursors and data GDI+ can decode, and the raw bytes in a hex viewer whose ANSI/Unicode
 * mode is a static flag set from comboBox1. Font and window bounds are kept in ResStrView.xml
 * beside the executable, read in Form1_Load and written in Form1_FormClosed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vestris.ResourceLib;
using Mod = System.ComponentModel.Design.Mod;


namespace ResourceLibTest
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Module handle that is non-zero only while a bitmap, icon or cursor is being loaded in
        /// listView1_SelectedIndexChanged; each of those branches frees it and sets it back to
        /// IntPtr.Zero before the handler goes on.
        /// </summary>
        private IntPtr hModule = IntPtr.Zero;
        /// <summary>
        /// Hex viewer created and added to the form in Form1_Load rather than by the designer, so
        /// it exists only after Load has run; every handler that resets it calls SetBytes with an
        /// empty array.
        /// </summary>
        private Mod.ByteViewer byteviewer;
        /// <summary>
        /// Path of the last file that ResourceInfo loaded successfully; a failed load leaves the
        /// previous value in place. It is null until the first success, and File.Exists(null)
        /// returns false, so handlers that test it show an error or return before any file has been
        /// read. Being static, it is shared by every Form1 instance.
        /// </summary>
        public static string PEpath;
        private Int32 sortColumn;
        /// <summary>
        /// Direction passed to ListViewItemComparer; it starts at 1 and flips sign after every
        /// column click, whichever column is clicked, so successive clicks pass 1, -1, 1 and so on.
        /// </summary>
        private Int32 sortOrder = 1;

        /// <summary>
        /// LoadLibraryEx flag that maps the file only for resource access, without running its
        /// entry point, so LoadBitmapA, LoadIconA and LoadCursorA can read resources from any
        /// executable.
        /// </summary>
        const int LOAD_LIBRARY_AS_DATAFILE = 0x00000002;

        /// <summary>
        /// Used only with LOAD_LIBRARY_AS_DATAFILE; a zero return makes the image branch that
        /// called it do nothing.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string filename, IntPtr reserved, int flags);

        /// <summary>
        /// Releases the module from LoadLibraryEx; each image branch calls it once after its load
        /// call, found or not.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Closes the token handle opened by OpenProcessToken in SetPrivilege, on both its success
        /// path and its lookup-failure path.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// ANSI entry point, so a string name must be passed as ANSI bytes, which is why named
        /// resources are marshaled with StringToHGlobalAnsi; a numeric ID is passed as the pointer
        /// value itself.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadBitmapA(IntPtr hModule, IntPtr name);

        /// <summary>
        /// Same name convention as LoadBitmapA: an ANSI string pointer, or a 16-bit ID carried in
        /// the pointer value.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadIconA(IntPtr hModule, IntPtr name);

        /// <summary>
        /// Called with the same kind of name argument as the two functions above.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadCursorA(IntPtr hModule, IntPtr name);

        /// <summary>
        /// Called once Image.FromHbitmap or Icon.FromHandle has been used on the handle returned by
        /// the loader.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Mirrors the Win32 LUID_AND_ATTRIBUTES: the 64-bit Luid stands for the two 32-bit halves
        /// of a LUID, and Pack = 4 keeps the struct at 12 bytes with no padding before or after
        /// Attributes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct LUID_AND_ATTRIBUTES
        {
            /// <summary>
            /// Filled from LookupPrivilegeValue in SetPrivilege.
            /// </summary>
            public Int64 Luid;
            public Int32 Attributes;
        }

        /// <summary>
        /// Holds exactly one privilege entry, so PrivilegeCount must be 1; with Pack = 4 the whole
        /// struct is 16 bytes, the count plus one entry.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct TOKEN_PRIVILEGES
        {
            public Int32 PrivilegeCount;
            public LUID_AND_ATTRIBUTES Privileges;
        }

        /// <summary>
        /// Opens the current process token with the query and adjust-privileges rights that
        /// AdjustTokenPrivileges needs.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenProcessToken(IntPtr ProcessHandle, Int32 DesiredAccess, ref IntPtr TokenHandle);

        /// <summary>
        /// Resolves a privilege name such as "SeBackupPrivilege" into its LUID; SetPrivilege passes
        /// null as the system name, which means the local machine.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LookupPrivilegeValue(String lpSystemName, String lpName, ref Int64 lpLuid);

        /// <summary>
        /// Called with BufferLength 0 and null PreviousState and ReturnLength, so the earlier state
        /// of the privilege is not returned.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TOKEN_PRIVILEGES NewState, Int32 BufferLength, IntPtr PreviousState, IntPtr ReturnLength);

        /// <summary>
        /// Only builds the designer controls; the list columns, hex viewer, encoding choices and
        /// saved settings are all set up later in Form1_Load.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the form in a fixed order: privilege, list columns, hex viewer, encoding combo,
        /// then an optional file from the command line, and finally the saved font and window
        /// bounds. The columns and byteviewer must exist before ShowResList runs, since it clears
        /// and fills both.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            //SeBackupPrivilegeを有効化
            SetPrivilege("SeBackupPrivilege");

            // ListViewに列付与
            listView1.Columns.Add("リソースタイプ", 125, HorizontalAlignment.Left);
            // Column 1 holds the resource name or numeric ID as text; handlers read it back from
            // SubItems[1] and compare it with res.Name.ToString() or convert it with
            // Convert.ToUInt32.
            listView1.Columns.Add("名前/ID", 100, HorizontalAlignment.Right);
            // Column 2 is only 10 pixels wide yet drives behavior: "1" means a numeric ID, "0" a
            // string name and "4" a .NET embedded manifest resource, and every handler branches on
            // this text.
            listView1.Columns.Add("数値ID(bool)/アセンブリ埋め込みリソース(4)", 10, HorizontalAlignment.Right);
            // Column 3 holds the size in hexadecimal without a prefix, so 256 bytes read "100" and
            // an empty resource reads "0", which the handlers test for.
            listView1.Columns.Add("サイズ(16進)", 100, HorizontalAlignment.Right);
            // Column 4 is filled only for Win32 resources; .NET rows have four columns, and no
            // handler reads SubItems[4].
            listView1.Columns.Add("言語ID/言語名", 280, HorizontalAlignment.Left);

            //ダンプ領域初期化
            byteviewer = new Mod.ByteViewer();
            // Placed under textBox2 at the same left edge; the bottom-left anchor keeps it there
            // when the form is resized.
            byteviewer.Location = new Point(544, 532);
            byteviewer.Size = new Size(580, 180);
            byteviewer.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            // EditFont and IsANSI are set through the class rather than the instance, so they
            // apply to every ByteViewer in the process.
            Mod.ByteViewer.EditFont = textBox1.Font;
            Mod.ByteViewer.IsANSI = true;
            // An empty array is the cleared state used for the viewer throughout this form.
            byteviewer.SetBytes(new byte[0]);
            this.Controls.Add(byteviewer);
            // Hexdump mode is chosen once here and not changed elsewhere in this form.
            byteviewer.SetDisplayMode(System.ComponentModel.Design.DisplayMode.Hexdump);

            //comboBox1選択肢
            comboBox1.Items.Add("ANSI");
            // Index 0 is "ANSI" and index 1 "Unicode"; comboBox1_SelectedIndexChanged maps index 0
            // to IsANSI = true and any other index to false.
            comboBox1.Items.Add("Unicode");
            // Setting the index raises comboBox1_SelectedIndexChanged now; the list is still empty
            // at this point, so that handler only sets IsANSI.
            comboBox1.SelectedIndex = 0;

            //画像領域初期化
            pictureBox1.Image = null;

            //コマンドライン引数でファイル指定
            string[] cmdLine = Environment.GetCommandLineArgs();
            // args[0] is the program path. Only the first argument after it is used, and any
            // others are ignored. It is made absolute, since the dump and save handlers move the
            // current directory.
            if (cmdLine.Length >= 2)
            {
                textBox1.Text = Path.GetFullPath(cmdLine[1]);
                // Runs before the saved settings are read, so the file details are first written
                // with the designer font and the restored font replaces it afterward.
                ShowResList();
            }

            //xmlから復元
            XmlDocument doc = new XmlDocument();
            // The settings file is looked up beside the executable, not in the current directory,
            // so later directory changes do not move it.
            string pg = Path.GetDirectoryName(Application.ExecutablePath);
            pg = Path.Combine(pg, "ResStrView.xml");
            // Without the file, the designer's font, position and size stay as they are.
            if (File.Exists(pg))
            {
                doc.Load(pg);
                // Defaults for any element missing from the file; a file holding only FontSize,
                // for example, keeps this font name and a 1140 by 673 window at 0, 0 unless the
                // check below moves it.
                string FontName = "ＭＳ ゴシック";
                float FontSize = 12f;
                int WinLeft = 0;
                int WinWidth = 1140;
                int WinTop = 0;
                int WinHeight = 673;

                XmlElement root = doc.DocumentElement;
                // Elements are matched by name; unknown ones are ignored, and a later element with
                // the same name overwrites the earlier value.
                foreach (XmlElement child in root)
                {
                    string name = child.Name;
                    string txt = child.InnerText;
                    // float.Parse and int.Parse use the current culture, as does the ToString in
                    // Form1_FormClosed that wrote these values; text that does not parse raises an
                    // exception here.
                    if (name == "FontName")
                        FontName = txt;
                    else if (name == "FontSize")
                        FontSize = float.Parse(txt);
                    else if (name == "WinLeft")
                        WinLeft = int.Parse(txt);
                    else if (name == "WinTop")
                        WinTop = int.Parse(txt);
                    else if (name == "WinWidth")
                        WinWidth = int.Parse(txt);
                    else if (name == "WinHeight")
                        WinHeight = int.Parse(txt);
                }

                FontStyle f = FontStyle.Regular;
                // The saved font applies only to textBox2, the text display; the list and the path
                // box keep their designer fonts.
                textBox2.Font = new Font(FontName, FontSize, f);


                // Only the top-left corner is checked against the working area of the screen
                // holding the form. A left edge outside it becomes 100: a saved WinLeft of -2000
                // on a working area spanning 0 to 1920 turns into 100, while width and height are
                // used as saved.
                if (WinLeft < Screen.GetWorkingArea(this).Left || WinLeft >= Screen.GetWorkingArea(this).Right)
                    WinLeft = 100;
                // Same rule for the top edge: any value above the working area's top, or at or
                // below its bottom, becomes 100.
                if (WinTop < Screen.GetWorkingArea(this).Top || WinTop >= Screen.GetWorkingArea(this).Bottom)
                    WinTop = 100;
                // Applies the checked position together with the saved size in one call.
                SetDesktopBounds(WinLeft, WinTop, WinWidth, WinHeight);
            }

        }


        #region DragDrop
        //ドロップされたときの処理
        private void FormMain_DragDrop(object sender, DragEventArgs e)
        {
            // FileDrop data is an array of paths; only the first is used, and any others are
            // reported in the warning below.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            string file = files[0];
            textBox1.Text = file;
            if (files.Length >= 2)
            {
                MessageBox.Show(this, "2つ以上のファイルはドラッグ・アンド・ドロップできません\n\n最初のファイルを指定しました",
                    "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // When more than one file was dropped, loading happens only after the warning has been
            // dismissed.
            ShowResList();
        }

        //ドラッグ中のマウスカーソルが、フォーム上に来たときの処理
        private void FormMain_DragEnter(object sender, DragEventArgs e)
        {
            //ドラッグされたデータ形式を調べ、ファイルのときはコピーとする
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Any file drop is accepted here; whether the file is an executable is found out
                // only when ShowResList tries to load it.
                e.Effect = DragDropEffects.All;
            }
            else
            {
                // Other data, such as dragged text, gets the no-drop cursor, and FormMain_DragDrop
                // is not raised for it.
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion


        #region FormClosed
        /// <summary>
        /// Writes a Setting root with FontName, FontSize, WinLeft, WinTop, WinWidth and WinHeight,
        /// the same element names Form1_Load reads, so the two methods must be changed together.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            XmlElement root = doc.CreateElement("Setting");
            doc.AppendChild(root);

            XmlElement FontName = doc.CreateElement("FontName");
            FontName.InnerText = textBox2.Font.Name;
            root.AppendChild(FontName);

            XmlElement FontSize = doc.CreateElement("FontSize");
            // Written with the current culture's number format, which float.Parse in Form1_Load
            // reads back under the same culture.
            FontSize.InnerText = textBox2.Font.Size.ToString();
            root.AppendChild(FontSize);

            // A minimized or maximized window stores the bounds it returns to when restored.
            Rectangle bounds = (this.WindowState == FormWindowState.Normal) ? this.DesktopBounds : this.RestoreBounds;

            XmlElement WinLeft = doc.CreateElement("WinLeft");
            WinLeft.InnerText = bounds.Left.ToString();
            root.AppendChild(WinLeft);

            XmlElement WinTop = doc.CreateElement("WinTop");
            WinTop.InnerText = bounds.Top.ToString();
            root.AppendChild(WinTop);

            XmlElement WinWidth = doc.CreateElement("WinWidth");
            WinWidth.InnerText = bounds.Width.ToString();
            root.AppendChild(WinWidth);

            XmlElement WinHeight = doc.CreateElement("WinHeight");
            WinHeight.InnerText = bounds.Height.ToString();
            root.AppendChild(WinHeight);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(ms, Encoding.UTF8);
            xtw.Formatting = System.Xml.Formatting.Indented;
            doc.Save(xtw);
            // xmlファイルの絶対パス取得→保存
            string cp = Path.GetDirectoryName(Application.ExecutablePath);
            cp = Path.Combine(cp, "ResStrView.xml");
            // Saved beside the executable under the name Form1_Load looks for, replacing any
            // earlier file.
            doc.Save(cp);
            ms.Dispose();
        }
        #endregion


        #region リソース一覧取得(Private)
        /// <summary>
        /// Rebuilds the list from the path in textBox1, not from PEpath. It clears the list, dump
        /// and picture, loads the file, writes the file times and size to textBox2, then adds .NET
        /// embedded resources first and Win32 resources after, so the two groups keep that order
        /// until a column is sorted.
        /// </summary>
        private void ShowResList()
        {
            //初期化
            listView1.Items.Clear();
            // Cleared before loading, so a failed load leaves no bytes or picture from the
            // previous file on screen.
            byteviewer.SetBytes(new byte[0]);
            if (pictureBox1.Image != null)
            {
                // The previous image is disposed before being dropped, since it may still hold a
                // GDI+ bitmap or stream.
                pictureBox1.Image.Dispose();
                pictureBox1.Image = null;
            }

            //テキストボックスから値読み込んで、EXE読み込み開始
            string filepath = textBox1.Text;
            // The using block disposes ri once the list is built or the load fails; later handlers
            // open their own ResourceInfo instead of keeping this one.
            using (ResourceInfo ri = new ResourceInfo())
            {
                try
                {
                    // Any exception, including one for a missing or locked file, is shown and ends
                    // the method with the list empty and textBox2 cleared.
                    ri.Load(filepath);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show("指定された実行可能ファイルが読み込めません\r\n\r\n実行可能ファイル本体あるいはパスに問題があるか、\r\n他のプロセスが対象ファイルを使用中である可能性があります\r\n\r\nエラー内容： " + ex.Message,
                                "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBox2.Clear();
                    return;
                }
                // Set only after a successful load, so PEpath names a file that ResourceInfo could
                // read when this list was built.
                PEpath = filepath;

                textBox2.Clear();

                // Read once per run. When checked, Win32 rows are limited to the six string-like
                // types, and .NET resources are named in textBox2 but get no rows.
                bool ResOnlyStr = checkBox3.Checked;

                //描画を停止し、リスト表示を開始
                listView1.BeginUpdate();
                // Counts rows added in this run; since the list was cleared above, it equals
                // listView1.Items.Count and bounds the highlight loop below.
                int count = 0;

                //実行ファイルのファイル情報をテキストボックスに表示
                System.IO.FileInfo PEfile = new System.IO.FileInfo(PEpath);
                string fileinfoall = "作成：　　　　　 " + PEfile.CreationTime + "\r\n";
                fileinfoall = fileinfoall + "最終アクセス：　 " + PEfile.LastAccessTime + "\r\n";
                fileinfoall = fileinfoall + "最終更新：　　　 " + PEfile.LastWriteTime + "\r\n";
                // "#,0" groups the digits and "X" gives hexadecimal, so a 1048576-byte file shows
                // "1,048,576 (0x100000) Bytes".
                fileinfoall = fileinfoall + "ファイルサイズ： " + PEfile.Length.ToString("#,0") + " (0x" + PEfile.Length.ToString("X") + ") Bytes\r\n";
                textBox2.Text = fileinfoall;

                //.NETアセンブリの埋め込みリソース一覧を最初に取得
                try
                {
                    // LoadFrom loads the file into this process as an assembly; a native
                    // executable raises BadImageFormatException, which the catch below turns into
                    // no .NET section at all.
                    Assembly a = System.Reflection.Assembly.LoadFrom(PEpath);
                    string[] resName = a.GetManifestResourceNames();
                    if (resName.Length == 0)
                    {
                        textBox2.Text += "\r\n.NETアプリケーション(.NET: " + a.ImageRuntimeVersion + ")\r\nアセンブリ 埋め込みリソースなし\r\n";
                    }
                    else
                    {
                        textBox2.Text += "\r\n.NETアプリケーション(.NET: " + a.ImageRuntimeVersion + ")\r\nアセンブリ 埋め込みリソース：\r\n";
                        foreach (string resn in resName)
                        {
                            ManifestResourceInfo mresi = a.GetManifestResourceInfo(resn);
                            //外部ファイル参照リソースは除く(リソースローダがリンクされていない限り、そもそも.NETの管轄ではないのでException)
                            if ((mresi.ResourceLocation & ResourceLocation.Embedded) == ResourceLocation.Embedded)
                            {
                                // Compiled ".resources" tables are left out; only other embedded
                                // files get a name line and, when allowed, a row.
                                if (resn.EndsWith(".resources") == false)
                                {
                                    Stream mresstrm = a.GetManifestResourceStream(resn);
                                    try
                                    {
                                        textBox2.Text += resn + "\r\n";

                                        if (ResOnlyStr == false)
                                        {
                                            ListViewItem i = new ListViewItem();
                                            // The type label is the last extension uppercased:
                                            // "App.Images.logo.png" gives "PNG (.NET)", "App.data"
                                            // gives "DATA (.NET)", and only a name with no dot
                                            // gets ".NET Resource".
                                            string t = Path.GetExtension(resn);
                                            t = t.Replace(".", "");
                                            t = t.ToUpper();
                                            if (t.Length == 0)
                                                t = ".NET Resource";
                                            else
                                                t = t + " (.NET)";
                                            i.Text = t;
                                            i.SubItems.Add(resn);
                                            // "4" marks the row as a .NET embedded resource for
                                            // listView1_SelectedIndexChanged and button5_Click,
                                            // which reload it by name from the assembly.
                                            i.SubItems.Add("4");
                                            // The stream length is written in hex like the Win32
                                            // rows, so a 4096-byte file shows "1000"; the row gets
                                            // no language column.
                                            i.SubItems.Add(mresstrm.Length.ToString("X"));
                                            listView1.Items.Add(i);
                                            count++;
                                        }
                                    }
                                    finally
                                    {
                                        // Streamオブジェクトの破棄
                                        if (mresstrm != null)
                                        {
                                            mresstrm.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                        // "なし" only when no name was listed after the heading.
                        if (textBox2.Text.EndsWith("埋め込みリソース：\r\n"))
                            textBox2.Text += "なし";
                    }
                }
                catch (System.BadImageFormatException)
                {
                    //.Netアセンブリではないので何もしない
                }




                //この下に情報取得・表示処理
                foreach (ResourceId resourceType in ri.ResourceTypes)
                {
                    // The six type names tested here are the same ones highlighted below and
                    // decoded as text in listView1_SelectedIndexChanged and button4_Click, so
                    // adding a type means changing all four lists.
                    if (ResOnlyStr == false || resourceType.TypeName.CompareTo("RT_DIALOG") == 0 || resourceType.TypeName.CompareTo("RT_VERSION") == 0 || resourceType.TypeName.CompareTo("RT_MENU") == 0 || resourceType.TypeName.CompareTo("RT_STRING") == 0 || resourceType.TypeName.CompareTo("RT_ACCELERATOR") == 0 || resourceType.TypeName.CompareTo("RT_MANIFEST") == 0)
                        foreach (Resource res in ri.Resources[resourceType])
                        {
                            // This text is what later handlers match against res.Name.ToString()
                            // and, for numeric IDs, convert back with Convert.ToUInt32.
                            string t1 = res.Name.ToString();
                            bool bid = (res.Name.IsIntResource());
                            // A resource of 512 bytes gives "200".
                            string t3 = res.Size.ToString("X");
                            string t4 = res.Language.ToString();
                            // Language 0 is labeled neutral. Any other value is tried as an LCID:
                            // 1041 gives "1041: " followed by that culture's display name, whose
                            // wording depends on the UI language.
                            if (res.Language != 0)
                            {
                                try
                                {
                                    // false asks for the culture's default settings, ignoring any
                                    // user overrides.
                                    System.Globalization.CultureInfo lang = new System.Globalization.CultureInfo((int)res.Language, false);
                                    t4 = t4 + ": ";
                                    t4 = t4 + lang.DisplayName;
                                }
                                catch (System.Globalization.CultureNotFoundException)
                                {
                                    // An LCID that is no known culture shows as its number alone.
                                }
                            }
                            else
                            {
                                t4 = t4 + ": ニュートラル";
                            }
                            ListViewItem i = new ListViewItem();
                            i.Text = res.TypeName;
                            i.SubItems.Add(t1);
                            if (bid)
                            {
                                i.SubItems.Add("1");
                            }
                            else
                            {
                                i.SubItems.Add("0");
                            }
                            i.SubItems.Add(t3);
                            i.SubItems.Add(t4);

                            listView1.Items.Add(i);
                            count++;
                        }
                }

                //行単位で値を取りながら回す。文字列系リソースをハイライト表示
                ListViewItem item = new ListViewItem();
                // Rows are colored only here, right after loading, by the same six type names as
                // the filter; sorting later moves each colored row with its item.
                for (int i = 0; i < count; i++)
                {
                    item = listView1.Items[i];
                    string t = item.Text;
                    if (t.CompareTo("RT_DIALOG") == 0 || t.CompareTo("RT_VERSION") == 0 || t.CompareTo("RT_MENU") == 0 || t.CompareTo("RT_STRING") == 0 || t.CompareTo("RT_ACCELERATOR") == 0 || t.CompareTo("RT_MANIFEST") == 0)
                    {
                        // A pale green background (240, 255, 240) marks rows whose content can be
                        // shown as text.
                        listView1.Items[i].BackColor = Color.FromArgb(0xf0, 0xff, 0xf0);
                    }

                }

                listView1.EndUpdate();
            }
        }
        #endregion


        #region リスト操作
        //リストカラムクリック時の列ソート動作
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            //ColumnSortの値によってソートの順番を決める
            this.listView1.ListViewItemSorter =
                new ListViewItemComparer(e.Column, sortOrder);
            //ListViewの並び替えを実行
            this.listView1.Sort();
            //次にクリックされたときは逆順に並び替えるようにする
            sortOrder *= -1;
            sortColumn = e.Column;
        }

        //リストクリック時(新しく選択したアイテムのリソースを表示)
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Checked before the selection count, so this message also appears when a row is
            // deselected while PEpath names no existing file.
            if (File.Exists(PEpath) == false)
            {
                MessageBox.Show(this, "対象実行ファイルが認識できません",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // SelectedIndexChanged also fires when a row is deselected, including the first half
            // of the reselect in comboBox1_SelectedIndexChanged; with nothing selected there is
            // nothing to show.
            if (listView1.SelectedItems.Count == 0)
                return;

            string filepath = PEpath;



            ListViewItem lines = new ListViewItem();
            lines = listView1.SelectedItems[0];
            string t = lines.Text;
            // The resource is found again only from these column texts, not from the ResourceInfo
            // entry that produced the row.
            string id = lines.SubItems[1].Text;
            string intid = lines.SubItems[2].Text;
            string size = lines.SubItems[3].Text;

            //文字列表示欄初期化
            textBox2.Clear();

            //ダンプ領域初期化
            byteviewer.SetBytes(new byte[0]);

            //画像初期化
            if (pictureBox1.Image != null)
            {
                pictureBox1.Image.Dispose();
                pictureBox1.Image = null;
            }



            //サイズゼロならそもそも読みに行かない
            if (size.CompareTo("0") == 0)
            {
                // Size text "0" is the hex form of zero, so an empty resource of any type stops
                // here with a one-line note, before any loader is called.
                textBox2.Text = "[" + t + ": " + id + "]" + "(No Data: Size Zero)\r\n\r\n";
                return;
            }

            //.NETアセンブリの埋め込みリソース
            if (intid.CompareTo("4") == 0)
            {
                //ファイルパスから直接外部リソースロード(ファイル基本情報の部分を再度アクセス)
                Assembly a = System.Reflection.Assembly.LoadFrom(PEpath);
                // The names are listed again and filtered by the same Embedded and ".resources"
                // rules as ShowResList, so a row's name is found only if it was listed under those
                // rules.
                string[] resName = a.GetManifestResourceNames();
                foreach (string resn in resName)
                {
                    ManifestResourceInfo mresi = a.GetManifestResourceInfo(resn);
                    //外部ファイル参照リソースは除く(リソースローダがリンクされていない限り、そもそも.NETの管轄ではないのでException)
                    if ((mresi.ResourceLocation & ResourceLocation.Embedded) == ResourceLocation.Embedded)
                    {
                        if (resn.EndsWith(".resources") == false)
                        {
                            //指定されたリソースだけ表示
                            if (id.CompareTo(resn) == 0)
                            {
                                //画像ファイルの場合は画像処理、それ以外のものは基本バイナリとしてダンプ処理
                                if (resn.EndsWith(".bmp") || resn.EndsWith(".png") || resn.EndsWith(".jpg")
                                    || resn.EndsWith(".gif") || resn.EndsWith("jpeg") || resn.EndsWith(".tif") || resn.EndsWith(".tiff")
                                    || resn.EndsWith(".ico"))
                                {
                                    // The extension test is case-sensitive, and "jpeg" has no dot,
                                    // so any name ending in those letters counts as an image.
                                    Stream mresstrm = a.GetManifestResourceStream(resn);
                                    try
                                    {
                                        //画像表示
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                        // Copies the manifest stream in 4096-byte blocks; a
                                        // 10000-byte resource takes reads of 4096, 4096 and 1808,
                                        // then a read of 0 ends the loop.
                                        int bufsize = 4096;
                                        byte[] buf = new byte[bufsize];
                                        int readsize;
                                        while ((readsize = mresstrm.Read(buf, 0, bufsize)) > 0)
                                        {
                                            ms.Write(buf, 0, readsize);
                                        }
                                        // Decoding starts from the stream's position, so the copy
                                        // is read from its start.
                                        ms.Position = 0;
                                        // The image keeps ms, which is not disposed here, because
                                        // GDI+ may read from the stream while the image is in use.
                                        Image srcimage = Image.FromStream(ms);
                                        pictureBox1.Image = srcimage;
                                        // The full-size image goes to the clipboard each time this
                                        // row is selected, replacing what was there.
                                        Clipboard.SetImage(srcimage);
                                        string img1 = string.Format("DIB: x:{0} y:{1} \r\nオリジナルサイズの画像をクリップボードにコピーしました", srcimage.Width, srcimage.Height);
                                        textBox2.Text = img1;
                                        //ダンプ表示
                                        byte[] buf2 = ms.ToArray();
                                        byteviewer.SetBytes(buf2);
                                    }
                                    finally
                                    {
                                        // Streamオブジェクトの破棄
                                        if (mresstrm != null)
                                        {
                                            mresstrm.Close();
                                            mresstrm.Dispose();
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-image embedded files are only dumped as bytes, and
                                    // textBox2 gets a note to save them and open them in a binary
                                    // editor.
                                    Stream mresstrm = a.GetManifestResourceStream(resn);
                                    try
                                    {
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                        int bufsize = 4096;
                                        byte[] buf = new byte[bufsize];
                                        int readsize;
                                        while ((readsize = mresstrm.Read(buf, 0, bufsize)) > 0)
                                        {
                                            ms.Write(buf, 0, readsize);
                                        }
                                        byte[] bf = ms.ToArray();
                                        byteviewer.SetBytes(bf);
                                    }
                                    finally
                                    {
                                        if (mresstrm != null)
                                        {
                                            mresstrm.Close();
                                            mresstrm.Dispose();
                                        }
                                    }
                                    textBox2.Text = "画像以外のファイルはダンプしてバイナリエディタ等でオープンしてください";
                                }
                            }
                        }
                    }
                }
                // Returns whether or not a matching name was found, so .NET rows never reach the
                // ResourceLib or Win32 branches below.
                return;
            }

            //bitmapとして取り出されるのではなくhtmlなどの別コンテンツが入っているもの
            if (t.CompareTo("RT_HTML") == 0)
            {
                // HTML resources get only this note and stop here, so they get no hex dump in this
                // view and are saved with button5.
                textBox2.Text = "このリソースはHTMLファイルです\r\n\r\nダンプした後に、安全性を確認してからブラウザで開いてください";
                return;
            }


            //文字列・バージョン情報の表示
            if (t.CompareTo("RT_DIALOG") == 0 || t.CompareTo("RT_VERSION") == 0 || t.CompareTo("RT_MENU") == 0 || t.CompareTo("RT_STRING") == 0 || t.CompareTo("RT_ACCELERATOR") == 0 || t.CompareTo("RT_MANIFEST") == 0)
            {
                // Each typed branch builds a name from the row: flag "0" makes a string ResourceId
                // from the text, otherwise the text is converted to an unsigned number, so a row
                // "101" with flag "1" becomes ResourceId(101).
                if (t.CompareTo("RT_DIALOG") == 0)
                {
                    DialogResource dialog;
                    dialog = new DialogResource();
                    if (intid.CompareTo("0") == 0)
                    {
                        dialog.Name = new ResourceId(id);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        dialog.Name = new ResourceId(resid);
                    }

                    // LoadFrom reads the resource from the file by path, separately from the
                    // ResourceInfo that built the list.
                    dialog.LoadFrom(filepath);
                    textBox2.Text = dialog.ToString();
                }
                else if (t.CompareTo("RT_MENU") == 0)
                {
                    MenuResource menu;
                    menu = new MenuResource();
                    if (intid.CompareTo("0") == 0)
                    {
                        menu.Name = new ResourceId(id);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        menu.Name = new ResourceId(resid);
                    }

                    menu.LoadFrom(filepath);
                    textBox2.Text = menu.ToString();
                }
                else if (t.CompareTo("RT_VERSION") == 0)
                {
                    VersionResource version;
                    version = new VersionResource();
                    // The version block is requested under the neutral language id, not the
                    // language shown in the row's last column.
                    version.Language = ResourceUtil.NEUTRALLANGID;
                    if (intid.CompareTo("0") == 0)
                    {
                        version.Name = new ResourceId(id);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        version.Name = new ResourceId(resid);
                    }
                    // A version that cannot be read shows a message and returns before the dump
                    // below, leaving the hex view empty.
                    try
                    {
                        version.LoadFrom(filepath);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show("指定されたバージョン情報が読み込めません\r\n\r\nエラー内容： " + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    textBox2.Text = version.ToString();
                }
                else if (t.CompareTo("RT_STRING") == 0)
                {
                    StringResource theString;
                    theString = new StringResource();
                    if (intid.CompareTo("0") == 0)
                    {
                        theString.Name = new ResourceId(id);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        theString.Name = new ResourceId(resid);
                    }
                    theString.LoadFrom(filepath);
                    textBox2.Text = theString.ToString();

                }
                else if (t.CompareTo("RT_ACCELERATOR") == 0)
                {
                    AcceleratorResource accel;
                    accel = new AcceleratorResource();
                    if (intid.CompareTo("0") == 0)
                    {
                        accel.Name = new ResourceId(id);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        accel.Name = new ResourceId(resid);
                    }
                    accel.LoadFrom(filepath);
                    textBox2.Text = accel.ToString();
                }
                else if (t.CompareTo("RT_MANIFEST") == 0)
                {
                    Vestris.ResourceLib.ManifestResource manifest;
                    manifest = new ManifestResource();
                    if (intid.CompareTo("0") == 0)
                    {
                        manifest.Name = new ResourceId(id);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        manifest.Name = new ResourceId(resid);
                    }
                    manifest.LoadFrom(filepath);
                    // The manifest is taken as XML text and re-serialized with indentation for
                    // display.
                    string str = manifest.Manifest.OuterXml;

                    //XML綺麗に出力(Xmldeclaration欠けるけど)
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(str);
                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                    System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(ms, Encoding.UTF8);
                    xtw.Formatting = System.Xml.Formatting.Indented;
                    doc.Save(xtw);
                    // The indented bytes are turned back into a string with the same UTF-8
                    // encoding the writer used.
                    string str2 = System.Text.Encoding.UTF8.GetString(ms.ToArray());

                    textBox2.Text = str2;
                }
            }
            else if (t.CompareTo("RT_BITMAP") == 0)
            {
                // Bitmap, group icon and group cursor rows are loaded through Win32 from a
                // data-file module; if LoadLibraryEx fails, the branch does nothing and only the
                // byte dump below runs.
                hModule = LoadLibraryEx(filepath, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
                if (hModule != IntPtr.Zero)
                {
                    string name = id;
                    IntPtr p;
                    if (intid.CompareTo("0") == 0)
                    {
                        // A string name is copied to unmanaged ANSI memory, which has to be freed
                        // after the load call.
                        p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        // Only the low 16 bits can be an integer resource name, so the ID is
                        // masked before being passed as the pointer; 101 stays 101, while 70000
                        // (0x11170) would become 0x1170.
                        resid &= 0xffff;
                        p = (System.IntPtr)resid;
                    }
                    IntPtr bm = LoadBitmapA(hModule, p);
                    // The ANSI copy is freed as soon as the load call returns, whether or not the
                    // bitmap was found.
                    if (intid.CompareTo("0") == 0)
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
                    if (bm != IntPtr.Zero)
                    {
                        // Image.FromHbitmap makes its own GDI+ bitmap, so the GDI handle is
                        // deleted below while the image stays on screen and on the clipboard.
                        Image ib = System.Drawing.Image.FromHbitmap(bm);
                        string img1 = string.Format("DIB: x:{0} y:{1} \r\nオリジナルサイズの画像をクリップボードにコピーしました", ib.Width, ib.Height);
                        textBox2.Text = img1;
                        pictureBox1.Image = ib;
                        Clipboard.SetImage(ib);
                        DeleteObject(bm);
                    }
                    // The module is released even when the bitmap was not found.
                    FreeLibrary(hModule);
                    hModule = IntPtr.Zero;
                }
            }
            else if (t.CompareTo("RT_GROUP_ICON") == 0)
            {
                hModule = LoadLibraryEx(filepath, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
                if (hModule != IntPtr.Zero)
                {
                    string name = id;
                    IntPtr p;
                    if (intid.CompareTo("0") == 0)
                    {
                        p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        resid &= 0xffff;
                        p = (System.IntPtr)resid;
                    }
                    // LoadIconA picks the image at the system's standard icon size from the group,
                    // so the width and height shown are that size, not necessarily the largest
                    // image in the group.
                    IntPtr ic = LoadIconA(hModule, p);
                    if (intid.CompareTo("0") == 0)
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
                    if (ic != IntPtr.Zero)
                    {
                        System.Drawing.Icon ic2 = System.Drawing.Icon.FromHandle(ic);
                        // The picture box and the clipboard get a bitmap copy of the icon.
                        Bitmap ib = ic2.ToBitmap();
                        string img1 = string.Format("ICON(Main): x:{0} y:{1} \r\nオリジナルサイズの画像をクリップボードにコピーしました", ic2.Width, ic2.Height);
                        textBox2.Text = img1;
                        pictureBox1.Image = ib;
                        Clipboard.SetImage(ib);
                        DeleteObject(ic);
                    }
                    FreeLibrary(hModule);
                    hModule = IntPtr.Zero;
                }
            }
            else if (t.CompareTo("RT_GROUP_CURSOR") == 0)
            {
                hModule = LoadLibraryEx(filepath, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
                if (hModule != IntPtr.Zero)
                {
                    string name = id;
                    IntPtr p;
                    if (intid.CompareTo("0") == 0)
                    {
                        p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(name);
                    }
                    else
                    {
                        UInt32 resid = Convert.ToUInt32(id);
                        resid &= 0xffff;
                        p = (System.IntPtr)resid;
                    }
                    IntPtr ic = LoadCursorA(hModule, p);
                    if (intid.CompareTo("0") == 0)
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
                    if (ic != IntPtr.Zero)
                    {
                        // The Cursor object wraps the loaded handle so its size can be read and it
                        // can be drawn.
                        System.Windows.Forms.Cursor ic2 = new System.Windows.Forms.Cursor(ic);
                        string img1 = string.Format("CURSOR(Main):  x:{0} y:{1} \r\nオリジナルサイズの画像をクリップボードにコピーしました", ic2.Size.Width, ic2.Size.Height);
                        textBox2.Text = img1;

                        // The stretched picture fills the box's client area on a white background,
                        // while the clipboard gets a separate bitmap at the cursor's own size.
                        System.Drawing.Rectangle rect = pictureBox1.ClientRectangle;
                        // A window narrowed below its design width leaves the picture box 0 pixels wide,
                        // and a bitmap needs at least 1.
                        Bitmap backImage = new Bitmap(Math.Max(1, pictureBox1.Width), Math.Max(1, pictureBox1.Height));
                        using (Graphics g = Graphics.FromImage(backImage))
                        {
                            g.Clear(System.Drawing.Color.White);
                            ic2.DrawStretched(g, rect);
                        }
                        pictureBox1.Image = backImage;

                        Rectangle rect2 = new System.Drawing.Rectangle(0, 0, ic2.Size.Width, ic2.Size.Height);
                        // A 32 by 32 cursor gives a 32 by 32 clipboard bitmap, drawn with Draw
                        // rather than stretched.
                        Bitmap backImage2 = new Bitmap(ic2.Size.Width, ic2.Size.Height);
                        using (Graphics g2 = Graphics.FromImage(backImage2))
                        {
                            g2.Clear(System.Drawing.Color.White);
                            ic2.Draw(g2, rect2);
                            Clipboard.SetImage(backImage2);
                        }
                        // Disposed only after both drawings, since each one needs the handle.
                        ic2.Dispose();
                    }
                    FreeLibrary(hModule);
                    hModule = IntPtr.Zero;
                }
            }

            //バイナリダンプ表示(画像として読めるものはPictureBoxにも表示)
            ResourceInfo info = new ResourceInfo();
            try
            {
                info.Load(filepath);
                foreach (Resource res in info)
                {
                    // Entries are matched only by type text and name text; when the same type and
                    // name exist in several languages, each match runs in turn and the last one
                    // stays in the viewer.
                    if (res.TypeName == t && res.Name.ToString() == id)
                    {
                        GenericResource resource = new GenericResource(res.Type, res.Name, res.Language);
                        resource.LoadFrom(filepath);
                        // The bytes shown are taken from the enumerated entry res.
                        byte[] buf = res.WriteAndGetBytes();

                        byteviewer.SetBytes(buf);

                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        byte[] bt = buf;
                        ms.Write(bt, 0, bt.Length);

                        //画像出せるならPictureboxで出力
                        bool flg = false;
                        // Tells the catch whether ms was already disposed, so it is disposed
                        // exactly once on either path.
                        bool isMs = false;
                        string infomess = null;
                        try
                        {
                            // The image reads the bytes from their start through a stream of its own,
                            // which GDI+ still reads while the image is drawn or copied; ms is
                            // released here.
                            Image img = Image.FromStream(new System.IO.MemoryStream(bt));
                            ms.Dispose();
                            isMs = true;
                            // Formats in this list are shown; an image of any other raw format is
                            // decoded but neither displayed nor copied.
                            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                            {
                                flg = true;
                                infomess = "[BMP]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                            {
                                flg = true;
                                infomess = "[GIF]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                            {
                                flg = true;
                                infomess = "[JPEG]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                            {
                                flg = true;
                                infomess = "[PNG]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
                            {
                                flg = true;
                                infomess = "[EXIF]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                            {
                                flg = true;
                                infomess = "[TIFF]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                            {
                                flg = true;
                                infomess = "[ICON]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                            {
                                flg = true;
                                infomess = "[EMF]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
                            {
                                flg = true;
                                infomess = "[WMF]  ";
                            }
                            else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
                            {
                                flg = true;
                                infomess = "[MemoryBmp]  ";
                            }
                            // When flg is set, the image replaces any picture set by the bitmap,
                            // icon or cursor branches above, and its text replaces what they or
                            // the typed branches wrote.
                            if (flg)
                            {
                                pictureBox1.Image = img;

                                // "#,0" groups the byte count, so 1234 bytes show as "1,234
                                // Bytes".
                                infomess = infomess + string.Format("{0} Bytes  x:{1} y:{2} \r\nオリジナルサイズの画像をクリップボードにコピーしました", bt.Length.ToString("#,0"), img.Width, img.Height);
                                textBox2.Text = infomess;

                                Clipboard.SetImage(img);
                            }
                        }
                        catch
                        {
                            // Data that is not an image lands here; the catch leaves the text and
                            // picture from the branches above as they were.
                            if (isMs == false)
                                ms.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (info != null)
                    info.Dispose();
            }

        }
        #endregion


        #region ボタンクリック処理
        //参照クリック時
        private void button1_Click(object sender, EventArgs e)
        {
            //ダイアログ関連properties設定
            openFileDialog1.Title = "実行可能ファイルを指定してください";
            // The first filter lists common executable and resource-bearing extensions; the second
            // allows any file, and ShowResList decides whether it can be loaded.
            openFileDialog1.Filter = "実行可能ファイル(EXE,DLL,SYS ほか)|*.exe;*.dll;*.sys;*.mui;*.scr;*.ocx;*.bin|すべてのファイル|*.*";
            openFileDialog1.ShowReadOnly = true;

            DialogResult result = openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The chosen path replaces textBox1 and is loaded at once; cancelling leaves the
                // current list as it is.
                textBox1.Text = openFileDialog1.FileName;
                ShowResList();
            }
        }

        //バージョン情報クリック時
        private void button2_Click(object sender, EventArgs e)
        {
            // Shown modally with this form as owner, and disposed once it closes.
            Form2 frm2 = new Form2();

            frm2.ShowDialog(this);
            frm2.Dispose();
        }

        //表示フォントクリック時
        private void button3_Click(object sender, EventArgs e)
        {
            // Opens with textBox2's current font, so cancelling changes nothing; the chosen font
            // is saved on close by Form1_FormClosed.
            fontDialog1.Font = textBox2.Font;
            // Hides the strikeout, underline and color choices, which textBox2 would not need.
            fontDialog1.ShowEffects = false;
            if (DialogResult.OK == fontDialog1.ShowDialog())
            {
                textBox2.Font = fontDialog1.Font; //ユーザー選択フォント情報取得
            }
        }

        //全リソース文字列一括出力
        private void button4_Click(object sender, EventArgs e)
        {
            // Bulk export needs both an existing PEpath and a filled list.
            if (File.Exists(PEpath) == false)
            {
                MessageBox.Show(this, "対象実行ファイルが認識できません",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // ListViewが空のときはエラー
            int count = listView1.Items.Count;
            if (count == 0)
            {
                MessageBox.Show(this, "リソース一覧が表示されていません\r\n\r\n事前に対象実行ファイルのリソース一覧を表示させておいてください",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ListViewItem lines = new ListViewItem();
            textBox2.Clear();
            string ResStrAll = "";
            string newline = "\r\n";
            // Walks every row in current list order, sorted or not, and appends text only for the
            // six string-like types; .NET rows and image rows add nothing.
            foreach (ListViewItem item in listView1.Items)
            {
                lines = listView1.Items[item.Index];
                string t = lines.Text;
                string id = lines.SubItems[1].Text;
                string filepath = PEpath;
                string intid = lines.SubItems[2].Text;
                string size = lines.SubItems[3].Text;

                //文字列系リソースのみ出力
                if (t.CompareTo("RT_DIALOG") == 0 || t.CompareTo("RT_VERSION") == 0 || t.CompareTo("RT_MENU") == 0 || t.CompareTo("RT_STRING") == 0 || t.CompareTo("RT_ACCELERATOR") == 0 || t.CompareTo("RT_MANIFEST") == 0)
                {
                    // The zero-size test comes first, so an empty resource of any of the six types
                    // gets only a header line.
                    if (size.CompareTo("0") == 0)
                        ResStrAll += "// [" + t + ": " + id + "]" + "(No Data: Size Zero)\r\n\r\n";

                    else if (t.CompareTo("RT_DIALOG") == 0)
                    {
                        DialogResource dialog;
                        dialog = new DialogResource();
                        if (intid.CompareTo("0") == 0)
                        {
                            dialog.Name = new ResourceId(id);
                        }
                        else
                        {
                            UInt32 resid = Convert.ToUInt32(id);
                            dialog.Name = new ResourceId(resid);
                        }
                        dialog.LoadFrom(filepath);
                        // Each entry starts with a "// [type: id]" header line, followed by the
                        // resource's text and a line break.
                        ResStrAll += "// [" + t + ": " + id + "]" + "\r\n";
                        ResStrAll += dialog.ToString() + newline;
                    }
                    else if (t.CompareTo("RT_MENU") == 0)
                    {
                        MenuResource menu;
                        menu = new MenuResource();
                        if (intid.CompareTo("0") == 0)
                        {
                            menu.Name = new ResourceId(id);
                        }
                        else
                        {
                            UInt32 resid = Convert.ToUInt32(id);
                            menu.Name = new ResourceId(resid);
                        }

                        menu.LoadFrom(filepath);
                        ResStrAll += "// [" + t + ": " + id + "]" + "\r\n";
                        ResStrAll += menu.ToString() + newline;
                    }
                    else if (t.CompareTo("RT_VERSION") == 0)
                    {
                        VersionResource version;
                        version = new VersionResource();
                        // Same neutral language request as in listView1_SelectedIndexChanged.
                        version.Language = ResourceUtil.NEUTRALLANGID;
                        if (intid.CompareTo("0") == 0)
                        {
                            version.Name = new ResourceId(id);
                        }
                        else
                        {
                            UInt32 resid = Convert.ToUInt32(id);
                            version.Name = new ResourceId(resid);
                        }
                        try
                        {
                            version.LoadFrom(filepath);
                        }
                        catch (System.Exception ex)
                        {
                            // Each failing version shows its own message, adds an "[Error!]" line
                            // in place of the entry and moves on to the next row.
                            MessageBox.Show("リソース一覧内のバージョン情報が読み込めません\r\n\r\nエラー内容： " + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ResStrAll += "[Error!]\r\n";
                            continue;
                        }
                        ResStrAll += "// [" + t + ": " + id + "]" + "\r\n";
                        ResStrAll += version.ToString() + newline;
                    }
                    else if (t.CompareTo("RT_STRING") == 0)
                    {
                        StringResource theString;
                        theString = new StringResource();
                        if (intid.CompareTo("0") == 0)
                        {
                            theString.Name = new ResourceId(id);
                        }
                        else
                        {
                            UInt32 resid = Convert.ToUInt32(id);
                            theString.Name = new ResourceId(resid);
                        }
                        theString.LoadFrom(filepath);
                        ResStrAll += "// [" + t + ": " + id + "]" + "\r\n";
                        ResStrAll += theString.ToString() + newline;
                    }
                    else if (t.CompareTo("RT_ACCELERATOR") == 0)
                    {
                        AcceleratorResource accel;
                        accel = new AcceleratorResource();
                        if (intid.CompareTo("0") == 0)
                        {
                            accel.Name = new ResourceId(id);
                        }
                        else
                        {
                            UInt32 resid = Convert.ToUInt32(id);
                            accel.Name = new ResourceId(resid);
                        }
                        accel.LoadFrom(filepath);
                        ResStrAll += "// [" + t + ": " + id + "]" + "\r\n";
                        ResStrAll += accel.ToString() + newline;
                    }
                    else if (t.CompareTo("RT_MANIFEST") == 0)
                    {
                        Vestris.ResourceLib.ManifestResource manifest;
                        manifest = new ManifestResource();
                        if (intid.CompareTo("0") == 0)
                        {
                            manifest.Name = new ResourceId(id);
                        }
                        else
                        {
                            UInt32 resid = Convert.ToUInt32(id);
                            manifest.Name = new ResourceId(resid);
                        }
                        manifest.LoadFrom(filepath);
                        string str = manifest.Manifest.OuterXml;

                        //XML綺麗に出力(Xmldeclaration欠けるけど)
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(str);
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(ms, Encoding.UTF8);
                        xtw.Formatting = System.Xml.Formatting.Indented;
                        doc.Save(xtw);
                        string str2 = System.Text.Encoding.UTF8.GetString(ms.ToArray());

                        ResStrAll += "// [" + t + ": " + id + "]" + "\r\n";
                        // Manifest text is followed by two line breaks rather than one.
                        ResStrAll += str2 + newline + newline;
                        ms.Dispose();
                    }
                }
            }
            // The whole text is assigned once at the end, so textBox2 stays empty while the rows
            // are processed.
            textBox2.Text = ResStrAll;
        }

        //選択リソースダンプ
        private void button5_Click(object sender, EventArgs e)
        {
            if (File.Exists(PEpath) == false)
            {
                MessageBox.Show(this, "対象実行ファイルが認識できません",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (listView1.SelectedItems.Count == 0)
                return;

            ListViewItem lines = new ListViewItem();
            lines = listView1.SelectedItems[0];
            string t = lines.Text;
            string id = lines.SubItems[1].Text;
            string filepath = PEpath;
            
            //カレントディレクトリを起動時のディレクトリに戻す
            Environment.CurrentDirectory = Application.StartupPath;

            string intid = lines.SubItems[2].Text;
            // .NET rows are saved straight from the assembly's manifest stream; other rows go
            // through ResourceInfo below.
            if (intid.CompareTo("4") == 0)
            {
                //.NETアセンブリの埋め込みリソースを出力
                saveFileDialog1.FileName = id;
                // The dialog suggests the manifest resource name as the file name.
                saveFileDialog1.Title = "保存ファイル名を指定してください";
                saveFileDialog1.Filter = "すべてのファイル|*.*";
                DialogResult result = saveFileDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    //ファイルパスから直接外部リソースロード
                    Assembly a = System.Reflection.Assembly.LoadFrom(PEpath);
                    // The assembly is loaded only after a file name is confirmed; a cancelled
                    // dialog returns without reading the file.
                    string[] resName = a.GetManifestResourceNames();
                    foreach (string resn in resName)
                    {
                        ManifestResourceInfo mresi = a.GetManifestResourceInfo(resn);
                        //外部ファイル参照リソースは除く(リソースローダがリンクされていない限り、そもそも.NETの管轄ではないのでException)
                        if ((mresi.ResourceLocation & ResourceLocation.Embedded) == ResourceLocation.Embedded)
                        {
                            if (resn.EndsWith(".resources") == false)
                            {
                                //指定されたリソースだけ保存
                                if (id.CompareTo(resn) == 0)
                                {
                                    Stream mresstrm = a.GetManifestResourceStream(resn);

                                    try
                                    {
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                        int bufsize = 4096;
                                        byte[] buf = new byte[bufsize];
                                        int readsize;
                                        while ((readsize = mresstrm.Read(buf, 0, bufsize)) > 0)
                                        {
                                            ms.Write(buf, 0, readsize);
                                        }
                                        
                                        byte[] bf = ms.ToArray();

                                        FileStream fs = null;
                                        try
                                        {
                                            // FileMode.Create replaces an existing file of the
                                            // same name.
                                            fs = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.Write);
                                            BinaryWriter bw = new BinaryWriter(fs);
                                            fs.Seek(0, SeekOrigin.Begin);
                                            bw.Write(bf);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // A failed write shows the error, and the finally
                                            // still closes any stream that was opened.
                                            MessageBox.Show(this, "指定リソースの保存に失敗しました\r\n\r\n" + ex.Message,
                                                "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        finally
                                        {
                                            if (fs != null)
                                            {
                                                // Closing fs releases the file; the BinaryWriter
                                                // over it is not used afterward.
                                                fs.Close();
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // Streamオブジェクトの破棄
                                        if (mresstrm != null)
                                        {
                                            mresstrm.Close();
                                            mresstrm.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return;
            }
            
            //アセンブリの中でない場合
            ResourceInfo info = new ResourceInfo();
            try
            {
                info.Load(filepath);
                // Each entry with the row's type and name opens its own save dialog, so a name
                // present in several languages asks once per language.
                foreach (Resource res in info)
                {
                    if (res.TypeName == t && res.Name.ToString() == id)
                    {
                        GenericResource resource = new GenericResource(res.Type, res.Name, res.Language);
                        resource.LoadFrom(filepath);
                        byte[] buf = res.WriteAndGetBytes();
                        // The suggested name joins type and name, for example "RT_VERSION_1", and
                        // the filter offers .dmp, .bin or any extension.
                        saveFileDialog1.FileName = t + "_" + id;
                        saveFileDialog1.Title = "保存ファイル名を指定してください";
                        saveFileDialog1.Filter = "ダンプファイル|*.dmp|バイナリファイル|*.bin|すべてのファイル|*.*";
                        DialogResult result = saveFileDialog1.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            FileStream fs = null;
                            try
                            {
                                fs = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.Write);
                                BinaryWriter bw = new BinaryWriter(fs);
                                fs.Seek(0, SeekOrigin.Begin);
                                bw.Write(buf);
                            }
                            catch (System.Exception ex)
                            {
                                MessageBox.Show(this, "指定リソースの保存に失敗しました\r\n\r\n" + ex.Message,
                                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            finally
                            {
                                if (fs != null)
                                {
                                    fs.Close();
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // ResourceInfoの破棄
                if (info != null)
                    info.Dispose();
            }
        }

        //再解析
        private void button6_Click(object sender, EventArgs e)
        {
            // Reloads whatever path is in textBox1, but only if that file exists, so a typed or
            // edited path can be analyzed again.
            string iTextBox1 = textBox1.Text;
            if (File.Exists(iTextBox1))
            {
                ShowResList();
            }
            else
            {
                MessageBox.Show(this, "指定されたパスの実行ファイルが認識できません",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion


        #region チェックボックス操作
        //キー操作(Main) Ctrl-Aで全選択
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {

            // Ctrl+A selects all text in the path box.
            if (e.Control && e.KeyCode == Keys.A)
            {
                textBox1.SelectAll();
            }
        }

        //Ctrl-A(全選択)
        private void textBox2_KeyDown(object sender, KeyEventArgs e)
        {

            // Ctrl+A selects all text in the display box.
            if (e.Control && e.KeyCode == Keys.A)
            {
                textBox2.SelectAll();
            }
        }


        // チェックボックス1 "自動折り返し"切り替え
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Word wrap in textBox2 follows the check box directly.
            if (checkBox1.Checked == true)
            {
                textBox2.WordWrap = true;
            }
            else
            {
                textBox2.WordWrap = false;
            }
        }

        // チェックボックス2 "最前面表示"切り替え
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            // While checked, the form stays above windows that are not topmost.
            if (checkBox2.Checked == true)
            {
                TopMost = true;
            }
            else
            {
                TopMost = false;
            }
        }

        //チェックボックス3 文字列リソースのみ一覧表示
        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            //変数取得
            if (File.Exists(PEpath) == false)
            {
                return; //何もしない
            }
            // The test is on PEpath, but ShowResList reloads the path now in textBox1, which
            // differs from PEpath if the box was edited after the last load.
            ShowResList();
        }

        //チェックボックス4 ListViewカラムの幅自動調整切り替え
        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            int count = listView1.Items.Count;
            if (count == 0)
            {
                // With an empty list the box will not stay checked: unchecking raises this handler
                // again, which finds the list still empty and sets Unchecked, an unchanged state
                // that raises no further event.
                checkBox4.CheckState = CheckState.Unchecked;
                return;
            }
            else
            {
                listView1.BeginUpdate();
                if (checkBox4.Checked == true)
                {
                    //自動サイズ調整
                    listView1.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
                    // Column 2, the 0/1/4 flag, is left out so it keeps its narrow width.
                    listView1.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
                    listView1.AutoResizeColumn(3, ColumnHeaderAutoResizeStyle.ColumnContent);
                    listView1.AutoResizeColumn(4, ColumnHeaderAutoResizeStyle.ColumnContent);
                }
                else
                {
                    //サイズ初期化
                    listView1.Columns[0].Width = 125;
                    // These widths match those given in Form1_Load, so unchecking restores the
                    // starting layout.
                    listView1.Columns[1].Width = 100;
                    listView1.Columns[2].Width = 10;
                    listView1.Columns[3].Width = 100;
                    listView1.Columns[4].Width = 280;
                }
                listView1.EndUpdate();
            }
        }
        #endregion


        //Mainウインドウ下部No.2のcombobox文字コード指定
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

            int com = comboBox1.SelectedIndex;
            if (com == 0)
            {
                Mod.ByteViewer.IsANSI = true;
            }
            else
            {
                Mod.ByteViewer.IsANSI = false;
            }

            //選択中のリソースがあれば選択し直して再表示、なければ文字列表示欄をクリア
            if (listView1.Items.Count != 0)
            {
                // The dump is cleared first, then the selected row is deselected and reselected so
                // listView1_SelectedIndexChanged runs again and redraws the bytes in the new
                // encoding.
                byteviewer.SetBytes(new byte[0]);
                if (listView1.SelectedItems.Count != 0)
                {
                    int n = listView1.SelectedItems[0].Index;
                    listView1.Items[n].Selected = false;
                    listView1.Items[n].Selected = true;
                }
                else
                {
                    // With no selection, textBox2 is cleared rather than left showing earlier
                    // text.
                    textBox2.Clear();
                }
            }

        }


        //指定された特権を有効化
        private void SetPrivilege(string PrivName)
        {
            //現在のプロセスの識別ハンドルを取得
            IntPtr hProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;
            // Tries to enable the named privilege in this process's token and returns quietly at
            // the first failing step; nothing reports the outcome, so Form1_Load goes on either
            // way.
            IntPtr hToken = IntPtr.Zero;

            //現在のプロセスのアクセストークンを取得
            if (!OpenProcessToken(hProcess, (0x0008) | (0x0020), ref hToken)) //0008 = TOKEN_QUERY 0020 = TOKEN_ADJUST_PRIVILEGES
            {
                return;
            }

            //LUIDを取得
            Int64 Luid = 0;
            if (!LookupPrivilegeValue(null, PrivName, ref Luid))
            {
                CloseHandle(hToken);
                return;
            }

            //特権を変更
            TOKEN_PRIVILEGES tp = new TOKEN_PRIVILEGES();
            // One entry, matching the single-entry TOKEN_PRIVILEGES layout above.
            tp.PrivilegeCount = 1;
            tp.Privileges.Luid = Luid;
            tp.Privileges.Attributes = (2); //2=SE_PRIVILEGE_ENABLED
            // The return value is not checked; for an account that lacks the privilege, the call
            // changes nothing and loading continues.
            AdjustTokenPrivileges(hToken, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            // The token handle is closed on this path as well as on the lookup failure above.
            CloseHandle(hToken);
        }
    }
}
