/*
 * Loads the launcher's XML settings from the executable's folder, creating the file on first run
 * by renaming the bundled default, and copies each value into window fields. Those fields (flags,
 * sizes, colour strings, gesture timing, hotkey targets) are shared with the rest of the partial
 * class. Reading a setting usually has three outcomes: a parsed value, a fallback default, or an
 * untouched field when the node is absent. The method also builds the window background from an
 * image or a video, can block for a start delay, and registers the hotkeys against WindowHandle.
 * The last of these registrations can stop the process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Xml;

namespace LordeNor
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Reads SolsavikLaunch.xml and applies every setting it handles, in file order:
        /// hotkeys, gesture and edge options, button size and colours, background, start delay,
        /// priority, then hotkey registration. Any exception not caught locally skips everything
        /// after it and shows one error box. Values assigned before the throw stay in effect.
        /// </summary>
        private void SetUpHotKey()
        {
            // Only some settings have their own try/catch. Any other Parse failure, for example
            // "abc" in HideEmptyButton, jumps straight to the outer catch, so none of the settings
            // below it are read.
            try
            {
                //設定ファイルの生成と設定
                XmlDocument xmld = new XmlDocument();

                // The relative names used later ("SolsavikLaunch.xml" in the exists check and the Load
                // call) resolve against the current directory. It is therefore pinned to the
                // executable's folder first; otherwise a shortcut with another working folder
                // would miss the file.
                Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // The file stores modifiers as hex digits, one digit position per key. This
                // variable collects the RegisterHotKey modifier flags that those digits translate
                // to.
                int HotKeyMod = 0;  //VALUE of MOD_ALT=0x0001, MOD_CONTROL=0x0002, MOD_SHIFT=0x0004, MOD_WIN=0x0008
                // A value of 0 means "do not register the launcher hotkey"; the registration step
                // further down tests for exactly that.
                int HotKeyVK = 0;       //VALUE of Back  8, Enter  13, or Kana  21

                // This second modifier/key pair is registered under HOTKEY_ID2. It is parsed the
                // same way as the launcher pair but falls back to CTRL instead of ALT.
                int HotKeyUIMod = 0;  //カーソル直下の文字列取得ホットキーの設定
                int HotKeyUIVK = 0;

                // This is an absolute path in the executable's folder. It refers to the same
                // folder the relative name "SolsavikLaunch.xml" reaches once the current directory
                // has been pinned above.
                String sfileNameDef = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunch_Def.xml";
                String sfileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunch.xml";

                // First run. The bundled default is renamed into place rather than copied, so it
                // is used up once SolsavikLaunch.xml exists.
                if (!File.Exists(sfileName))
                {
                    // If neither file exists there is nothing to start from, so the application is
                    // asked to shut down.
                    if (!File.Exists(sfileNameDef))
                    {
                        System.Windows.MessageBox.Show("設定ファイル SolsavikLaunch.xml が作成できません\nインストールが正常に行われていないようです"
                                                        + "\n\n終了します"
                                                                    , "SolsavikLaunch", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                        // Shutdown only requests the exit and does not leave this method. The
                        // return below is what keeps the rest of the setup from running.
                        System.Windows.Application.Current.Shutdown();
                        return;
                    }

                    // File.Move keeps the file's attributes. Clearing ReadOnly first leaves the
                    // renamed SolsavikLaunch.xml writable.
                    FileAttributes attr = File.GetAttributes(sfileNameDef);
                    if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(sfileNameDef, attr & ~FileAttributes.ReadOnly);
                    }
                    // Move throws if it fails, for example because of access rights. The outer
                    // catch then reports it and no settings are read.
                    File.Move(sfileNameDef, sfileName);

                    // This notice appears only on the run that creates the settings file.
                    System.Windows.MessageBox.Show("SolsavikLaunch の基本操作の説明は、\nタスクトレイ（通知領域）のアイコンを左クリックから、\nメニュー項目「簡易ヘルプ（基本操作のみ）」で表示されます", "初回起動時のお知らせ", System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);

                }
                else
                {
                    // On later runs a default file that has reappeared next to the executable is
                    // removed. File.Delete refuses read-only files, so that attribute is cleared
                    // first.
                    if (File.Exists(sfileNameDef))
                    {
                        FileAttributes attr = File.GetAttributes(sfileNameDef);
                        if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            File.SetAttributes(sfileNameDef, attr & ~FileAttributes.ReadOnly);
                        }
                        File.Delete(sfileNameDef);
                    }
                }

                // This is a second check through the same relative name that Load uses just below.
                // It ends the application instead of letting Load fail.
                if (!File.Exists("SolsavikLaunch.xml"))
                {
                    System.Windows.MessageBox.Show("設定ファイル SolsavikLaunch.xml が作成できません"
                                                    + "\n\n終了します"
                                                                , "SolsavikLaunch", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    System.Windows.Application.Current.Shutdown();
                    return;
                }

                // Load throws on malformed XML. The outer catch then reports it, and every field
                // keeps its earlier value.
                xmld.Load("SolsavikLaunch.xml");    //ここから設定ファイルの読み込み処理

                //設定ファイルなのでUTF-8のBOM付きで作成すること SJISは非対応
                XmlNode node1;  

                //起動用ホットキーの設定
                node1 = xmld.SelectSingleNode("//Setting/HotKeyMod");
                // The node text is hex digits such as "0101". Each of the positions 1, 10, 100 and
                // 1000 turns on one modifier. A parse error or a missing node both give ALT alone.
                if (node1 != null)
                {
                    try
                    {
                        // NumberStyles.HexNumber does not accept a "0x" prefix, so "0x0100" throws
                        // here and ends in the ALT fallback.
                        int int1 = Int32.Parse(node1.InnerText, System.Globalization.NumberStyles.HexNumber);
                        // Worked example: "1010" parses to 0x1010. Bits 0x10 and 0x1000 are set,
                        // so HotKeyMod = 2 | 8 = 10. Digits other than 0 and 1 are only tested for
                        // their low bit, so "3" acts like "1".
                        if ((int1 & 0x1) == 0x1) HotKeyMod |= 4;
                        if ((int1 & 0x10) == 0x10) HotKeyMod |= 2;
                        if ((int1 & 0x100) == 0x100) HotKeyMod |= 1;
                        if ((int1 & 0x1000) == 0x1000) HotKeyMod |= 8;
                    }
                    catch
                    {
                        HotKeyMod = 1; //エラーの場合は ALT単体とする
                    }
                }
                else
                {
                    HotKeyMod = 1; //未設定の場合は ALT単体とする
                }

                XmlNode node2 = xmld.SelectSingleNode("//Setting/HotKeyVK");
                if (node2 != null)
                {
                    try
                    {
                        // The key code is also hex, for example "0D" becomes 13.
                        HotKeyVK = Int32.Parse(node2.InnerText, System.Globalization.NumberStyles.HexNumber);
                        // Codes outside 8..254 become 0, for example "FF" (255) or "05". The
                        // launcher hotkey is then simply not registered.
                        if (HotKeyVK < 8 || HotKeyVK > 254)
                        {
                            HotKeyVK = 0;
                        }
                        //未設定や異常値の時は動作コード is 0 
                    }
                    catch
                    {
                        HotKeyVK = 0;
                    }
                }
                else
                {
                    HotKeyVK = 0;
                }


                //UI動作取得ホットキーの設定
                XmlNode node3 = xmld.SelectSingleNode("//Setting/HotKeyUIMod");
                // This is the same digit scheme as HotKeyMod, parsed as unsigned. A parse error or
                // a missing node gives CTRL.
                if (node3 != null)
                {
                    try
                    {
                        UInt32 UInt2 = UInt32.Parse(node3.InnerText, System.Globalization.NumberStyles.HexNumber);
                        if ((UInt2 & 0x1) == 0x1) HotKeyUIMod |= 4;
                        if ((UInt2 & 0x10) == 0x10) HotKeyUIMod |= 2;
                        if ((UInt2 & 0x100) == 0x100) HotKeyUIMod |= 1;
                        if ((UInt2 & 0x1000) == 0x1000) HotKeyUIMod |= 8;
                    }
                    catch
                    {
                        HotKeyUIMod = 2; //エラーの場合は CTRL単体とする
                    }
                }
                else
                {
                    HotKeyUIMod = 2; //未設定の場合は CTRL単体とする
                }

                XmlNode node4 = xmld.SelectSingleNode("//Setting/HotKeyUIVK");
                if (node4 != null)
                {
                    try
                    {
                        // Hex and the 8..254 range as for HotKeyVK. A result of 0 skips
                        // registering HOTKEY_ID2.
                        HotKeyUIVK = Int32.Parse(node4.InnerText, System.Globalization.NumberStyles.HexNumber);
                        if (HotKeyUIVK < 8 || HotKeyUIVK > 254)
                        {
                            HotKeyUIVK = 0;
                        }
                        //未設定や異常値の時は動作コード is 0 
                    }
                    catch
                    {
                        HotKeyUIVK = 0;
                    }
                }
                else
                {
                    HotKeyUIVK = 0;
                }

                // This value is decimal. Any non-zero number sets TransButtonFlag. Zero or a
                // missing node leaves the flag as it was; it is never set to false here.
                XmlNode node5 = xmld.SelectSingleNode("//Setting/HideEmptyButton");
                if (node5 != null)
                {
                    if ((Int32.Parse(node5.InnerText)) != 0)
                    {
                        TransButtonFlag = true;
                    }
                }

                XmlNode node6 = xmld.SelectSingleNode("//Setting/DoubleKeyDown");
                if (node6 != null)
                {
                    // The decimal value is stored without a range check.
                    DoubleKeyDown = Int32.Parse(node6.InnerText);
                }
                else
                {
                    DoubleKeyDown = 0;
                }

                XmlNode node7 = xmld.SelectSingleNode("//Setting/EdgeClick");
                if (node7 != null)
                {
                    // Hex, masked to the low 16 bits: "12345" gives 0x12345 & 0xFFFF = 0x2345.
                    // Text that is not hex throws into the outer catch, which skips all later
                    // settings.
                    SCRedgeFlag = UInt32.Parse(node7.InnerText, System.Globalization.NumberStyles.HexNumber) & 0xFFFF;
                    //UIコードが異常値の場合動作しなくする方針
                }
                else
                {
                    SCRedgeFlag = 0x0;
                }

                XmlNode node8 = xmld.SelectSingleNode("//Setting/EdgeDisable");
                // Only the exact text "1" counts. Any other value, or a missing node, leaves
                // EdgeDisableFlag untouched.
                if ((node8 != null) && (node8.InnerText == "1"))
                {
                    EdgeDisableFlag = true;
                }


                XmlNode node9 = xmld.SelectSingleNode("//Setting/MouseGesture");
                if (node9 != null)
                {
                    // The comparison is exact string equality, so " 1" with a space falls through
                    // to 0. A missing node leaves MouseGestureFlag at its prior value.
                    if (node9.InnerText == "1")
                    {
                        MouseGestureFlag = 1;
                    }
                    else if (node9.InnerText == "2")
                    {
                        MouseGestureFlag = 2;
                    }
                    else if (node9.InnerText == "3")
                    {
                        MouseGestureFlag = 3;
                    }
                    else if (node9.InnerText == "4")
                    {
                        MouseGestureFlag = 4;
                    }
                    else if (node9.InnerText == "5")
                    {
                        MouseGestureFlag = 5;
                    }
                    else
                    {
                        MouseGestureFlag = 0;
                    }
                }

                XmlNode nodeMG = xmld.SelectSingleNode("//Setting/MouseGestureTime");
                if (nodeMG != null)
                {
                    // The index 0..6 selects a duration in milliseconds, for example "2" gives
                    // 500. Unknown text and a missing node both give 1000.
                    if (nodeMG.InnerText == "0")
                    {
                        MouseGestureSpan = 250;
                    }
                    else if (nodeMG.InnerText == "1")
                    {
                        MouseGestureSpan = 350;
                    }
                    else if (nodeMG.InnerText == "2")
                    {
                        MouseGestureSpan = 500;
                    }
                    else if (nodeMG.InnerText == "3")
                    {
                        MouseGestureSpan = 750;
                    }
                    else if (nodeMG.InnerText == "4")
                    {
                        MouseGestureSpan = 1000;
                    }
                    else if (nodeMG.InnerText == "5")
                    {
                        MouseGestureSpan = 1250;
                    }
                    else if (nodeMG.InnerText == "6")
                    {
                        MouseGestureSpan = 1500;
                    }
                    else
                    {
                        MouseGestureSpan = 1000;    //記載がないのは 1000msの扱い デフォルト値
                    }
                }
                else
                {
                    MouseGestureSpan = 1000;
                }

                XmlNode nodeAHW = xmld.SelectSingleNode("//Setting/AutoHideWin");
                // Only "1" sets the flag, and nothing here ever clears it.
                if ((nodeAHW != null) && (nodeAHW.InnerText == "1"))
                {
                    AutoHideWinFlag = true;
                }

                XmlNode nodeTP = xmld.SelectSingleNode("//Setting/ShowWinAfterExecute");
                if (nodeTP != null)
                {
                    // "1" sets pause only. "2" sets pause and also the no-topmost variant. Other
                    // values change neither flag.
                    if (nodeTP.InnerText == "1")
                    {
                        TopMostPauseFlag = true;
                    }
                    else if (nodeTP.InnerText == "2")
                    {
                        TopMostPauseFlag = true;
                        TopMostPauseNoTopMostFlag = true;
                    }
                }


                // This must run before BigButton can resize the window, so that OrgHeight and
                // OrgWidth keep the size defined in XAML.
                OrgHeight = this.Height;    //メイン画面大きさは標準のhight
                OrgWidth = this.Width;      //メイン画面大きさは標準のwidth
                // FindName returns null if the XAML has no P1_Btn00. The next line then throws
                // into the outer catch, which skips every setting after this point.
                Button Button1C = (Button)this.FindName("P1_Btn00");
                // The button's normal height, brush and border are captured here so they can be
                // restored later.
                SmallButtonSize = Button1C.Height;
                OrgBtnBurush = Button1C.Background;
                OrgBorderBurush = Button1C.BorderBrush;

                // BigButtonTxt is read before BigButton because the BigButton case consults
                // AddBtnTxtFlag to add room for text.
                XmlNode node6a = xmld.SelectSingleNode("//Setting/BigButtonTxt");
                if (node6a != null)
                {
                    if (node6a.InnerText == "1")
                    {
                        AddBtnTxtFlag = true;
                    }
                    else
                    {
                        AddBtnTxtFlag = false;
                    }
                }
                else
                {
                    AddBtnTxtFlag = false;
                }

                XmlNode node6b = xmld.SelectSingleNode("//Setting/BigButton");
                if (node6b != null)
                {
                    // Only 1 has an effect. Any other number leaves BigButtonFlag unchanged, while
                    // a missing node clears it.
                    switch (Int32.Parse(node6b.InnerText))
                    {
                        case 1:
                            //ボタンを96px大きくして表示する
                            BigButtonFlag = true;
                            // With the text option the window becomes 288 + 96 = 384 on each side.
                            this.Height = 288.0;
                            this.Width = 288.0;
                            if (AddBtnTxtFlag)
                            {
                                this.Height += 96.0;
                                this.Width += 96.0;
                            }
                            break;
                    }
                }
                else BigButtonFlag = false;

                int intBBE;
                XmlNode node6f = xmld.SelectSingleNode("//Setting/BigButtonEffect");
                if (node6f != null)
                {
                    intBBE = Int32.Parse(node6f.InnerText);
                    // Only 1..7 are accepted. Other numbers, including 0, leave both
                    // BigButtonEffectFlag and BigButtonEffectType as they were.
                    switch (intBBE)
                    {
                        case 1: //スケールダウン
                        case 2: //スケールアップ
                        case 3: //スケールアップ2
                        case 4: //左向スケールダウン
                        case 5: //左向スケールアップ
                        case 6: //左向スケールアップ２
                        case 7: //左向スケールアップ３方向
                            BigButtonEffectFlag = true; //上記処理
                            BigButtonEffectType = intBBE;
                            break;
                    }
                }
                else BigButtonEffectFlag = false;

                XmlNode nodeBc = xmld.SelectSingleNode("//Setting/ButtonBGColor");
                if (nodeBc != null)
                {
                    // Only nine-character "#AARRGGBB" strings are kept, for example "#80FF0000".
                    // "#FF0000" is seven characters, so it falls back to "0", the marker for the
                    // default colours. The digits after '#' are not checked here.
                    if (nodeBc.InnerText.Length == 9 && nodeBc.InnerText[0] == '#')
                    {
                        BGcolor = nodeBc.InnerText;
                    }
                    else
                    {
                        BGcolor = "0";  //デフォルトパターン
                    }
                }
                else
                {
                    BGcolor = "0";      //デフォルトパターン
                }

                XmlNode nodeTextC = xmld.SelectSingleNode("//Setting/ButtonTextColor");
                if (nodeTextC != null)
                {
                    // Same nine-character '#' rule as ButtonBGColor, with "0" for the default.
                    if (nodeTextC.InnerText.Length == 9 && nodeTextC.InnerText[0] == '#')
                    {
                        ButtonTextColor = nodeTextC.InnerText;
                    }
                    else
                    {
                        ButtonTextColor = "0";  //デフォルトパターン
                    }
                }
                else
                {
                    ButtonTextColor = "0";      //デフォルトパターン
                }

                XmlNode nodeTextBGC = xmld.SelectSingleNode("//Setting/ButtonTextBGColor");
                if (nodeTextBGC != null)
                {
                    // Same nine-character '#' rule, with "0" for the default.
                    if (nodeTextBGC.InnerText.Length == 9 && nodeTextBGC.InnerText[0] == '#')
                    {
                        ButtonTextBGColor = nodeTextBGC.InnerText;
                    }
                    else
                    {
                        ButtonTextBGColor = "0";  //デフォルトパターン
                    }
                }
                else
                {
                    ButtonTextBGColor = "0";      //デフォルトパターン
                }


                XmlNode nodeTP2 = xmld.SelectSingleNode("//Setting/ButtonBGColorTP");
                if (nodeTP2 != null)
                {
                    // Only the exact text "1" enables it. Anything else, or a missing node, turns
                    // it off.
                    if (nodeTP2.InnerText == "1")
                    {
                        BGcolorTPflag = true;
                    }
                    else
                    {
                        BGcolorTPflag = false;  //デフォルトパターン
                    }
                }
                else
                {
                    BGcolorTPflag = false;      //デフォルトパターン
                }

                XmlNode nodeBoder = xmld.SelectSingleNode("//Setting/ButtonBorderColor");
                if (nodeBoder != null)
                {
                    // Same nine-character '#' rule, with "0" for the default.
                    if (nodeBoder.InnerText.Length == 9 && nodeBoder.InnerText[0] == '#')
                    {
                        BorderColor = nodeBoder.InnerText;
                    }
                    else
                    {
                        BorderColor = "0";  //デフォルトパターン
                    }
                }
                else
                {
                    BorderColor = "0";      //デフォルトパターン
                }

                // The file stores transparency in percent, and this converts it to opacity. It
                // must be read before the background below, because the image and video brushes
                // take ButtonBGOpacity.
                XmlNode nodeBGO = xmld.SelectSingleNode("//Setting/ButtonBGOpacity");
                if (nodeBGO != null)
                {
                    if (nodeBGO.InnerText.Length == 0)
                    {
                        ButtonBGOpacity = 1.0;
                    }
                    else
                    {
                        // Worked example: "30" gives (100 - 30) / 100 = 0.7. "150" gives -0.5,
                        // which is out of range, so opacity becomes 1.0. Non-numeric text throws
                        // into the outer catch.
                        double dbl1 = ((100.0 - Double.Parse(nodeBGO.InnerText)) / 100.0);
                        if (dbl1 <= 1.0 && dbl1 >= 0.0)
                        {
                            ButtonBGOpacity = dbl1;
                        }
                        else
                        {
                            ButtonBGOpacity = 1.0;  //予約値
                        }
                    }
                }
                else
                {
                    ButtonBGOpacity = 1.0;      //予約値
                }

                XmlNode node7aw = xmld.SelectSingleNode("//Setting/BackgroundPNG");
                if (node7aw != null)
                {
                    // The text is decimal. Empty text throws into the outer catch, which skips the
                    // rest of the settings.
                    int intBackgroundPNGnum = Int32.Parse(node7aw.InnerText);
                    // Values 1..8 select image SolsavikLaunchBGI<n>.png. A value of 9 follows the
                    // page, using curPage + 1. Values 10..17 select video SolsavikLaunchBGV<n-9>. A
                    // value of 18 lets FindNextMov choose the video number. All other numbers turn
                    // the background off.
                    if (intBackgroundPNGnum >= 1 && intBackgroundPNGnum <= 9)
                    {   //PNG画像背景表示
                        // The number is stored even if the image file turns out to be missing. In
                        // that case Background keeps its XAML value.
                        BackgroundPNGnum = intBackgroundPNGnum;
                        string backradPictPath = "";
                        if (intBackgroundPNGnum != 9)
                        {
                            backradPictPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGI" + (intBackgroundPNGnum).ToString() + ".png";
                        }
                        else
                        {
                            // With curPage at 0 this loads SolsavikLaunchBGI1.png.
                            backradPictPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGI" + (curPage + 1).ToString() + ".png";
                        }

                        if (File.Exists(backradPictPath))
                        {
                            try
                            { // ImageBrush ブラシを生成
                                ImageBrush ibrash = new ImageBrush();
                                // The absolute Uri points at the local file. Any load error is
                                // shown in a message box and leaves the background as it was.
                                ibrash.ImageSource = new BitmapImage(new Uri(backradPictPath, UriKind.Absolute));
                                ibrash.Opacity = ButtonBGOpacity;    // 透過度の指定など
                                ibrash.Stretch = Stretch.UniformToFill;   // 画像のサイズ調整
                                this.Background = ibrash;
                            }
                            catch (Exception IOx)
                            {
                                System.Windows.MessageBox.Show("背景画像設定時例外発生: " + IOx.Message, "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            }
                        }
                    }
                    else if (intBackgroundPNGnum >= 10 && intBackgroundPNGnum <= 18)
                    {   //動画背景表示
                        BackgroundPNGnum = intBackgroundPNGnum;
                        // Worked example: 12 maps to SolsavikLaunchBGV3. The extension is added
                        // below.
                        string backradPictPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGV" + (intBackgroundPNGnum - 9).ToString();
                        if (intBackgroundPNGnum == 18)
                        {   //ページ連動
                            // For 18 the video number comes from FindNextMov(OrgCurMovNum) instead
                            // of from the setting.
                            backradPictPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGV" + FindNextMov(OrgCurMovNum).ToString();
                        }

                        // Extensions are tried in the order mp4, wmv, mpg, avi. If none exists,
                        // the path ends in .avi and the check below fails.
                        string backradMOVpath = backradPictPath + ".mp4";
                        if (!(File.Exists(backradMOVpath)))
                        {
                            backradMOVpath = backradPictPath + ".wmv";
                            if (!(File.Exists(backradMOVpath)))
                            {
                                backradMOVpath = backradPictPath + ".mpg";
                                if (!(File.Exists(backradMOVpath)))
                                {
                                    backradMOVpath = backradPictPath + ".avi";
                                }
                            }
                        }

                        if (File.Exists(backradMOVpath))
                        {
                            try
                            {
                                // The MediaElement is never placed in the visual tree. It is shown
                                // only through the VisualBrush that becomes the window background.
                                McMediaElement = new MediaElement();
                                McMediaElement.Source = new Uri(backradMOVpath, UriKind.Absolute);
                                McMediaElement.IsMuted = false;
                                // When playback ends, the mouse hook is removed, SettingUpdateMov
                                // runs, and then the hook is set again. That order keeps the hook
                                // off while the replacement is made.
                                McMediaElement.MediaEnded += (sender, e) =>
                                {
                                    InterceptMouse.UnhookWindowsHookEx();  //マウスフック解除 
                                    SettingUpdateMov();     //背景動画ファイル置き換え
                                    InterceptMouse.SetHook();      //マウスフック再設定;
                                };

                                VisualBrush vbrash = new VisualBrush();
                                vbrash.Visual = McMediaElement;
                                vbrash.Opacity = ButtonBGOpacity;    // 透過度の指定など
                                vbrash.Stretch = Stretch.UniformToFill;   // 画像のサイズ調整
                                this.Background = vbrash;
                            }
                            catch (System.ComponentModel.Win32Exception IOx)
                            {
                                System.Windows.MessageBox.Show("背景動画設定時例外発生: " + IOx.Message, "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            // A video number was chosen but no file with a known extension exists,
                            // so the background is cleared instead of keeping the XAML one.
                            this.Background = null; //見つからないので表示なし
                        }
                    }
                    else
                    {
                        // Any other number, 0 included, means no background image or video.
                        BackgroundPNGnum = 0;
                    }
                }
                else
                {
                    BackgroundPNGnum = 0;
                }


                XmlNode node9UI = xmld.SelectSingleNode("//Setting/UIcopymode");
                // A missing UIcopymode node, as in files from older versions, means mode 0, the
                // template's default.
                UIcopymodeNum = (node9UI != null) ? Int32.Parse(node9UI.InnerText) : 0; //エラーあっても既定値のはずなので該当ユーザーは設定変更するはず(しろよ)


                // The tray tooltip tells the user the app is waiting. It is replaced right after
                // the delay below.
                if (notifyIcon != null)
                    notifyIcon.Text = "SolsavikLaunch起動待機中\nお待ちください";

                //起動待機処理

                ushort shiftkey = GetAsyncKeyState(KeyState.SHIFT);  //シフトキーが押されていたら待機しない
                // The delay is in seconds, from 1 to 180. It is skipped when GetAsyncKeyState
                // reports Shift held, which the high bit 0x8000 indicates. Thread.Sleep blocks
                // this thread for the whole wait, so "30" stalls 30000 ms.
                XmlNode node10W = xmld.SelectSingleNode("//Setting/DelayTime");
                if (node10W != null)
                {
                    DelayCount = Int32.Parse(node10W.InnerText);
                    if (DelayCount > 0 && DelayCount <= 180
                        && (shiftkey & 0x8000) != 0x8000)
                    {
                        System.Threading.Thread.Sleep(DelayCount * 1000);
                    }
                }


                if (notifyIcon != null)
                {
                    // The final tooltip shows whether the process runs with administrator rights.
                    if (IsAdministrator)
                    {
                        notifyIcon.Text = "SolsavikLaunch\n[管理者権限]";
                    }
                    else
                    {
                        notifyIcon.Text = "SolsavikLaunch";
                    }
                }


                // Only a value of exactly 1 triggers the two SetLowPriorityIOMem calls on this
                // process. Any exception here, including a parse error, is swallowed so the rest
                // of the setup continues.
                XmlNode node11 = xmld.SelectSingleNode("//Setting/FixIOMEMprio");
                if (node11 != null)
                {
                    try
                    {
                        if (node11.InnerText.Length != 0)
                        {
                            if (Int32.Parse(node11.InnerText) == 1)
                            {
                                Process prc1 = Process.GetCurrentProcess();
                                SetLowPriorityIOMem(prc1.Id, true, 2);  //I/O優先度を調整 ターゲットIDでSET-INで対象プロセスID入力 最終パラメータは2
                                SetLowPriorityIOMem(prc1.Id, false, 5); //I/O優先度を調整 ターゲットIDでSET-INで対象プロセスID入力 最終パラメータは5
                            }
                        }
                    }
                    catch { }
                }

                //フックの登録（ホットキー）
                if (HotKeyVK != 0)
                {
                    // RegisterHotKey returns 0 when it fails, for example when the key combination
                    // is already taken.
                    int intret1 = RegisterHotKey(WindowHandle, HOTKEY_ID1, HotKeyMod, HotKeyVK);
                    if (intret1 == 0)
                    {
                        MessageBoxResult msg1 = System.Windows.MessageBox.Show("ランチャーウィンドウ表示用ホットキーの登録に失敗しました"
                                                                                + "\n\n指定ホットキーが他のアプリケーションで設定済みの可能性があります"
                                                                                + "\n\nこのまま当アプリケーションを起動しますか？"
                                                                     , "エラー", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
                        // Answering No stops the launcher: the mutex is released, the main window
                        // is asked to close, and after a 2 s wait the process is killed if it is
                        // still running.
                        if (msg1 == MessageBoxResult.No)
                        {   //起動動作はしないで停止

                            try     //mutexを解除アプリケーションを終了
                            {
                                // Errors from releasing or closing the mutex are ignored so the
                                // shutdown steps still run.
                                mutex.ReleaseMutex();
                                mutex.Close();
                            }
                            catch { }

                            System.Diagnostics.Process myProcess1 = System.Diagnostics.Process.GetCurrentProcess();
                            // CloseMainWindow only posts a close request. The sleep gives it time
                            // to take effect before HasExited is checked.
                            myProcess1.CloseMainWindow();

                            System.Threading.Thread.Sleep(2000);

                            if (myProcess1.HasExited == false)
                            {
                                myProcess1.Kill();
                            }
                            return; //処理停止
                        }
                    }
                }

                if (HotKeyUIVK != 0)
                {
                    // A failure here only produces a warning, and startup continues without the
                    // HOTKEY_ID2 key.
                    int intret2 = RegisterHotKey(WindowHandle, HOTKEY_ID2, HotKeyUIMod, HotKeyUIVK);
                    if (intret2 == 0)
                    {
                        //ホットキーが登録失敗してもアプリケーション起動で問題はない
                        System.Windows.MessageBox.Show("カーソル直下文字列取得用ホットキーの登録に失敗しました"
                                                            + "\n\n指定ホットキーが他のアプリケーションで設定済みの可能性があります"
                                                    , "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    }
                }

                //直接実行ホットキーの設定
                XmlNode nodeExeS = xmld.SelectSingleNode("//Setting/DirectExeHotKeySkip");
                // A missing DirectExeHotKeySkip node counts as "0". A value of "1" skips all
                // direct-launch hotkeys.
                if ((nodeExeS != null) && (nodeExeS.InnerText.Length != 0) && (nodeExeS.InnerText == "1"))
                {
                    // Returning here skips only the direct-launch hotkeys. Every setting above has
                    // already been applied.
                    return; //戻る
                }

                // There are 30 slots, 0..29. Slot i uses the nodes DirectExeHotKeyMod<i>,
                // DirectExeHotKeyVK<i> and DirectExeHotKeyTarget<i>, the hotkey id HOTKEY_EXE_ID0
                // + i, and the field HotKeyExeStr<i>.
                for (int i1 = 0; i1 < 30; i1++)
                {
                    {
                        XmlNode node30 = null;  //読み込み用
                        XmlNode node31 = null;  //読み込み用
                        XmlNode node32 = null;  //読み込み用
                        node30 = xmld.SelectSingleNode("//Setting/DirectExeHotKeyMod" + (i1).ToString());
                        node31 = xmld.SelectSingleNode("//Setting/DirectExeHotKeyVK" + (i1).ToString());
                        node32 = xmld.SelectSingleNode("//Setting/DirectExeHotKeyTarget" + (i1).ToString());
                        int HotKeyExeMod0 = 0;

                        if (node30 != null)
                        {
                            try
                            {
                                int int1 = Int32.Parse(node30.InnerText, System.Globalization.NumberStyles.HexNumber);
                                // The text "0" marks an unused slot. A non-zero value without any
                                // of the four digit positions, such as "2", still goes on with a
                                // modifier of 0.
                                if (int1 == 0)
                                {
                                    continue;   //何も入力していないので次へ（このチェックは不正入力させないため動作する）
                                }

                                if ((int1 & 0x1) == 0x1) HotKeyExeMod0 |= 4;
                                if ((int1 & 0x10) == 0x10) HotKeyExeMod0 |= 2;
                                if ((int1 & 0x100) == 0x100) HotKeyExeMod0 |= 1;
                                if ((int1 & 0x1000) == 0x1000) HotKeyExeMod0 |= 8;
                            }
                            catch
                            {
                                continue;   //どのみちエラーになるので次へ
                            }

                            int HotKeyExeVK0 = 0;

                            if (node31 != null)
                            {
                                try
                                {
                                    // Convert.ToInt32 with base 16 accepts an optional "0x"
                                    // prefix, unlike Int32.Parse with HexNumber above. The
                                    // accepted range here is 8..255.
                                    HotKeyExeVK0 = System.Convert.ToInt32(node31.InnerText, 16);
                                    if (HotKeyExeVK0 < 8 || HotKeyExeVK0 > 255)
                                    {
                                        continue;   //0～7と0x100以上は認めない
                                    }
                                }
                                catch
                                {
                                    continue;   //どのみちエラーになるので次へ
                                }

                                // A missing or empty target silently skips the slot, so no hotkey
                                // is registered without something to launch.
                                if (node32 != null)
                                {
                                    if (node32.InnerText.Length != 0)
                                    {
                                        // The target text is stored in the field for this slot
                                        // before the slot's hotkey is registered.
                                        switch (i1)
                                        {
                                            case 0: HotKeyExeStr0 = node32.InnerText; break;
                                            case 1: HotKeyExeStr1 = node32.InnerText; break;
                                            case 2: HotKeyExeStr2 = node32.InnerText; break;
                                            case 3: HotKeyExeStr3 = node32.InnerText; break;
                                            case 4: HotKeyExeStr4 = node32.InnerText; break;
                                            case 5: HotKeyExeStr5 = node32.InnerText; break;
                                            case 6: HotKeyExeStr6 = node32.InnerText; break;
                                            case 7: HotKeyExeStr7 = node32.InnerText; break;
                                            case 8: HotKeyExeStr8 = node32.InnerText; break;
                                            case 9: HotKeyExeStr9 = node32.InnerText; break;
                                            case 10: HotKeyExeStr10 = node32.InnerText; break;
                                            case 11: HotKeyExeStr11 = node32.InnerText; break;
                                            case 12: HotKeyExeStr12 = node32.InnerText; break;
                                            case 13: HotKeyExeStr13 = node32.InnerText; break;
                                            case 14: HotKeyExeStr14 = node32.InnerText; break;
                                            case 15: HotKeyExeStr15 = node32.InnerText; break;
                                            case 16: HotKeyExeStr16 = node32.InnerText; break;
                                            case 17: HotKeyExeStr17 = node32.InnerText; break;
                                            case 18: HotKeyExeStr18 = node32.InnerText; break;
                                            case 19: HotKeyExeStr19 = node32.InnerText; break;
                                            case 20: HotKeyExeStr20 = node32.InnerText; break;
                                            case 21: HotKeyExeStr21 = node32.InnerText; break;
                                            case 22: HotKeyExeStr22 = node32.InnerText; break;
                                            case 23: HotKeyExeStr23 = node32.InnerText; break;
                                            case 24: HotKeyExeStr24 = node32.InnerText; break;
                                            case 25: HotKeyExeStr25 = node32.InnerText; break;
                                            case 26: HotKeyExeStr26 = node32.InnerText; break;
                                            case 27: HotKeyExeStr27 = node32.InnerText; break;
                                            case 28: HotKeyExeStr28 = node32.InnerText; break;
                                            case 29: HotKeyExeStr29 = node32.InnerText; break;
                                        }

                                        //フックの登録（直接実行ホットキー）
                                        int intret3 = RegisterHotKey(WindowHandle, (HOTKEY_EXE_ID0 + i1), HotKeyExeMod0, HotKeyExeVK0);
                                    }
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type and stack trace. Hotkeys that come
                // after the failing setting are not registered.
                System.Windows.MessageBox.Show("設定ファイル「SolsavikLaunch.xml」の設定内容読み込み時に例外が発生しました"
                    + "\n設定内容読み込みをスキップします"
                    + "\n設定内容の修正あるいは初期化を行ってください"
                    + "\n\n例外：" + ex.ToString()
                    , "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
