/*
 * Provides the settings window where a user edits a grid of launcher buttons on up to six tab
 * pages and the options stored in an XML settings file next to the executable. The caller hands in
 * the shared SettingData and three caches indexed by page, row and column: last-seen paths, large
 * button images and small button images. UpdateControls redraws the current page from SettingData
 * and refreshes the caches. Button clicks, file drops and button-to-button drags change
 * SettingData and then call it again. Window_Initialized copies the XML values into the controls,
 * and btnOK_Click writes them back into the same nodes before closing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Win32;

namespace LordeNor
{
    /// <summary>
    /// Settings.xaml の相互作用ロジック
    /// </summary>
    public partial class Settings : Window
    {
        /// <summary>
        /// File name of the DLL whose presence the constructor requires before the window is built.
        /// </summary>
        private string dllname = "msvcr100.dll";
        /// <summary>
        /// Suffix of the include folder searched for that DLL; the constructor sets it to 64, so
        /// the folder is include64.
        /// </summary>
        private int bit = 32;

        /// <summary>
        /// The caller's settings object, shared with the InputData dialog and changed in place by
        /// clicks, drops and drags; UpdateControls always reads the page given by its 1-based
        /// PageNo.
        /// </summary>
        private SettingData data;
        /// <summary>
        /// Number of button rows enabled on each page. Set from the row combo box, and copied into
        /// data.Row only when OK is pressed.
        /// </summary>
        private int curRow;
        /// <summary>
        /// Number of button columns enabled, handled like curRow: set by the column combo and saved
        /// only on OK.
        /// </summary>
        private int curCol;
        /// <summary>
        /// Last button path seen per [page, row, col]. UpdateControls compares info.Path against it
        /// to see whether an icon must be rebuilt, then stores the new path.
        /// </summary>
        private string [,,] pathorgSet;
        /// <summary>
        /// Cached large icon frame per [page, row, col]. UpdateControls reuses it instead of
        /// extracting the icon again when nothing for that cell has changed.
        /// </summary>
        private ImageSource[,,] StockBtnImageSet;
        /// <summary>
        /// Cached small icon frame per [page, row, col], filled next to the large one whenever a
        /// large icon is rebuilt.
        /// </summary>
        private ImageSource[,,] StockBtnImageSetSmall;
        /// <summary>
        /// Per-page flags, one for each of pages 0 to 5. False means the page has not been drawn
        /// yet in this window, so every icon on it is rebuilt; UpdateControls sets the page's flag
        /// after drawing it.
        /// </summary>
        private bool MakeBigButtonImageFlag0 = false;
        private bool MakeBigButtonImageFlag1 = false;
        private bool MakeBigButtonImageFlag2 = false;
        private bool MakeBigButtonImageFlag3 = false;
        private bool MakeBigButtonImageFlag4 = false;
        private bool MakeBigButtonImageFlag5 = false;

        /// <summary>
        /// Name of the last key pressed in the window, as WPF's Key enum spells it; used only for
        /// the key display text.
        /// </summary>
        String key = "";
        /// <summary>
        /// Button background colour as "#AARRGGBB", or "0" for none. Both the loader and the colour
        /// picker set it, and OK writes it out unchanged when it has 9 characters.
        /// </summary>
        String BGcolor = "0";
        String ButtonBorderColor = "0";
        String ButtonTextColor = "0";
        String ButtonTextBGColor = "0";
        /// <summary>
        /// One colour dialog shared by all four colour buttons, so each picker opens with the
        /// colour last chosen in any of them.
        /// </summary>
        System.Windows.Forms.ColorDialog colorDialog1 = new System.Windows.Forms.ColorDialog();

        /// <summary>
        /// Index for the window-style value in Get/SetWindowLong(Ptr); Window_ContentRendered
        /// clears WS_SYSMENU from that style to remove the title-bar system menu and close box.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// The three arrays are reference types, so the caches this window fills are the caller's
        /// own arrays. The bool flags are value copies: later changes to them stay inside this
        /// window.
        /// </summary>
        public Settings(ref SettingData fileData,
                        ref string [,,] pathorg,
                        ref ImageSource [,,] StockBtnImage,
                        ref ImageSource [,,] StockBtnImageSmall,
                        ref bool BtnImageFlag0,
                        ref bool BtnImageFlag1,
                        ref bool BtnImageFlag2,
                        ref bool BtnImageFlag3,
                        ref bool BtnImageFlag4,
                        ref bool BtnImageFlag5)
        {
            data = fileData;
            pathorgSet = pathorg;
            StockBtnImageSet = StockBtnImage;
            StockBtnImageSetSmall = StockBtnImageSmall;
            MakeBigButtonImageFlag0 = BtnImageFlag0;
            MakeBigButtonImageFlag1 = BtnImageFlag1;
            MakeBigButtonImageFlag2 = BtnImageFlag2;
            MakeBigButtonImageFlag3 = BtnImageFlag3;
            MakeBigButtonImageFlag4 = BtnImageFlag4;

            // Fixes the include folder to the 64-bit one no matter how the process runs; with the
            // default name the path becomes <exe dir>\include64\msvcr100.dll.
            bit = 64;

            string searchpath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\include" + bit + "\\" + dllname;

            // If the DLL is missing, the current process is killed before InitializeComponent. No
            // window is ever built, and the return is never reached.
            if (File.Exists(searchpath) == false)
            {
                Process myProcess = Process.GetCurrentProcess();
                myProcess.Kill();
                return;
            }

            // Runs last, so the Initialized event and its XML load happen only after the caches
            // and flags above are in place.
            InitializeComponent();
        }

        /// <summary>
        /// Win32 FindWindow, with the class name passed as a pointer so that IntPtr.Zero means "any
        /// class".
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(IntPtr ZeroOnly, String lpWindowName);

        /// <summary>
        /// Win32 SetWindowPos; the wFlags parameter takes the raw SWP_* bit values.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

        /// <summary>
        /// Sequential layout of four ints matches the Win32 RECT, so it can be marshalled inside
        /// WINDOWPLACEMENT.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
        }

        /// <summary>
        /// Sequential pair of ints matching the Win32 POINT, used for the minimised and maximised
        /// positions in WINDOWPLACEMENT.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }
        }
        /// <summary>
        /// Mirrors the Win32 WINDOWPLACEMENT layout field by field; Win32 expects length to hold
        /// the structure's byte size before GetWindowPlacement is called.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public SW showCmd;
            public POINT minPosition;
            public POINT maxPosition;
            public RECT normalPosition;
        }

        [DllImport("user32.dll")]
        public static extern Boolean GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// Values of the Win32 ShowWindow commands, so showCmd in WINDOWPLACEMENT can be read as a
        /// named state.
        /// </summary>
        public enum SW
        {
            HIDE = 0,
            SHOWNORMAL = 1,
            SHOWMINIMIZED = 2,
            SHOWMAXIMIZED = 3,
            SHOWNOACTIVATE = 4,
            SHOW = 5,
            MINIMIZE = 6,
            SHOWMINNOACTIVE = 7,
            SHOWNA = 8,
            RESTORE = 9,
            SHOWDEFAULT = 10,
        }

        /// <summary>
        /// Win32 GetAsyncKeyState. The high bit (0x8000) of the result is set while the key is
        /// held; Btn_Click and Btn_Drop test it for Shift, Alt and Ctrl.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern ushort GetAsyncKeyState(int vKey);


        /// <summary>
        /// 32-bit form of the style getter; Window_ContentRendered uses it when IntPtr.Size is 4.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Pointer-sized forms of the style getter and setter, used when IntPtr.Size is 8.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Combo items hold numbers as text. For example, choosing "4" sets curRow to 4, and
        /// UpdateControls then enables rows 0 to 3 (still limited by curCol).
        /// </summary>
        private void cmbRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            curRow = Int32.Parse((e.AddedItems[0] as ComboBoxItem).Content.ToString());
            UpdateControls();
        }

        /// <summary>
        /// Same as the row handler but for columns; choosing "3" enables columns 0, 1 and 2.
        /// </summary>
        private void cmbCol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            curCol = Int32.Parse((e.AddedItems[0] as ComboBoxItem).Content.ToString());
            UpdateControls();
        }

        /// <summary>
        /// Redraws all 36 buttons (6 rows by 6 columns) of the current page. It re-attaches the
        /// drag handlers, enables the cells inside the curRow by curCol grid, sets tooltips, and
        /// either rebuilds each icon from its file or takes it from the cache. Every edit path ends
        /// by calling this method, so a cell's shown image depends on the cache rules below.
        /// </summary>
        private void UpdateControls()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // The indexer takes a 0-based page, while data.PageNo is 1-based: tab 1 reads
                    // data[0, i, j].
                    Info info = data[data.PageNo - 1, i, j];

                    // Names carry the column before the row. Page 2, row 1, column 3 gives
                    // "P2_Btn31". Name[6] therefore holds the column digit and Name[7] the row
                    // digit, which is how the click and drag handlers decode a cell.
                    string name = "P" + data.PageNo.ToString() + "_Btn" + j.ToString() + i.ToString();
                    Button btn = FindName(name) as Button;

                    // Removed first, so each refresh leaves one handler of each kind.
                    btn.PreviewMouseDown -= new MouseButtonEventHandler(BtnDragBegin);
                    btn.PreviewMouseMove -= new MouseEventHandler(BtnDragMove);
                    btn.PreviewMouseUp -= new MouseButtonEventHandler(BtnDragEnd);
                    btn.PreviewMouseDown += new MouseButtonEventHandler(BtnDragBegin);
                    btn.PreviewMouseMove += new MouseEventHandler(BtnDragMove);
                    btn.PreviewMouseUp += new MouseButtonEventHandler(BtnDragEnd);

                    if (btn != null)
                    {
                        // A cell is active only when both its row and its column fall inside the
                        // chosen grid. With curRow = 3 and curCol = 2, cell (2,1) is enabled and
                        // (2,2) is not.
                        if (i < curRow && j < curCol)
                        {
                            btn.IsEnabled = true;
                            btn.BorderBrush = System.Windows.Media.Brushes.Green;
                        }
                        else
                            btn.IsEnabled = false;
                    }
                    // A tooltip with the entry's comment is shown only for cells that have a path;
                    // empty cells get none.
                    if (info.Path.Length != 0)
                    {
                        Button custombtn = btn;
                        ToolTip myToolTip = new ToolTip();
                        myToolTip.Content = info.Comment;
                        myToolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                        myToolTip.VerticalOffset = 10;
                        custombtn.ToolTip = myToolTip;
                    }
                    else
                    {
                        btn.ToolTip = null;
                    }

                    // The image inside each button follows the same pattern with the prefix "IC",
                    // e.g. "IC2_Btn31".
                    name = "IC" + data.PageNo.ToString() + "_Btn" + j.ToString() + i.ToString();
                    Image img = FindName(name) as Image;

                    int pageindex = data.PageNo - 1;
                    bool MakeBigFlg = false;
                    // A changed path forces a rebuild and updates the path cache, so the next
                    // redraw sees no change unless the entry is edited again.
                    if (info.Path != pathorgSet[pageindex, i, j])
                    {
                        MakeBigFlg = true;
                        pathorgSet[pageindex, i, j] = info.Path;
                    }
                    // Also forces a rebuild on the first draw of a page in this window, because
                    // the image cache may not yet hold frames for that page.
                    if (pageindex == 0 && !MakeBigButtonImageFlag0)
                    {
                        MakeBigFlg = true;
                    }
                    else if (pageindex == 1 && !MakeBigButtonImageFlag1)
                    {
                        MakeBigFlg = true;
                    }
                    else if (pageindex == 2 && !MakeBigButtonImageFlag2)
                    {
                        MakeBigFlg = true;
                    }
                    else if (pageindex == 3 && !MakeBigButtonImageFlag3)
                    {
                        MakeBigFlg = true;
                    }
                    else if (pageindex == 4 && !MakeBigButtonImageFlag4)
                    {
                        MakeBigFlg = true;
                    }
                    else if (pageindex == 5 && !MakeBigButtonImageFlag5)
                    {
                        MakeBigFlg = true;
                    }

                    // An entry that names its own icon file and index is rebuilt on every redraw;
                    // only entries without one can use the cached frame.
                    if (info.IconPath.Length != 0 && info.IconIndex.Length != 0)
                    {
                        MakeBigFlg = true;
                    }

                    // Rebuilds only when the cell has a path and one of the reasons above applies.
                    // An empty path clears the image, and an unchanged path reuses
                    // StockBtnImageSet.
                    if (info.Path.Length != 0 && MakeBigFlg != false)
                    {

                        try
                        {
                            System.Drawing.Icon Icon2 = null;

                            // A custom icon file takes priority over the icon of the target
                            // itself. GetRealPath resolves relative names, %VARIABLES% and PATH
                            // entries before the file is checked.
                            if (info.IconPath.Length != 0)
                            {
                                if (File.Exists(GetRealPath(info.IconPath)))
                                {
                                    IntPtr[] hLargeIcon = new IntPtr[] { IntPtr.Zero };
                                    // ExtractIconEx returns how many icons it extracted, so 0
                                    // means the index did not resolve. The handle is cloned into a
                                    // managed Icon before DestroyIcon, so the copy stays valid
                                    // after the native handle is freed.
                                    if (GetIcon.ExtractIconEx(GetRealPath(info.IconPath), Int32.Parse(info.IconIndex), hLargeIcon, null, 1) != 0)
                                    {
                                        Icon2 = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hLargeIcon[0]).Clone();
                                        try
                                        {
                                            GetIcon.DestroyIcon(hLargeIcon[0]);
                                        }
                                        catch { }
                                    }
                                }
                                // When the custom icon file is missing or held no icon at that
                                // index, a fixed icon from shell32.dll is used instead.
                                if (Icon2 == null)
                                {
                                    IntPtr[] hLargeIcon = new IntPtr[] { IntPtr.Zero };

                                    GetIcon.ExtractIconEx("shell32.dll", 77, hLargeIcon, null, 1);

                                    Icon2 = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hLargeIcon[0]).Clone();
                                    try
                                    {
                                        GetIcon.DestroyIcon(hLargeIcon[0]);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                // Without a custom icon, the large icon comes from the target path
                                // itself through GetIcon.
                                Icon2 = GetIcon.GetIconFromPathBig(info.Path);
                            }

                            if (Icon2 != null)
                            {
                                img.IsEnabled = true;
                                // The icon goes through an in-memory PNG to become a WPF frame.
                                // BitmapCacheOption.OnLoad decodes it at once, so the frame stays
                                // usable after the stream is disposed. The frame is shown and also
                                // stored in the large cache.
                                System.Drawing.Bitmap bmp = Icon2.ToBitmap();
                                using (System.IO.MemoryStream memoryStream = new MemoryStream())
                                {
                                    bmp.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                                    memoryStream.Seek(0, SeekOrigin.Begin);
                                    PngBitmapDecoder pngdecode = new PngBitmapDecoder(memoryStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                                    img.Source = pngdecode.Frames[0];
                                    StockBtnImageSet[pageindex, i, j] = pngdecode.Frames[0];
                                    // Freezing the source makes the frame read-only, which lets
                                    // the same cached object be shown again without copying.
                                    img.Source.Freeze();

                                    try
                                    {
                                        GetIcon.DestroyIcon(Icon2.Handle); //Iconから作成したHICONを削除する
                                    }
                                    catch { }
                                }
                                
                                bmp.Dispose();
                            }
                            else
                            {
                                img.Source = null;
                            }

                            // The small icon is made the same way as the large one, but through
                            // the small-icon output of ExtractIconEx; it only fills
                            // StockBtnImageSetSmall and is not shown in this window.
                            System.Drawing.Icon Icon3 = null;

                            if (info.IconPath.Length != 0)
                            {
                                if (File.Exists(GetRealPath(info.IconPath)))
                                {
                                    IntPtr[] hSmallIcon = new IntPtr[] { IntPtr.Zero };
                                    if (GetIcon.ExtractIconEx(GetRealPath(info.IconPath), Int32.Parse(info.IconIndex), null, hSmallIcon, 1) != 0)
                                    {
                                        Icon3 = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hSmallIcon[0]).Clone();
                                        try
                                        {
                                            GetIcon.DestroyIcon(hSmallIcon[0]);
                                        }
                                        catch { }
                                    }
                                }
                                if (Icon3 == null)
                                {
                                    IntPtr[] hSmallIcon = new IntPtr[] { IntPtr.Zero };

                                    GetIcon.ExtractIconEx("shell32.dll", 77, null, hSmallIcon, 1);

                                    Icon3 = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hSmallIcon[0]).Clone();
                                    try
                                    {
                                        GetIcon.DestroyIcon(hSmallIcon[0]);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                Icon3 = GetIcon.GetIconFromPath(info.Path);
                            }

                            if (Icon3 != null)
                            {
                                System.Drawing.Bitmap bmp2 = Icon3.ToBitmap();
                                using (System.IO.MemoryStream memoryStream = new MemoryStream())
                                {
                                    bmp2.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                                    memoryStream.Seek(0, SeekOrigin.Begin);
                                    PngBitmapDecoder pngdecode = new PngBitmapDecoder(memoryStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                                    StockBtnImageSetSmall[pageindex, i, j] = pngdecode.Frames[0];

                                    try
                                    {
                                        GetIcon.DestroyIcon(Icon3.Handle); //Iconから作成したHICONを削除する
                                    }
                                    catch { }
                                }

                                bmp2.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only exceptions raised by System.Drawing end the application, after
                            // a message naming the path and the page/cell. Other exceptions are
                            // ignored, so that cell keeps whatever image it had.
                            if (ex.Source.ToString() == "System.Drawing")
                            {
                                this.IsEnabled = false;
                                System.Windows.MessageBox.Show("WPFによるメモリ解放に異常が生じました" +
                                                 "\n\n存在しないパスが指定された可能性もあります" +
                                                 "\n\nフリーズ回避のため当ソフトウェアを終了します\n\n" +
                                                 info.Path + "\n" +
                                                 pageindex + "Page ->" + i + "-" + j, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                                Application.Current.Shutdown();
                            }
                        }
                    }
                    else if (info.Path.Length == 0)
                    {
                        // An empty cell shows no image.
                        img.Source = null;
                    }
                    else
                    {
                        // Unchanged cell on a page already drawn: the cached large frame is reused
                        // without touching the icon file.
                        img.Source = StockBtnImageSet[pageindex, i, j];
                    }
                }
            }
            // Marks the current page as drawn, so later redraws rebuild only changed cells or
            // cells with custom icons.
            switch (data.PageNo - 1)
            {
                case 0:
                    MakeBigButtonImageFlag0 = true;
                    break;
                case 1:
                    MakeBigButtonImageFlag1 = true;
                    break;
                case 2:
                    MakeBigButtonImageFlag2 = true;
                    break;
                case 3:
                    MakeBigButtonImageFlag3 = true;
                    break;
                case 4:
                    MakeBigButtonImageFlag4 = true;
                    break;
                case 5:
                    MakeBigButtonImageFlag5 = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs once when the window is built. It selects the saved grid size and then, if the
        /// settings XML exists, copies each stored option into its control before the first
        /// UpdateControls. A missing node makes the SelectSingleNode result null, and reading
        /// InnerText on it throws; UIcopymode is the only node treated as optional.
        /// </summary>
        private void Window_Initialized(object sender, EventArgs e)
        {
            // Combo items start at 1, so the saved count 1 maps to index 0.
            cmbCol.SelectedIndex = data.Col - 1;
            cmbRow.SelectedIndex = data.Row - 1;
            curRow = data.Row;
            curCol = data.Col;
            // Makes the bare file name below resolve beside the executable, whatever the working
            // directory was.
            Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (System.IO.File.Exists("SolsavikLaunch.xml") != false)
            {

                XmlDocument document = new XmlDocument();
                // With no resolver, loading the document fetches no external DTDs or entities.
                document.XmlResolver = null;
                document.Load("SolsavikLaunch.xml");
                // The "//Setting/..." queries below start from the document root, so they match a
                // Setting element at any depth, not just under this node.
                XmlNode element = document.DocumentElement;//System

                UInt32 mods = 0;

                XmlNode HotKeyMod = element.SelectSingleNode("//Setting/HotKeyMod");
                // Modifier mask is stored as hex with one nibble per key: 0x0001 Shift, 0x0010 Ctrl,
                // 0x0100 Alt, 0x1000 Win. For example, "0101" means Alt+Shift.
                mods = UInt32.Parse(HotKeyMod.InnerText, System.Globalization.NumberStyles.HexNumber);

                if ((mods & 0x0001) == 0x0001)
                {
                    checkBox2.IsChecked = true;
                }

                if ((mods & 0x0010) == 0x0010)
                {
                    checkBox3.IsChecked = true;
                }

                if ((mods & 0x0100) == 0x0100)
                {
                    checkBox4.IsChecked = true;
                }

                if ((mods & 0x1000) == 0x1000)
                {
                    checkBox5.IsChecked = true;
                }

                XmlNode HotKeyVK = element.SelectSingleNode("//Setting/HotKeyVK");
                textBox1.Text = HotKeyVK.InnerText;

                XmlNode DoubleKeyDown = element.SelectSingleNode("//Setting/DoubleKeyDown");
                // Stored indices outside the combo's item range are ignored, and the combo keeps
                // its XAML default.
                int indexdoubleKeyDown = Int32.Parse(DoubleKeyDown.InnerText);
                if ((indexdoubleKeyDown >= 0) && (indexdoubleKeyDown < this.comboBox6.Items.Count))
                {
                    this.comboBox6.SelectedIndex = indexdoubleKeyDown;
                }

                UInt32 spmods = 0;

                XmlNode MouseGestureMod = element.SelectSingleNode("//Setting/EdgeClick");
                // Edge-click mask uses the same nibble layout: 0x0001 checkBox6 (top), 0x0010
                // checkBox7 (bottom), 0x0100 checkBox8 (left), 0x1000 checkBox9 (right).
                spmods = UInt32.Parse(MouseGestureMod.InnerText, System.Globalization.NumberStyles.HexNumber);
                if ((spmods & 0x0001) == 0x0001)
                {
                    checkBox6.IsChecked = true;
                }
                if ((spmods & 0x0010) == 0x0010)
                {
                    checkBox7.IsChecked = true;
                }
                if ((spmods & 0x0100) == 0x0100)
                {
                    checkBox8.IsChecked = true;
                }
                if ((spmods & 0x1000) == 0x1000)
                {
                    checkBox9.IsChecked = true;
                }

                XmlNode EdgeDisable = element.SelectSingleNode("//Setting/EdgeDisable");
                // Flags stored as "1" check their box; any other text leaves the box unchecked.
                if (EdgeDisable.InnerText == "1")
                    checkBox19.IsChecked = true;

                XmlNode MouseGestureKey = element.SelectSingleNode("//Setting/MouseGesture");
                int index = Int32.Parse(MouseGestureKey.InnerText);
                if ((index >= 0) && (index < this.comboBox5.Items.Count))
                {
                    this.comboBox5.SelectedIndex = index;
                }

                XmlNode MouseGestureTime = element.SelectSingleNode("//Setting/MouseGestureTime");
                int index2 = Int32.Parse(MouseGestureTime.InnerText);
                if ((index2 >= 0) && (index2 < this.comboBox7.Items.Count))
                {
                    this.comboBox7.SelectedIndex = index2;
                }

                XmlNode AutoHideWin = element.SelectSingleNode("//Setting/AutoHideWin");
                if (AutoHideWin.InnerText == "1")
                {
                    checkBox18.IsChecked = true;
                }

                XmlNode ShowWinAfterExecute = element.SelectSingleNode("//Setting/ShowWinAfterExecute");
                int index3 = Int32.Parse(ShowWinAfterExecute.InnerText);
                if ((index3 >= 0) && (index3 < this.comboBox8.Items.Count))
                {
                    this.comboBox8.SelectedIndex = index3;
                }

                XmlNode HideEmptyButton = element.SelectSingleNode("//Setting/HideEmptyButton");
                if (HideEmptyButton.InnerText == "1")
                {
                    checkBox10.IsChecked = true;
                }

                XmlNode BigButton = element.SelectSingleNode("//Setting/BigButton");
                if (BigButton.InnerText == "1")
                {
                    checkBox11.IsChecked = true;
                }

                XmlNode BigButtonTxt = element.SelectSingleNode("//Setting/BigButtonTxt");
                if (BigButtonTxt.InnerText == "1")
                {
                    checkBox17.IsChecked = true;
                }

                XmlNode BigButtonEffect = element.SelectSingleNode("//Setting/BigButtonEffect");
                int index4 = Int32.Parse(BigButtonEffect.InnerText);
                if ((index4 >= 0) && (index4 < this.comboBox4.Items.Count))
                {
                    this.comboBox4.SelectedIndex = index4;
                }

                XmlNode ButtonBGColorTP = element.SelectSingleNode("//Setting/ButtonBGColorTP");
                if (ButtonBGColorTP.InnerText == "1")
                {
                    checkBox12.IsChecked = true;
                }

                XmlNode ButtonBGColor = element.SelectSingleNode("//Setting/ButtonBGColor");
                BGcolor = ButtonBGColor.InnerText;

                // Colours are stored as "#AARRGGBB". The alpha pair at index 1 is skipped. For
                // example, "#FF1A2B3C" gives red 0x1A, green 0x2B and blue 0x3C. Anything else
                // resets the value to "0", meaning no colour.
                if (BGcolor.Length == 9 && BGcolor[0] == '#')
                {
                    byte red = Convert.ToByte(BGcolor.Substring(3, 2), 16);
                    byte green = Convert.ToByte(BGcolor.Substring(5, 2), 16);
                    byte blue = Convert.ToByte(BGcolor.Substring(7, 2), 16);
                    SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(red, green, blue));
                    label1.Background = color;
                }
                else
                {
                    BGcolor = "0";
                    label1.Content = "無";
                }


                XmlNode ButtonBorderColorNode = element.SelectSingleNode("//Setting/ButtonBorderColor");
                ButtonBorderColor = ButtonBorderColorNode.InnerText;

                // Border colour is read the same way and previewed as label3's background.
                if (ButtonBorderColor.Length == 9 && ButtonBorderColor[0] == '#')
                {
                    byte red = Convert.ToByte(ButtonBorderColor.Substring(3, 2), 16);
                    byte green = Convert.ToByte(ButtonBorderColor.Substring(5, 2), 16);
                    byte blue = Convert.ToByte(ButtonBorderColor.Substring(7, 2), 16);
                    SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(red, green, blue));
                    label3.Background = color;
                }
                else
                {
                    ButtonBorderColor = "0";
                    label3.Content = "無";
                }

                XmlNode ButtonTextColorNode = element.SelectSingleNode("//Setting/ButtonTextColor");
                ButtonTextColor = ButtonTextColorNode.InnerText;

                // Text colour is previewed as label6's text colour. With no colour set, the
                // preview falls back to black text.
                if (ButtonTextColor.Length == 9 && ButtonTextColor[0] == '#')
                {
                    byte red = Convert.ToByte(ButtonTextColor.Substring(3, 2), 16);
                    byte green = Convert.ToByte(ButtonTextColor.Substring(5, 2), 16);
                    byte blue = Convert.ToByte(ButtonTextColor.Substring(7, 2), 16);
                    SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(red, green, blue));
                    label6.Foreground = color;
                }
                else
                {
                    ButtonTextColor = "0";
                    SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    label6.Foreground = color;
                    label6.Content = "無";
                }
                XmlNode ButtonTextBGColorNode = element.SelectSingleNode("//Setting/ButtonTextBGColor");
                ButtonTextBGColor = ButtonTextBGColorNode.InnerText;

                // The text background colour is previewed on both label6 and label8, so label6
                // shows the text colour and its background together.
                if (ButtonTextBGColor.Length == 9 && ButtonTextBGColor[0] == '#')
                {
                    byte red = Convert.ToByte(ButtonTextBGColor.Substring(3, 2), 16);
                    byte green = Convert.ToByte(ButtonTextBGColor.Substring(5, 2), 16);
                    byte blue = Convert.ToByte(ButtonTextBGColor.Substring(7, 2), 16);
                    SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(red, green, blue));

                    label6.Background = color;
                    label8.Background = color;
                }
                else
                {
                    ButtonTextBGColor = "0";
                    SolidColorBrush blackcolor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    label6.Background = null;
                    label8.Content = "無";
                    label8.Background = null;
                }

                XmlNode ButtonBGOpacity = element.SelectSingleNode("//Setting/ButtonBGOpacity");
                // Opacity is stored in steps of ten, with "99" for the top item. For example, "70"
                // selects index 7 and "99" selects index 10.
                if (ButtonBGOpacity.InnerText == "99")
                {
                    comboBox3.SelectedIndex = 10;
                }
                else
                    comboBox3.SelectedIndex = Int32.Parse(ButtonBGOpacity.InnerText) / 10;

                XmlNode BackgroundPNG = element.SelectSingleNode("//Setting/BackgroundPNG");
                // The stored background index is applied with no range check.
                comboBox2.SelectedIndex = Int32.Parse(BackgroundPNG.InnerText);

                UInt32 uimods = 0;

                XmlNode HotKeyUIMod = element.SelectSingleNode("//Setting/HotKeyUIMod");
                uimods = UInt32.Parse(HotKeyUIMod.InnerText, System.Globalization.NumberStyles.HexNumber);

                if ((uimods & 0x0001) == 0x0001)
                {
                    checkBox13.IsChecked = true;
                }

                if ((uimods & 0x0010) == 0x0010)
                {
                    checkBox14.IsChecked = true;
                }

                if ((uimods & 0x0100) == 0x0100)
                {
                    checkBox15.IsChecked = true;
                }

                if ((uimods & 0x1000) == 0x1000)
                {
                    checkBox16.IsChecked = true;
                }

                XmlNode HotKeyUIVK = element.SelectSingleNode("//Setting/HotKeyUIVK");
                textBox3.Text = HotKeyUIVK.InnerText;

                {
                    // Shows stored hotkey codes by key name. For example, "41" parses as 0x41 and
                    // displays "A キー". Codes outside 0x08–0xFF leave the display box as it is.
                    uint vkey = Convert.ToUInt32(HotKeyVK.InnerText, 16);
                    if(vkey >= 0x08 && vkey <= 0xFF)
                    {
                        System.Windows.Forms.Keys tmp = (System.Windows.Forms.Keys)vkey;
                        textBox2.Text = tmp.ToString() + " キー";
                    }
                    uint vkeyui = Convert.ToUInt32(HotKeyUIVK.InnerText, 16);
                    if (vkeyui >= 0x08 && vkeyui <= 0xFF)
                    {
                        System.Windows.Forms.Keys tmp = (System.Windows.Forms.Keys)vkeyui;
                        textBox4.Text = tmp.ToString() + " キー";
                    }
                }

                XmlNode UIcopymode = element.SelectSingleNode("//Setting/UIcopymode");
                // This node may be absent from older files; then the first item is selected.
                comboBox1.SelectedIndex = (UIcopymode != null) ? Int32.Parse(UIcopymode.InnerText) : 0;

            }
            // Runs whether or not the XML exists, so the current page's buttons are always drawn
            // on open.
            UpdateControls();
        }

        /// <summary>
        /// Tab index is 0-based and PageNo is 1-based, so the first tab sets PageNo 1.
        /// </summary>
        private void tabContainer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            data.PageNo = tabContainer.SelectedIndex + 1;
            UpdateControls();
        }
        
        /// <summary>
        /// A click on a grid cell. With Shift held, the cell's entry is rewritten with empty
        /// strings. With Alt held, and after a Yes answer, the same happens to every cell of the
        /// page. Otherwise InputData edits the entry. Every path redraws afterwards.
        /// </summary>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // A plain click also passes through BtnDragBegin. Resetting the flag here keeps the
            // next mouse move from starting a drag.
            dragStarted = false;
            // Decodes the cell from the button name: "P1_Btn25" gives column 2 and row 5.
            int row = ((Button)sender).Name[7] - '0';
            int col = ((Button)sender).Name[6] - '0';

            // 0x10 is the Shift virtual-key code. Only the held state (high bit) is tested, not
            // the "pressed since last call" bit.
            UInt16 keysta = GetAsyncKeyState(0x10);
            if ((keysta & 0x8000) == 0x8000)
            {
                data.Add("", "", "", "", "", "", "", "", "", "", "", "", "", "", row, col);
                UpdateControls();
                return;
            }
            // 0x12 is the Alt (Menu) virtual-key code.
            keysta = GetAsyncKeyState(0x12);
            if ((keysta & 0x8000) == 0x8000)
            {
                MessageBoxResult result = MessageBox.Show("このページの全てのボタン設定情報を消去します\n\n処理を実行してもよろしいですか？", "SolsavikLaunch", MessageBoxButton.YesNo, MessageBoxImage.Information);

                if (result == MessageBoxResult.Yes)
                {
                    // Clears all 36 cells of the page, including those outside the current curRow
                    // by curCol grid.
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            data.Add("", "", "", "", "", "", "", "", "", "", "", "", "", "", i, j);
                        }
                    }
                }
                UpdateControls();
                return;
            }
            // The dialog edits the shared data object, opens at this window's top-left corner, and
            // is modal, so the redraw below sees its changes.
            InputData input = new InputData(ref data, data.PageNo, row, col);
            input.Owner = this;
            input.Left = Left;
            input.Top = Top;
            input.ShowDialog();
            UpdateControls();
        }

        /// <summary>
        /// Copies the grid size into data and then rewrites every option node of the settings XML
        /// from the controls. The file is saved only when all steps succeed. A missing Row or Col
        /// node, or any exception other than Win32Exception, returns early and leaves the window
        /// open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Re-points the working directory at the executable's folder, because dialogs or
            // GetRealPath may have run since it was last set.
            Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            try
            {
                // The grid size is stored in data before any XML check, so the in-memory data
                // keeps the new size even when saving fails.
                data.Row = curRow;
                data.Col = curCol;
                if (System.IO.File.Exists("SolsavikLaunch.xml") != false)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load("SolsavikLaunch.xml");

                    // Row is replaced by removing the old node and inserting a new one after its
                    // former previous sibling, which keeps its place. If Row was the first child,
                    // InsertAfter with a null reference puts it at the start, which again keeps
                    // its place.
                    XmlElement row = document.CreateElement("Row");
                    XmlText rowtext = document.CreateTextNode(data.Row.ToString());
                    row.AppendChild(rowtext);
                    XmlNode oldrow = document.SelectSingleNode("//Setting/Row");
                    if (oldrow != null)
                    {
                        XmlNode prevoldrow = oldrow.PreviousSibling;
                        XmlNode Parentoldrow = oldrow.ParentNode;
                        Parentoldrow.RemoveChild(oldrow);
                        Parentoldrow.InsertAfter(row, prevoldrow);
                    }
                    else
                    {
                        // Returns before anything is saved, and the window stays open.
                        MessageBox.Show("SolsavikLaunch.xml が壊れています(Row)\n\n修正が必要です", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    XmlElement col = document.CreateElement("Col");
                    XmlText coltext = document.CreateTextNode(data.Col.ToString());
                    col.AppendChild(coltext);
                    oldrow = document.SelectSingleNode("//Setting/Col");
                    if (oldrow != null)
                    {
                        XmlNode prevoldrow = oldrow.PreviousSibling;
                        XmlNode Parentoldrow = oldrow.ParentNode;
                        Parentoldrow.RemoveChild(oldrow);
                        Parentoldrow.InsertAfter(col, prevoldrow);
                    }
                    else
                    {
                        MessageBox.Show("SolsavikLaunch.xml が壊れています(Col)\n\n修正が必要です", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    UInt32 mods = 0;

                    // Unlike Row and Col, the nodes from here on are not null-checked. A missing
                    // one throws, is caught below, and the file is not saved.
                    XmlNode element = document.DocumentElement;
                    XmlNode HotKeyMod = element.SelectSingleNode("//Setting/HotKeyMod");
                    if (checkBox2.IsChecked == true)
                    {
                        mods = mods | 0x0001;
                    }

                    if (checkBox3.IsChecked == true)
                    {
                        mods = mods | 0x0010;
                    }

                    if (checkBox4.IsChecked == true)
                    {
                        mods = mods | 0x0100;
                    }

                    if (checkBox5.IsChecked == true)
                    {
                        mods = mods | 0x1000;
                    }

                    // Written as four hex digits, e.g. Shift+Ctrl becomes "0011", the same form the
                    // loader parses.
                    HotKeyMod.InnerText = mods.ToString("X4");

                    UInt32 vkey = 0;

                    XmlNode HotKeyVK = element.SelectSingleNode("//Setting/HotKeyVK");

                    // The text box must hold hex, with or without "0x". Codes outside 0x08–0xFF are
                    // saved as "00"; valid ones are saved as bare upper-case hex, the form the
                    // readers parse.
                    vkey = Convert.ToUInt32(textBox1.Text, 16);
                    if (vkey >= 0x08 && vkey <= 0xFF)
                    {
                        HotKeyVK.InnerText = vkey.ToString("X");
                    }
                    else
                    {
                        HotKeyVK.InnerText = "00";
                    }

                    XmlNode DoubleKeyDown = element.SelectSingleNode("//Setting/DoubleKeyDown");
                    // Combo and checkbox options are written as index numbers and "1"/"0" strings,
                    // in the form Window_Initialized reads back.
                    DoubleKeyDown.InnerText = this.comboBox6.SelectedIndex.ToString();

                    UInt32 spmods = 0;

                    XmlNode EdgeClick = element.SelectSingleNode("//Setting/EdgeClick");
                    if (checkBox6.IsChecked == true)
                    {
                        spmods = spmods | 0x0001;
                    }
                    if (checkBox7.IsChecked == true)
                    {
                        spmods = spmods | 0x0010;
                    }
                    if (checkBox8.IsChecked == true)
                    {
                        spmods = spmods | 0x0100;
                    }
                    if (checkBox9.IsChecked == true)
                    {
                        spmods = spmods | 0x1000;
                    }
                    EdgeClick.InnerText = spmods.ToString("X4");

                    XmlNode EdgeDisable = element.SelectSingleNode("//Setting/EdgeDisable");
                    if (checkBox19.IsChecked == true)
                        EdgeDisable.InnerText = "1";
                    else
                        EdgeDisable.InnerText = "0";

                    XmlNode MouseGesture = element.SelectSingleNode("//Setting/MouseGesture");
                    MouseGesture.InnerText = this.comboBox5.SelectedIndex.ToString();

                    XmlNode MouseGestureTime = element.SelectSingleNode("//Setting/MouseGestureTime");
                    MouseGestureTime.InnerText = this.comboBox7.SelectedIndex.ToString();

                    XmlNode AutoHideWin = element.SelectSingleNode("//Setting/AutoHideWin");
                    if (checkBox18.IsChecked == true)
                        AutoHideWin.InnerText = "1";
                    else
                        AutoHideWin.InnerText = "0";

                    XmlNode ShowWinAfterExecute = element.SelectSingleNode("//Setting/ShowWinAfterExecute");
                    ShowWinAfterExecute.InnerText = this.comboBox8.SelectedIndex.ToString();

                    XmlNode HideEmptyButton = element.SelectSingleNode("//Setting/HideEmptyButton");
                    if (checkBox10.IsChecked == true)
                        HideEmptyButton.InnerText = "1";
                    else
                        HideEmptyButton.InnerText = "0";

                    XmlNode BigButton = element.SelectSingleNode("//Setting/BigButton");
                    if (checkBox11.IsChecked == true)
                        BigButton.InnerText = "1";
                    else
                        BigButton.InnerText = "0";

                    XmlNode BigButtonTxt = element.SelectSingleNode("//Setting/BigButtonTxt");
                    if (checkBox17.IsChecked == true)
                        BigButtonTxt.InnerText = "1";
                    else
                        BigButtonTxt.InnerText = "0";

                    XmlNode BigButtonEffect = element.SelectSingleNode("//Setting/BigButtonEffect");
                    BigButtonEffect.InnerText = this.comboBox4.SelectedIndex.ToString();

                    XmlNode ButtonBGColorTP = element.SelectSingleNode("//Setting/ButtonBGColorTP");
                    if (checkBox12.IsChecked == true)
                        ButtonBGColorTP.InnerText = "1";
                    else
                        ButtonBGColorTP.InnerText = "0";

                    XmlNode ButtonBGColor = element.SelectSingleNode("//Setting/ButtonBGColor");
                    // Only values of the "#AARRGGBB" length are kept; anything else is written as
                    // "0", meaning no colour.
                    if (BGcolor.Length == 9)
                    {
                        ButtonBGColor.InnerText = BGcolor;
                    }
                    else
                    {
                        ButtonBGColor.InnerText = "0";
                    }

                    XmlNode ButtonBorderColorNode = element.SelectSingleNode("//Setting/ButtonBorderColor");
                    if (ButtonBorderColor.Length == 9)
                    {
                        ButtonBorderColorNode.InnerText = ButtonBorderColor;
                    }
                    else
                    {
                        ButtonBorderColorNode.InnerText = "0";
                    }

                    XmlNode ButtonTextColorNode = element.SelectSingleNode("//Setting/ButtonTextColor");
                    if (ButtonTextColor.Length == 9)
                    {
                        ButtonTextColorNode.InnerText = ButtonTextColor;
                    }
                    else
                    {
                        ButtonTextColorNode.InnerText = "0";
                    }

                    XmlNode ButtonTextBGColorNode = element.SelectSingleNode("//Setting/ButtonTextBGColor");
                    if (ButtonTextBGColor.Length == 9)
                    {
                        ButtonTextBGColorNode.InnerText = ButtonTextBGColor;
                    }
                    else
                    {
                        ButtonTextBGColorNode.InnerText = "0";
                    }

                    XmlNode ButtonBGOpacity = element.SelectSingleNode("//Setting/ButtonBGOpacity");
                    // Reverses the loader's mapping: index 10 is written as "99", and any other
                    // index as index × 10, e.g. 7 becomes "70".
                    if (comboBox3.SelectedIndex == 10)
                    {
                        ButtonBGOpacity.InnerText = "99";
                    }
                    else
                        ButtonBGOpacity.InnerText = (comboBox3.SelectedIndex * 10).ToString();


                    XmlNode BackgroundPNG = element.SelectSingleNode("//Setting/BackgroundPNG");
                    // A background chosen in the background manager beyond this list's items leaves
                    // no selection here, and is kept as it is.
                    if (this.comboBox2.SelectedIndex != -1) BackgroundPNG.InnerText = this.comboBox2.SelectedIndex.ToString();

                    UInt32 uimods = 0;

                    XmlNode HotKeyUIMod = element.SelectSingleNode("//Setting/HotKeyUIMod");
                    if (checkBox13.IsChecked == true)
                    {
                        uimods = uimods | 0x0001;
                    }

                    if (checkBox14.IsChecked == true)
                    {
                        uimods = uimods | 0x0010;
                    }

                    if (checkBox15.IsChecked == true)
                    {
                        uimods = uimods | 0x0100;
                    }

                    if (checkBox16.IsChecked == true)
                    {
                        uimods = uimods | 0x1000;
                    }

                    HotKeyUIMod.InnerText = uimods.ToString("X4");

                    UInt32 vkeyui = 0;

                    XmlNode HotKeyUIVK = element.SelectSingleNode("//Setting/HotKeyUIVK");

                    // Parsed and range-checked like the launch hotkey; an empty or non-hex text
                    // throws, and the catch below aborts the save.
                    vkeyui = Convert.ToUInt32(textBox3.Text, 16);
                    if (vkeyui >= 0x08 && vkeyui <= 0xFF)
                    {
                        HotKeyUIVK.InnerText = vkeyui.ToString("X");
                    }
                    else
                    {
                        HotKeyUIVK.InnerText = "00";
                    }

                    XmlNode UIcopymode = element.SelectSingleNode("//Setting/UIcopymode");
                    if (UIcopymode != null) UIcopymode.InnerText = this.comboBox1.SelectedIndex.ToString();

                    //ファイル保存（上書で保存することを明示）
                    document.Save("SolsavikLaunch.xml");
                }
                else
                {
                    MessageBox.Show("SolsavikLaunch.xml 本体あるいは設定項目が見つからず設定更新ができません", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Win32Exception ex)
            {
                MessageBox.Show("設定保存時例外発生: " + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // E.g. an empty or non-hex hotkey code: nothing is written and the window stays
                // open so the user can correct it.
                MessageBox.Show("設定保存時例外発生: " + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Reached after a save, after a missing-file message, or after a Win32Exception.
            this.Close();
        }

        /// <summary>
        /// Shows a copy cursor for files from outside and a move cursor for button drags within the
        /// window; marking the event handled keeps child controls from changing the effect.
        /// </summary>
        private void Window_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.Move;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handles two kinds of drop on a cell. Files from outside fill empty cells, starting at
        /// the drop target. A "row,col,page" text from BtnDragMove swaps or copies one entry. Any
        /// exception is shown as a warning, and mouse capture is released in every case.
        /// </summary>
        private void Btn_Drop(object sender, DragEventArgs e)
        {
            int row = ((Button)sender).Name[7] - '0';
            int col = ((Button)sender).Name[6] - '0';

            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
                {
                    // Files are placed in row-major order from the drop target. Filled cells are
                    // skipped, the search wraps to column 0 of the next row, and it stops at the
                    // grid's end or when the files run out. Example with curCol = 3, two files
                    // dropped on (1,2) and (1,2) empty: the first file goes to (1,2), and the
                    // second to (2,0) if that cell is empty.
                    string[] paths = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                    string fileDesc = "";
                    byte[] head = new byte[2];
                    int fileindex = 0;

                    // loopflag ends both loops once every file is placed; colmaxflag makes the
                    // next row start at column 0 instead of the drop column.
                    bool loopflag = false;//全体を抜けるフラグ
                    bool colmaxflag = false;//rowを＋１するフラグ
                    int tmpcol = col;
                    for (int i = row; i < curRow; i++)
                    {
                        if (loopflag)
                            break;

                        if (colmaxflag)
                        {
                            tmpcol = 0;
                            colmaxflag = false;
                        }
                        for (int j = tmpcol; j < curCol; j++)
                        {
                            Info info = data[data.PageNo - 1, i, j];
                            // An occupied cell is skipped without using up a file; files that do
                            // not fit in the remaining empty cells are dropped silently.
                            if (info.Path.Length != 0)
                            {
                                if (j == (curCol - 1))
                                    colmaxflag = true;
                                continue;
                            }
                            else
                            {
                                fileDesc = "";
                                head[0] = 0;
                                // When the option is on, a file starting with the "MZ" executable
                                // signature (bytes 0x4D, 0x5A) is labelled with its version-info
                                // description. Read failures and missing descriptions fall through
                                // to the file name.
                                if (checkExeRes.IsChecked == true)
                                {
                                    try
                                    {
                                        using (FileStream fs = new FileStream(paths[fileindex], FileMode.Open, FileAccess.Read))
                                        {
                                            fs.Read(head, 0, head.Length);
                                            fs.Close();
                                        }
                                        if (head[1] == 0x5a && head[0] == 0x4d)
                                        {
                                            try
                                            {
                                                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(paths[fileindex]);
                                                // A blank description leaves fileDesc empty, so the
                                                // name-based entry below is written instead.
                                                if (fileVersionInfo.FileDescription.Length != 0)
                                                {
                                                    fileDesc = fileVersionInfo.FileDescription;
                                                }
                                            }
                                            catch { }

                                            if (fileDesc.Length != 0)
                                            {
                                                data.Add(paths[fileindex], "", fileDesc, "", "", "", "", "", "", "", "", "", "", "", i, j);
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }

                                // Files without a description are labelled by file name without
                                // extension. Paths of three characters or fewer, such as a drive
                                // root "D:\", use the whole path as the label.
                                if (fileDesc.Length == 0)
                                {
                                    if (paths[fileindex].Length > 3)
                                    {
                                        data.Add(paths[fileindex], "", System.IO.Path.GetFileNameWithoutExtension(paths[fileindex]), "", "", "", "", "", "", "", "", "", "", "", i, j);
                                    }
                                    else
                                    {
                                        data.Add(paths[fileindex], "", paths[fileindex], "", "", "", "", "", "", "", "", "", "", "", i, j);
                                    }
                                }
                                fileindex++;
                                if (fileindex >= paths.Length)
                                {
                                    loopflag = true;
                                    break;
                                }
                                if (j == (curCol - 1))
                                    colmaxflag = true;
                                continue;
                            }
                        }
                    }

                    UpdateControls();
                }
                else
                {
                    // Internal drags carry "row,col,page" text, with a 0-based page; text that
                    // does not split into exactly three parts is ignored.
                    string temp = (String)e.Data.GetData(DataFormats.Text);
                    String[] values = temp.Split(new Char[] { ',' });

                    if (values.Length == 3)
                    {
                        int frow = Int32.Parse(values[0]);
                        int fcol = Int32.Parse(values[1]);
                        int page = Int32.Parse(values[2]);

                        // Dropping a button back onto itself acts as a click, so a short drag
                        // still opens the editor or applies the Shift/Alt actions.
                        if (frow == row && col == fcol && page == tabContainer.SelectedIndex)
                        {
                            Btn_Click(sender, e);
                        }
                        else
                        {
                            // 0x11 is the Ctrl virtual-key code: held, the source entry is copied
                            // onto the target; otherwise the two entries swap. Both calls receive
                            // the source page and the current tab's 0-based index.
                            UInt16 keysta = GetAsyncKeyState(0x11);
                            if ((keysta & 0x8000) != 0x8000)
                            {
                                data.Swap(frow, fcol, row, col, page, tabContainer.SelectedIndex);
                            }
                            else
                            {
                                data.Copy(frow, fcol, row, col, page, tabContainer.SelectedIndex);
                            }

                            UpdateControls();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Releases the capture taken in BtnDragBegin, so the window gets mouse input normally
            // again.
            System.Windows.Input.Mouse.Capture(null);
            e.Handled = true;
        }

        /// <summary>
        /// Set by a left press on a cell; the first following mouse move turns it into a drag.
        /// </summary>
        bool dragStarted = false;

        /// <summary>
        /// Cell and page under the last mouse press, recorded by BtnDragBegin.
        /// </summary>
        int curMenuItemRow;
        int curMenuItemCol;
        int curMenuItemPage;
        /// <summary>
        /// Virtual-key code of the last key pressed in the window, 0 until one is pressed. The "use
        /// key" buttons copy it into the hotkey text boxes.
        /// </summary>
        int keyval;

        /// <summary>
        /// Preview handler, so it runs before the button's own click logic. Only a left press
        /// starts a drag; every press records the cell.
        /// </summary>
        private void BtnDragBegin(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                dragStarted = true;
                base.OnPreviewMouseDown(e);
                // Capturing the mouse sends later moves to this button even after the pointer
                // leaves it, so BtnDragMove sees the start of the drag.
                Mouse.Capture(sender as UIElement);
            }
            curMenuItemRow = ((Button)sender).Name[7] - '0';
            curMenuItemCol = ((Button)sender).Name[6] - '0';
            curMenuItemPage = tabContainer.SelectedIndex;
        }
        /// <summary>
        /// Starts the drag on the first move after a left press.
        /// </summary>
        private void BtnDragMove(object sender, MouseEventArgs e)
        {
            if (dragStarted)
            {
                int row = ((Button)sender).Name[7] - '0';
                int col = ((Button)sender).Name[6] - '0';
                int page = tabContainer.SelectedIndex;
                // Cleared before DoDragDrop, so one press starts at most one drag.
                dragStarted = false;
                DataObject data = new DataObject(string.Format("{0},{1},{2}", row, col, page));
                // DoDragDrop runs until the drop finishes or is cancelled, so Btn_Drop on the
                // target runs before this call returns.
                DragDrop.DoDragDrop((Button)sender, data, DragDropEffects.Move);
                base.OnPreviewMouseMove(e);
            }
        }
        /// <summary>
        /// Ending a press without moving releases capture and cancels the pending drag, so the
        /// Click event still fires.
        /// </summary>
        private void BtnDragEnd(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            dragStarted = false;
        }

        /// <summary>
        /// Keeps the window above others while checkBox1 is checked.
        /// </summary>
        private void checkBox1_Checked(object sender, RoutedEventArgs e)
        {
            if(checkBox1.IsChecked == true)
                this.Topmost = true;
            else
                this.Topmost = false;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Decides how the window can be closed without OK. On Windows 8 or later (NT 6.2 and up),
        /// or when the .NET Framework 4 registry key has a Release value, button1 is hidden.
        /// Otherwise the system menu and close box are removed, and button1 stays visible as the
        /// way to close.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            bool win10 = false;
            OperatingSystem os = Environment.OSVersion;
            // Version 6.2 is Windows 8, so win10 is true for Windows 8, 8.1 and 10 and later.
            if (os.Platform == PlatformID.Win32NT)
            {
                if (os.Version.Major >= 10)
                {
                    win10 = true;
                }
                else if (os.Version.Major == 6 && os.Version.Minor >= 2)
                {
                    win10 = true;
                }
            }

            if (win10 == false)
            {
                // Opens the 32-bit registry view, where the framework setup key is looked up.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                using (var dotNetKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    if (dotNetKey != null && dotNetKey.GetValue("Release") != null)
                    {
                        button1.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // The window handle exists by this point because content has rendered.
                        IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                        // IntPtr.Size of 8 means a 64-bit process, where the pointer-sized style
                        // functions are needed.
                        if (8 == IntPtr.Size) //x64
                        {
                            // 閉じるボタンを非表示   
                            SetWindowLongPtr(hwnd, GWL_STYLE, (IntPtr)(GetWindowLongPtr(hwnd, GWL_STYLE).ToInt64() & ~WS_SYSMENU));
                        }
                        else
                        {
                            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
                        }
                    }
                }
            }
            else
            {
                button1.Visibility = Visibility.Hidden;
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Records any key pressed in the window and shows it in both display boxes with its
        /// virtual-key code in hex. For example, F1 shows "F1 (70)".
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            key = e.Key.ToString();
            keyval = System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key);
            textBox2.Text = key + " (" + keyval.ToString("X2") + ")";
            textBox4.Text = key + " (" + keyval.ToString("X2") + ")";
        }

        /// <summary>
        /// Colour pickers for the four colour settings. OK stores "#" plus the colour's ARGB value
        /// as eight hex digits and updates the preview label. Cancel resets the setting to "0"
        /// (none) and marks the label "無". Any earlier choice is discarded either way.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(colorDialog1.Color.R, colorDialog1.Color.G, colorDialog1.Color.B));
                label1.Background = color;
                // ToArgb yields AARRGGBB; the colour dialog's alpha is always FF, so, for example,
                // pure red is stored as "#FFFF0000".
                BGcolor = "#" + colorDialog1.Color.ToArgb().ToString("X8");
                label1.Content = "背景";
            }
            else
            {
                label1.Background = null;
                BGcolor = "0";
                label1.Content = "無";
            }
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(colorDialog1.Color.R, colorDialog1.Color.G, colorDialog1.Color.B));
                label3.Background = color;
                ButtonBorderColor = "#" + colorDialog1.Color.ToArgb().ToString("X8");
                label3.Content = "枠";
            }
            else
            {
                label3.Background = null;
                ButtonBorderColor = "0";
                label3.Content = "無";
            }
        }

        private void button2_Click_1(object sender, RoutedEventArgs e)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(colorDialog1.Color.R, colorDialog1.Color.G, colorDialog1.Color.B));
                label6.Foreground = color;
                ButtonTextColor = "#" + colorDialog1.Color.ToArgb().ToString("X8");
                label6.Content = "字";
            }
            else
            {
                SolidColorBrush blackcolor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                label6.Foreground = blackcolor;
                ButtonTextColor = "0";
                label6.Content = "無";
            }
        }

        private void button8_Click(object sender, RoutedEventArgs e)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SolidColorBrush color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(colorDialog1.Color.R, colorDialog1.Color.G, colorDialog1.Color.B));
                label6.Background = color;
                label8.Background = color;
                ButtonTextBGColor = "#" + colorDialog1.Color.ToArgb().ToString("X8");
                label8.Content = "背";
            }
            else
            {
                label6.Background = null;
                label8.Background = null;
                ButtonTextBGColor = "0";
                label8.Content = "無";
            }
        }

        /// <summary>
        /// Copies the last pressed key into the launch-hotkey box as two hex digits, e.g. F1
        /// becomes "70". With no key pressed yet (keyval 0), the box is left as it is.
        /// </summary>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            if (keyval != 0)
            {
                textBox1.Text = keyval.ToString("X2");
            }
        }

        /// <summary>
        /// Same as the launch-hotkey button, but fills the second hotkey box.
        /// </summary>
        private void button6_Click(object sender, RoutedEventArgs e)
        {
            if (keyval != 0)
            {
                textBox3.Text = keyval.ToString("X2");
            }
        }

        /// <summary>
        /// Opens OpenFileDummy modeless, with this window as owner.
        /// </summary>
        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDummy open = new OpenFileDummy();
            open.Owner = this;
            open.Show();
        }

        /// <summary>
        /// Turns a stored path into an absolute one. Rooted paths are only normalised. Relative
        /// paths first get their %VAR% tokens expanded, then each PATH directory is searched for
        /// the file, and whatever remains is resolved against the executable's folder, which
        /// becomes the working directory here.
        /// </summary>
        string GetRealPath(string tmppath)
        {
            Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (!System.IO.Path.IsPathRooted(tmppath))
            {
                // Matches each %NAME% token separately, so "%A%\%B%" expands both; tokens with no
                // matching variable stay as written.
                Regex rg = new Regex("(%[^%]+%)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                MatchCollection result = rg.Matches(tmppath);
                foreach (Match m in result)
                {
                    tmppath = tmppath.Replace(m.Groups[1].Value, Environment.ExpandEnvironmentVariables(m.Groups[1].Value));
                }
                // The PATH search runs after expansion. A path that became rooted through a
                // variable survives it unchanged, because Path.Combine returns a rooted second
                // argument as it is.
                tmppath = getEnvPath(tmppath);
                // GetFullPath resolves against the current directory set above. For example,
                // "tools\a.exe" not found on PATH becomes <exe dir>\tools\a.exe.
                tmppath = System.IO.Path.GetFullPath(tmppath);
            }
            else
            {
                tmppath = System.IO.Path.GetFullPath(tmppath);
            }
            return tmppath;
        }

        #region PATHの探索

        /// <summary>
        /// PATHで指定されたディレクトリーを順に探索していき、ファイルが存在すれば返して終了。
        /// </summary>
        /// <param name="cmdpath">絶対パスでない場合のファイル指定</param>
        /// <returns> PATHから生成した絶対パス形式のファイル名</returns>
        string getEnvPath(string cmdpath)
        {
            // Reads the process's own PATH, so changes made to the user or machine PATH after the
            // process started are not seen.
            string envpath = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Process);

            string[] spth = envpath.Split(';');

            foreach (string epth in spth)
            {
                // The first PATH directory holding the file wins. An empty entry, such as after a
                // trailing ';', combines to the bare relative name and is checked against the
                // current directory.
                if (System.IO.File.Exists(System.IO.Path.Combine(epth, cmdpath)))
                {
                    return System.IO.Path.Combine(epth, cmdpath);
                }
            }
            // Not found anywhere: the name comes back unchanged, and GetRealPath resolves it
            // against the executable's folder.
            return cmdpath;
        }

        #endregion

        /// <summary>
        /// Dragging over a tab header switches to that page, so a button can be dragged onto a cell
        /// of another page; each handler selects its own fixed tab index.
        /// </summary>
        private void tabPage1_DragOver(object sender, DragEventArgs e)
        {
            tabContainer.SelectedIndex = 0;
        }

        private void tabPage2_DragOver(object sender, DragEventArgs e)
        {
            tabContainer.SelectedIndex = 1;
        }

        private void tabPage3_DragOver(object sender, DragEventArgs e)
        {
            tabContainer.SelectedIndex = 2;
        }

        private void tabPage4_DragOver(object sender, DragEventArgs e)
        {
            tabContainer.SelectedIndex = 3;
        }

        private void tabPage5_DragOver(object sender, DragEventArgs e)
        {
            tabContainer.SelectedIndex = 4;
        }

        private void tabPage6_DragOver(object sender, DragEventArgs e)
        {
            tabContainer.SelectedIndex = 5;
        }
    }
}
