/*
 * Starts the launcher window: a named mutex stops a second copy, then the 6×6×6 button data, tray
 * icon, hotkey message hook and buttons are set up, and the settings file is read after
 * SetUpHotKey. Once the window has loaded, it applies optional blur-behind, starts the mouse and
 * keyboard hooks, records DPI scale and window size, and runs the auto-start entries.
 * MakeAutoExeStart and MakeAutoExeEnd both read SolsavikLaunch.xml from the executable's folder
 * and do nothing while Shift is held or AutoExeSkip is "1". They decode up to ten entries each
 * into three indices and run them through Btn_Click_Do, pausing between entries. The end routine
 * can first close running programs that match the start entries.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Xml;

namespace LordeNor
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
   
    public partial class Window1 : Window
    {
        /// <summary>
        /// The order matters here: the mutex check runs before anything else is created, and the
        /// handle is made before SetUpHotKey so hotkeys can be tied to it.
        /// </summary>
        public Window1()
        {
            // 二重起動防止。再起動時は "NoMutex" が渡され、前のインスタンスの解放を待って起動を続ける
            bool noMutex = Array.IndexOf(Environment.GetCommandLineArgs(), "NoMutex") > 0;
            mutex = new Mutex(false, "SolsavikLaunch");
            bool owned;
            try
            {
                // A timeout of 0 returns at once, so a normal second launch fails straight away. A
                // restart with NoMutex waits up to 3000 ms for the old instance to let go.
                owned = mutex.WaitOne(noMutex ? 3000 : 0, false);
            }
            catch (AbandonedMutexException)
            {
                owned = true;   // the previous instance ended without releasing it; it is ours now
            }
            // A restart that still cannot get the mutex after 3 seconds carries on without owning
            // it; only a normal launch is refused.
            if (!owned && !noMutex)
            {
                MessageBox.Show("SolsavikLaunch はすでに起動しています", "SolsavikLaunch", MessageBoxButton.OK, MessageBoxImage.Information);
                Application.Current.Shutdown();
                Close();    // closed before it is shown, so the application does not show it
                // Returning leaves the tray icon, hooks and arrays uncreated, so nothing else from
                // this instance stays around after Shutdown.
                return;
            }

            // Checked once at start-up; the result is kept for the rest of the run.
            IsAdministrator = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            SCRwidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;      // ピクセル単位
            SCRheight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            // 6ページ×6行×6列
            data = new SettingData(6, 6, 6);
            // These arrays use the same three 0–5 indices as data, the same range that the
            // auto-exe entries are checked against.
            pathorg = new string[6, 6, 6];
            StockBtnImage = new ImageSource[6, 6, 6];
            StockBtnImageSmall = new ImageSource[6, 6, 6];
            dire = new int[6];

            InitializeComponent();
            // ホットキー登録用のハンドルは表示前に作っておく
            WindowHandle = new WindowInteropHelper(this).EnsureHandle();

            // タスクトレイアイコン（右クリックで表示切替、左クリックでメニュー）
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Icon = new System.Drawing.Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("LordeNor.SolsavikLaunch.ico"));
            notifyIcon.Text = "SolsavikLaunch";
            notifyIcon.MouseDown += notifier_MouseDown;
            // The tray icon is shown at once, even before the window itself is shown.
            notifyIcon.Visible = true;

            // ホットキー(WM_HOTKEY)の受信
            ComponentDispatcher.ThreadPreprocessMessage += ComponentDispatcher_ThreadPreprocessMessage;

            // SetUpHotKey creates SolsavikLaunch.xml from the template on the first run, so the
            // entries are read after it.
            SetUpHotKey();
            data.Read();

            // SetUpHotKey only reads BigButtonEffect; SettingUpdate attaches the hover handlers
            // after the settings dialog, so they are attached here for the start.
            if (BigButtonFlag && BigButtonEffectFlag)
            {
                AttachBigButtonEffect();
            }

            // This runs after data.Read and after the hover effect is attached, so the buttons are
            // built from the loaded entries.
            PopulateButtons();
        }

        /// <summary>
        /// Runs after the window has a live handle and presentation source, which the blur call and
        /// the DPI lookup both need.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //透過したウィンドウの背後のぼかし処理
            if ( AcrylicWinFlag == true )
            {
                try
                {
                    // This default is used unless AcrylicWinStr is exactly eight characters and
                    // parses as hex.
                    uint gradientColor = 0x99ffffff;
                    if (AcrylicWinStr.Length == 8)
                    {
                        try
                        {
                            // HexNumber takes bare hex digits only. "CC000000" parses to
                            // 0xCC000000, while "0x99FFFF" is also eight characters but fails on
                            // 'x' and falls back to the default.
                            gradientColor = uint.Parse(AcrylicWinStr, NumberStyles.HexNumber);
                        }
                        catch
                        {
                            gradientColor = 0x99ffffff;
                        }
                    }

                    var AcrylicWinhelper = new WindowInteropHelper(this);
                    var AcrylicWinaccent = new AccentPolicy();
                    // The size is measured once and used both for the buffer allocation and for
                    // SizeOfData, so the two always agree.
                    var accentStructSize = Marshal.SizeOf(AcrylicWinaccent);
                    AcrylicWinaccent.AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND;
                    AcrylicWinaccent.AccentFlags = 2;
                    AcrylicWinaccent.GradientColor = gradientColor;
                    // Data is a raw pointer, so the structure is copied into unmanaged memory for
                    // the call and freed right after it.
                    var accentPtr = Marshal.AllocHGlobal(accentStructSize);
                    Marshal.StructureToPtr(AcrylicWinaccent, accentPtr, false);
                    var AcrylicWindata = new WindowCompositionAttributeData();
                    AcrylicWindata.Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY;
                    AcrylicWindata.SizeOfData = accentStructSize;
                    AcrylicWindata.Data = accentPtr;
                    SetWindowCompositionAttribute(AcrylicWinhelper.Handle, ref AcrylicWindata);
                    Marshal.FreeHGlobal(accentPtr);
                }
                catch
                {
                    // Any failure here only shows this message; the hooks, DPI lookup and
                    // auto-start below still run.
                    MessageBox.Show("透過したウィンドウの背後のぼかし処理でエラーが発生しました\n\nこの機能は使用しないでください", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            //INI書出し直前にウィンドウを非表示にするデリゲートを登録
            InterceptMouse.showhide = this.ShowWindow;
            // The delegates are assigned before SetHook, so hooks started from here can reach
            // ShowWindow and ScrolIcons.
            InterceptMouse.scrolIcon = this.ScrolIcons;
            //マウスフック開始
            InterceptMouse.SetHook();
            //キーボードフック開始
            InterceptKey.SetHook();
            //INI書出し直前にウィンドウを非表示にするデリゲートを登録
            InterceptKey.showhide = this.ShowWindow;

            //現在のディスプレイのスケール倍率を求める
            var dpi = PresentationSource.FromVisual(this);
            // FromVisual returns null when the window is not attached to a presentation source;
            // DPIscaleX/Y then keep whatever values they had.
            if (dpi != null)
            {
                //現在のディスプレイのスケール倍率を求める スケール倍率1.0=100%
                DPIscaleX = dpi.CompositionTarget.TransformToDevice.M11;
                // M11 and M22 are device pixels per device-independent unit, so a display at 150%
                // gives 1.5.
                DPIscaleY = dpi.CompositionTarget.TransformToDevice.M22;
            }
            //現在のウィンドウサイズを保持
            CopyWinXsize = this.Width;
            // Width and Height are in device-independent units, not the pixel units of
            // SCRwidth/SCRheight.
            CopyWinYsize = this.Height;

            //起動時自動実行。Run here, not in the constructor: each entry hides the launcher, and a
            // Hide before the first Show would keep the window, this handler and the hooks from starting.
            MakeAutoExeStart();
        }
        
        /// <summary>
        /// Reads the settings file again, not the loaded data, to get the skip flag, the pause
        /// length and AutoExeStart0–9. Each valid entry is launched in order, as if its button had
        /// been clicked.
        /// </summary>
        private void MakeAutoExeStart()
        {
            // The high bit (0x8000) is set while the key is held down at the moment of the call.
            ushort shiftKey = GetAsyncKeyState(KeyState.SHIFT);
            //SHIFTキーが押されているときは起動時自動実行を行わない
            if ((shiftKey & 0x8000) == 0x8000)
            {
                return;
            }
            //カレントディレクトリを実行ファイルのパスにする
            System.Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try
            {
                // This relative path resolves against the current directory set just above.
                if (System.IO.File.Exists(@"SolsavikLaunch.xml"))
                {
                    XmlDocument xmlDoc;
                    XmlNode xnode;
                    xmlDoc = new XmlDocument();
                    // With no resolver, the load does not fetch external DTDs or entities.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(@"SolsavikLaunch.xml");    //SolsavikLaunch.xmlを開く
                    XmlElement rootNode = xmlDoc.DocumentElement;   //ルートノードを取得

                    //いったんスキップかどうかのチェック
                    xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeSkip");
                    // A missing node makes SelectSingleNode return null, and reading InnerText
                    // then throws into the catch below, which shows the error and launches
                    // nothing.
                    if (xnode.InnerText.Length != 0 && xnode.InnerText == "1")
                    {
                        //スキップの場合は終了
                        return;
                    }

                    int AutoExeSpanTime = 250; //次の起動までの間隔 初期値250ms

                    //起動間隔の時間取得
                    xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeSpan");
                    if (xnode.InnerText.Length != 0)
                    {
                        // Non-numeric text throws into the catch. "3" gives 3000 ms; any value
                        // outside 1–4, such as "7" or "0", gives 250 ms.
                        int wktime = int.Parse(xnode.InnerText);
                        switch (wktime)
                        {
                            case 1: //500ms
                                AutoExeSpanTime = 500;
                                break;
                            case 2: //1000ms
                                AutoExeSpanTime = 1000;
                                break;
                            case 3: //3000ms
                                AutoExeSpanTime = 3000;
                                break;
                            case 4: //5000ms
                                AutoExeSpanTime = 5000;
                                break;
                            default: //250ms
                                AutoExeSpanTime = 250;
                                break;
                        }
                    }

                    int dmpi;
                    //開始の10個について
                    for (dmpi = 0; dmpi < 10; dmpi++)
                    {
                        // Entries are read from 0 to 9; a missing node throws and stops the
                        // remaining entries, though any already launched stay running.
                        xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeStart" + dmpi.ToString());
                        if (xnode.InnerText.Length != 0)
                        {
                            if (dmpi != 0) //間隔を空ける
                            {
                                // No pause comes before the first entry, so ten entries at 500 ms
                                // take 4.5 s of pauses in total.
                                System.Threading.Thread.Sleep(AutoExeSpanTime);
                            }

                            //設定文字列の2,4,6文字目を番号として取得
                            int intNum2 = System.Convert.ToInt32(xnode.InnerText[1]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                            // For a value like "[2,0,5]", characters 1, 3 and 5 give 2, 0 and 5.
                            // Text shorter than six characters throws an index error into the
                            // catch. A non-digit such as 'A' gives 17, fails the range check and
                            // is skipped.
                            int intNum3 = System.Convert.ToInt32(xnode.InnerText[3]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                            int intNum4 = System.Convert.ToInt32(xnode.InnerText[5]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                            //範囲チェック
                            if ((intNum2 >= 0 && intNum2 < 6) && (intNum3 >= 0 && intNum3 < 6) && (intNum4 >= 0 && intNum4 < 6))
                            {
                                // The indices are passed in the same order as data and the button
                                // arrays.
                                Btn_Click_Do(intNum2, intNum3, intNum4);
                            }
                        }
                    }



                }
                else
                {
                    // Unlike MakeAutoExeEnd, a missing file is reported to the user here.
                    MessageBox.Show($"起動時自動実行：\n設定ファイル「SolsavikLaunch.xml」が読み込めません", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            catch
            {
                // Any exception stops the remaining entries; entries already launched are not
                // undone.
                MessageBox.Show($"起動時自動実行：\n設定読み込み時に例外が発生しました", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Does the same Shift and skip checks as MakeAutoExeStart. If AutoExeClose is "1", it
        /// first closes running programs whose executable matches an AutoExeStart entry, then
        /// launches AutoExeEnd0–9 with the same pause. Every failure is silent.
        /// </summary>
        private void MakeAutoExeEnd()
        {
            ushort shiftKey = GetAsyncKeyState(KeyState.SHIFT);
            //SHIFTキーが押されているときは終了時自動終了を行わない
            if ((shiftKey & 0x8000) == 0x8000)
            {
                return;
            }
            //カレントディレクトリを実行ファイルのパスにする
            System.Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try
            {
                if (System.IO.File.Exists(@"SolsavikLaunch.xml"))
                {
                    XmlDocument xmlDoc;
                    XmlNode xnode;
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(@"SolsavikLaunch.xml");    //SolsavikLaunch.xmlを開く
                    XmlElement rootNode = xmlDoc.DocumentElement;   //ルートノードを取得

                    //いったんスキップかどうかのチェック
                    xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeSkip");
                    if (xnode.InnerText.Length != 0 && xnode.InnerText == "1")
                    {
                        //スキップの場合は終了
                        return;
                    }

                    //AUTOEXE閉じる
                    xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeClose");
                    if (xnode.InnerText.Length != 0 && xnode.InnerText == "1")
                    {
                        // The launcher's own process ID is kept so that it is never asked to close
                        // itself.
                        Process hThisProcess = Process.GetCurrentProcess();
                        int hThisProcessID = hThisProcess.Id;

                        int dmpk;
                        //開始の10個について
                        for (dmpk = 0; dmpk < 10; dmpk++)
                        {
                            xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeStart" + dmpk.ToString());
                            if (xnode.InnerText.Length != 0)
                            {
                                //設定文字列の2,4,6文字目を番号として取得
                                int intNum2 = System.Convert.ToInt32(xnode.InnerText[1]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                                int intNum3 = System.Convert.ToInt32(xnode.InnerText[3]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                                int intNum4 = System.Convert.ToInt32(xnode.InnerText[5]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                                //範囲チェック
                                if ((intNum2 >= 0 && intNum2 < 6) && (intNum3 >= 0 && intNum3 < 6) && (intNum4 >= 0 && intNum4 < 6))
                                {
                                    // This uses the in-memory entries, so data must already have
                                    // been read. Paths starting with "http", "SolsavikLaunch" or
                                    // "UWP", or ending in "explorer.exe", are not matched against
                                    // processes.
                                    Info info = data[intNum2, intNum3, intNum4];
                                    //情報を取得
                                    string wkpathstr = info.Path;

                                    //特殊ではないパスなら
                                    if (!wkpathstr.ToLower().StartsWith("http") && !wkpathstr.StartsWith("SolsavikLaunch") && !wkpathstr.StartsWith("UWP") && !wkpathstr.ToLower().EndsWith("explorer.exe"))
                                    {
                                        //フルパス再取得
                                        string fullpath = GetRealPath(wkpathstr);
                                        //ファイルがあればプロセス終了
                                        if (System.IO.File.Exists(fullpath))
                                        {
                                            //プロセス一覧取得
                                            System.Diagnostics.Process[] ps = System.Diagnostics.Process.GetProcesses();
                                            foreach (var pp in ps)
                                            {
                                                if (pp.Id != 0 && pp.Id != 4 && pp.Id != hThisProcessID)
                                                {
                                                    // MainModule throws Win32Exception for processes
                                                    // whose modules cannot be read; those are skipped.
                                                    // Other exceptions, such as a process exiting
                                                    // mid-check, reach the outer catch and silently end
                                                    // the whole routine.
                                                    try
                                                    {
                                                        //プロセスのパスと実行ファイルのパスが合うかで判断
                                                        if (fullpath.ToLower() == pp.MainModule.FileName.ToLower())
                                                        {
                                                            // This only asks the main window to close; a program
                                                            // that ignores it keeps running. Each match waits up
                                                            // to 1500 ms, so three matching processes can take
                                                            // 4.5 s.
                                                            pp.CloseMainWindow();
                                                            pp.WaitForExit(1500);
                                                        }
                                                    }
                                                    catch (System.ComponentModel.Win32Exception)
                                                    {
                                                        //例外は無視
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }


                    // The pause is read after the close step, so the close step itself never uses
                    // it.
                    int AutoExeSpanTime = 250; //次の起動までの間隔 初期値250ms

                    //起動間隔の時間取得
                    xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeSpan");
                    if (xnode.InnerText.Length != 0)
                    {
                        int wktime = int.Parse(xnode.InnerText);
                        switch (wktime)
                        {
                            case 1: //500ms
                                AutoExeSpanTime = 500;
                                break;
                            case 2: //1000ms
                                AutoExeSpanTime = 1000;
                                break;
                            case 3: //3000ms
                                AutoExeSpanTime = 3000;
                                break;
                            case 4: //5000ms
                                AutoExeSpanTime = 5000;
                                break;
                            default: //250ms
                                AutoExeSpanTime = 250;
                                break;
                        }
                    }

                    int dmpi;
                    //終了の10個について
                    for (dmpi = 0; dmpi < 10; dmpi++)
                    {
                        // AutoExeEnd entries are decoded and range-checked the same way as the
                        // start entries.
                        xnode = (XmlNode)rootNode.SelectSingleNode("//Setting/AutoExeEnd" + dmpi.ToString());
                        if (xnode.InnerText.Length != 0)
                        {
                            if (dmpi != 0) //間隔を空ける
                            {
                                System.Threading.Thread.Sleep(AutoExeSpanTime);
                            }
                            //設定文字列の2,4,6文字目を番号として取得
                            int intNum2 = System.Convert.ToInt32(xnode.InnerText[1]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                            int intNum3 = System.Convert.ToInt32(xnode.InnerText[3]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                            int intNum4 = System.Convert.ToInt32(xnode.InnerText[5]) - 48;    //char型はアスキーコード(数値)として扱われるので48を引く
                            //範囲チェック
                            if ((intNum2 >= 0 && intNum2 < 6) && (intNum3 >= 0 && intNum3 < 6) && (intNum4 >= 0 && intNum4 < 6))
                            {
                                // These launches happen after any close step, so a program listed
                                // in both lists can be closed first and then started again.
                                Btn_Click_Do(intNum2, intNum3, intNum4);
                            }
                        }
                    }



                }
                else
                {
                    // A missing file ends the routine without any message.
                    return;
                }
            }
            catch
            {
            }

        }
    }
}
