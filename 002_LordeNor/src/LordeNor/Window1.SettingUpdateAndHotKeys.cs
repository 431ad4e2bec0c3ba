/*
 * Reads launcher settings from SolsavikLaunch.xml in the executable's folder into window fields,
 * then applies them: window size, hover handlers on the grid buttons, an image or video
 * background, and re-registration of two global hotkeys.
 * ComponentDispatcher_ThreadPreprocessMessage reacts to WM_HOTKEY messages. One id toggles the
 * launcher at the cursor, a second copies or captures the UI element under the cursor, and ids
 * 1088 to 1117 run a grid button named by a stored string. Video backgrounds are chained through
 * MediaEnded, where SettingUpdateMov and FindNextMov load the next clip and share BackgroundPNGnum
 * and OrgCurMovNum. Window_Closed releases the mutex, hotkeys, hooks and tray icon unless
 * FisishSettinged is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Automation;
using System.Reflection;

using System.Threading;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Xml;
using System.Windows.Media.Animation;
using System.Management;
using System.Windows.Threading;

namespace LordeNor
{
	public partial class Window1 : Window
	{
        // 設定記憶XMLファイルから情報を読み取る
        private void SettingUpdate()
        {
            // Every node is read in file order inside one try block, so each call rereads the
            // whole file. If int.Parse or anything else throws on one node, the error box appears
            // and all later nodes are skipped. Fields set before the failure keep their new
            // values. The unregister and register calls at the end are never reached, so the
            // earlier hotkeys stay in force.
            XmlDocument              settingxml;            // 設定記憶XMLファイル
            int                      new_hotkeymod = 0;     // WIN/SHIFT/CTRL/ALT設定
            int                      new_hotkeyvk = 0;      // キーコード
            int                      new_UIhotkeymod = 0;   // WIN/SHIFT/CTRL/ALT設定
            int                      new_UIhotkeyvk = 0;    // キーコード
            // Scratch values that collect the converted modifier bits, so the raw number is tested
            // in full before it is overwritten.
            int                      tmphotkeymod;
            int                      tmpUIhotkeymod;

            XmlNode                  setXmlNode;            // コンフィグファイル設定項目XMLノード

            // The try first points the process's current directory at the executable's folder, so
            // the relative name SolsavikLaunch.xml resolves there whatever the start directory;
            // the change is process-wide and affects every later relative path.
            try
            {
                // CurrentDirectoryにEXEのあるフォルダを設定
                Environment.CurrentDirectory = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );

                // ExpandWinRate is reset to 1.0 on every reload, before the file check, so it
                // holds 1.0 whether or not the settings file exists.
                ExpandWinRate = 1.0;

                settingxml = new XmlDocument();
                // When the file is missing, only the two hotkey locals get defaults in the else
                // branch; every other field keeps whatever value it already had.
                if ( System.IO.File.Exists( "SolsavikLaunch.xml" ) )
                {
                    // Load throws on malformed XML, which lands in the outer catch before any
                    // setting node has been read.
                    settingxml.Load( "SolsavikLaunch.xml" );

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/HotKeyMod" );
                    // The XPath //Setting/HotKeyMod matches the first HotKeyMod child of a Setting
                    // element at any depth; if several match, only the first is used.
                    if ( setXmlNode != null )
                    {
                        // The text is parsed as hexadecimal, and only the lowest bit of each of
                        // the four hex digits is tested. Each set digit becomes one flag bit:
                        // 0x0001 to 0x04, 0x0010 to 0x02, 0x0100 to 0x01, 0x1000 to 0x08. For
                        // example, "1100" parses to 0x1100 and yields 0x01 | 0x08 = 0x09. Other
                        // bits, such as 0x0002, are dropped, and a "0x" prefix makes the parse
                        // throw.
                        new_hotkeymod = int.Parse( setXmlNode.InnerText, System.Globalization.NumberStyles.HexNumber );
                        tmphotkeymod = 0;
                        if ( ( new_hotkeymod & 0x0001 ) == 0x0001 ){tmphotkeymod |= 0x04;}
                        if ( ( new_hotkeymod & 0x0010 ) == 0x0010 ){tmphotkeymod |= 0x02;}
                        if ( ( new_hotkeymod & 0x0100 ) == 0x0100 ){tmphotkeymod |= 0x01;}
                        if ( ( new_hotkeymod & 0x1000 ) == 0x1000 ){tmphotkeymod |= 0x08;}
                        new_hotkeymod = tmphotkeymod;
                    }
                    else
                    {
                        // The default is already in converted flag form and does not go through
                        // the bit mapping above.
                        new_hotkeymod = 0x01;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/HotKeyVK" );
                    if ( setXmlNode != null )
                    {
                        // Parsed as hexadecimal, so "4C" is 0x4C. A value below 0x08 or above 0xFE
                        // is replaced by 0, and 0 means the launcher hotkey is unregistered below
                        // and not registered again.
                        new_hotkeyvk = int.Parse( setXmlNode.InnerText, System.Globalization.NumberStyles.HexNumber );
                        if ( ( new_hotkeyvk < 0x08 )||( new_hotkeyvk > 0xfe ) ){new_hotkeyvk = 0x00;}
                    }
                    else
                    {
                        // A missing HotKeyVK gives 0, which leaves the launcher hotkey off after
                        // the re-registration step.
                        new_hotkeyvk = 0x00;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/HotKeyUIMod" );
                    if ( setXmlNode != null )
                    {
                        // Same digit-to-bit mapping as HotKeyMod, so "0010" gives 0x02 and "1001"
                        // gives 0x04 | 0x08 = 0x0C.
                        new_UIhotkeymod = int.Parse( setXmlNode.InnerText, System.Globalization.NumberStyles.HexNumber );
                        tmpUIhotkeymod = 0;
                        if ( ( new_UIhotkeymod & 0x0001 ) == 0x0001 ){tmpUIhotkeymod |= 0x04;}
                        if ( ( new_UIhotkeymod & 0x0010 ) == 0x0010 ){tmpUIhotkeymod |= 0x02;}
                        if ( ( new_UIhotkeymod & 0x0100 ) == 0x0100 ){tmpUIhotkeymod |= 0x01;}
                        if ( ( new_UIhotkeymod & 0x1000 ) == 0x1000 ){tmpUIhotkeymod |= 0x08;}
                        new_UIhotkeymod = tmpUIhotkeymod;
                    }
                    else
                    {
                        // Default already in converted form, like the 0x01 default used for the
                        // launcher hotkey.
                        new_UIhotkeymod = 0x02;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/HotKeyUIVK" );
                    if ( setXmlNode != null )
                    {
                        // Same 0x08 to 0xFE range check as HotKeyVK; 0 leaves the second hotkey
                        // unregistered.
                        new_UIhotkeyvk = int.Parse( setXmlNode.InnerText, System.Globalization.NumberStyles.HexNumber );
                        if ( ( new_UIhotkeyvk < 0x08 )||( new_UIhotkeyvk > 0xfe ) ){new_UIhotkeyvk = 0x00;}
                    }
                    else
                    {
                        new_UIhotkeyvk = 0x00;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/HideEmptyButton" );
                    // Any nonzero integer turns TransButtonFlag on, so "2" counts as on, and
                    // non-numeric text throws into the outer catch. A missing node leaves
                    // TransButtonFlag unchanged, unlike most flags below, which are cleared.
                    if ( setXmlNode != null )
                    {
                        if ( int.Parse( setXmlNode.InnerText ) != 0 )
                        {
                            TransButtonFlag = true;
                        }
                        else
                        {
                            TransButtonFlag = false;
                        }
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/DoubleKeyDown" );
                    if ( setXmlNode != null )
                    {
                        // Stored as a plain decimal integer with no range check; set to 0 when the
                        // node is missing.
                        DoubleKeyDown = int.Parse( setXmlNode.InnerText );
                    }
                    else
                    {
                        DoubleKeyDown = 0;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/EdgeClick" );
                    if ( setXmlNode != null )
                    {
                        // Parsed as hexadecimal and masked to the low 16 bits, so "12345" becomes
                        // 0x2345. Text with a sign or non-hex characters throws into the outer
                        // catch.
                        SCRedgeFlag = System.UInt32.Parse( setXmlNode.InnerText, System.Globalization.NumberStyles.HexNumber ) & 0x0000ffff;
                    }
                    else
                    {
                        SCRedgeFlag = 0x00000000;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/EdgeDisable" );
                    if ( setXmlNode != null )
                    {
                        // Only the exact text "1" counts as on, here and in the other string
                        // comparisons below; "01", " 1" or "true" all read as off.
                        if ( setXmlNode.InnerText == "1" )
                        {
                            EdgeDisableFlag = true;
                        }
                        else
                        {
                            EdgeDisableFlag = false;
                        }
                    }
                    else
                    {
                        EdgeDisableFlag = false;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/MouseGesture" );
                    if ( setXmlNode != null )
                    {
                        // Accepts only "1" to "5" as gesture modes; any other text, and a missing
                        // node, give 0.
                        if ( setXmlNode.InnerText == "1" )
                        {
                            MouseGestureFlag = 1;
                        }
                        else if ( setXmlNode.InnerText == "2" )
                        {
                            MouseGestureFlag = 2;
                        }
                        else if ( setXmlNode.InnerText == "3" )
                        {
                            MouseGestureFlag = 3;
                        }
                        else if ( setXmlNode.InnerText == "4" )
                        {
                            MouseGestureFlag = 4;
                        }
                        else if ( setXmlNode.InnerText == "5" )
                        {
                            MouseGestureFlag = 5;
                        }
                        else
                        {
                            MouseGestureFlag = 0;
                        }
                    }
                    else
                    {
                        MouseGestureFlag = 0;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/MouseGestureTime" );
                    if ( setXmlNode != null )
                    {
                        // Indices "0" to "6" map to spans of 250, 350, 500, 750, 1000, 1250 and
                        // 1500. Unknown text gives 1000, but a missing node has no else branch and
                        // keeps the previous MouseGestureSpan.
                        if ( setXmlNode.InnerText == "0" )
                        {
                            MouseGestureSpan = 250;
                        }
                        else if ( setXmlNode.InnerText == "1" )
                        {
                            MouseGestureSpan = 350;
                        }
                        else if ( setXmlNode.InnerText == "2" )
                        {
                            MouseGestureSpan = 500;
                        }
                        else if ( setXmlNode.InnerText == "3" )
                        {
                            MouseGestureSpan = 750;
                        }
                        else if ( setXmlNode.InnerText == "4" )
                        {
                            MouseGestureSpan = 1000;
                        }
                        else if ( setXmlNode.InnerText == "5" )
                        {
                            MouseGestureSpan = 1250;
                        }
                        else if ( setXmlNode.InnerText == "6" )
                        {
                            MouseGestureSpan = 1500;
                        }
                        else
                        {
                            MouseGestureSpan = 1000;
                        }
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/AutoHideWin" );
                    // AutoHideWinFlag is on only for "1" and is cleared when the node is missing.
                    if ( setXmlNode != null )
                    {
                        if ( setXmlNode.InnerText == "1" )
                        {
                            AutoHideWinFlag = true;
                        }
                        else
                        {
                            AutoHideWinFlag = false;
                        }
                    }
                    else
                    {
                        AutoHideWinFlag = false;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ShowWinAfterExecute" );
                    if ( setXmlNode != null )
                    {
                        // The two flags encode three states: "0" clears both, "1" sets only
                        // TopMostPauseFlag, and "2" sets both. Any other text, or a missing node,
                        // leaves both flags as they were.
                        if ( setXmlNode.InnerText == "1" )
                        {
                            TopMostPauseFlag = true;
                            TopMostPauseNoTopMostFlag = false;
                        }
                        else if ( setXmlNode.InnerText == "2" )
                        {
                            TopMostPauseFlag = true;
                            TopMostPauseNoTopMostFlag = true;
                        }
                        else if ( setXmlNode.InnerText == "0" )
                        {
                            TopMostPauseFlag = false;
                            TopMostPauseNoTopMostFlag = false;
                        }
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/BigButtonTxt" );
                    // AddBtnTxtFlag must be read before BigButton, because the size chosen below
                    // adds 96 to each side only when this flag is already set.
                    if ( setXmlNode != null )
                    {
                        if ( setXmlNode.InnerText == "1" )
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

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/BigButton" );
                    if ( setXmlNode != null )
                    {
                        // Value 1 fixes the window at 288 by 288, or 384 by 384 with button text.
                        // Any other integer restores OrgHeight and OrgWidth. A missing node clears
                        // BigButtonFlag without touching the size.
                        if ( int.Parse( setXmlNode.InnerText ) == 1 )
                        {
                            BigButtonFlag = true;
                            Height = 288;
                            Width = 288;
                            if ( AddBtnTxtFlag )
                            {
                                Height += 96;
                                Width += 96;
                            }
                        }
                        else
                        {
                            BigButtonFlag = false;
                            Height = OrgHeight;
                            Width = OrgWidth;
                        }
                    }
                    else
                    {
                        BigButtonFlag = false;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/BigButtonEffect" );
                    if ( setXmlNode != null )
                    {
                        int new_BigButtonEffectType = int.Parse( setXmlNode.InnerText );
                        // Only types 1 to 7 enable the effect. For any other integer the flag is
                        // cleared and BigButtonEffectType keeps its previous value.
                        if ( ( new_BigButtonEffectType == 1 )||( new_BigButtonEffectType == 2 )||( new_BigButtonEffectType == 3 )||( new_BigButtonEffectType == 4 )||( new_BigButtonEffectType == 5 )||( new_BigButtonEffectType == 6 )||( new_BigButtonEffectType == 7 ) )
                        {
                            BigButtonEffectFlag = true;
                            BigButtonEffectType = new_BigButtonEffectType;
                        }
                        else
                        {
                            BigButtonEffectFlag = false;
                        }
                    }
                    else
                    {
                        BigButtonEffectFlag = false;
                    }

                    // BigButtonEffectSetFlag records whether the hover handlers are currently
                    // attached. They are attached only when both flags are on and nothing is
                    // attached yet, so repeated reloads never add the same handler twice. When
                    // either flag is off, attached handlers are removed. When both are on and
                    // already attached, nothing changes.
                    if ( ( BigButtonFlag == true )&&( BigButtonEffectFlag == true )&&( BigButtonEffectSetFlag == false ) )
                    {
                        AttachBigButtonEffect();
                    }
                    else if ( ( BigButtonFlag == false )||( BigButtonEffectFlag == false ) )
                    {
                        if ( BigButtonEffectSetFlag == true )
                        {
                            string btn_name;
                            // The loops visit all 36 row and column pairs from 0 to 5, the same
                            // set that AttachBigButtonEffect covers.
                            for ( int row = 0; row < 6; row++ )
                            {
                                for ( int col = 0; col < 6; col++ )
                                {
                                    // The name is P1_Btn followed by the column and then the row,
                                    // so col 2, row 5 gives P1_Btn25.
                                    btn_name = "P1_Btn" + col.ToString() + row.ToString();
                                    Button aButton = (Button)FindName( btn_name );
                                    // Removing with a new delegate to the same method works
                                    // because delegate removal matches on target and method, which
                                    // undoes the += in AttachBigButtonEffect.
                                    aButton.MouseEnter -= new MouseEventHandler( this.b_MouseEnter );
                                    aButton.MouseLeave -= new MouseEventHandler( this.b_MouseLeave );
                                    BigButtonEffectSetFlag = false;
                                }
                            }
                        }
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ButtonBGColor" );
                    if ( setXmlNode != null )
                    {
                        // Only a nine-character string starting with '#' is kept, the length of an
                        // #AARRGGBB colour such as #80FF0000; the digits themselves are not
                        // checked here. Anything else, or a missing node, stores "0", so every
                        // consumer sees that one value for a missing or malformed entry.
                        if ( ( setXmlNode.InnerText.Length == 9 )&&( setXmlNode.InnerText[ 0 ] == '#' ) )
                        {
                            BGcolor = setXmlNode.InnerText;
                        }
                        else
                        {
                            BGcolor = "0";
                        }
                    }
                    else
                    {
                        BGcolor = "0";
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ButtonTextColor" );
                    if ( setXmlNode != null )
                    {
                        // Same nine-character '#' check as ButtonBGColor, with "0" for anything
                        // else.
                        if ( ( setXmlNode.InnerText.Length == 9 )&&( setXmlNode.InnerText[ 0 ] == '#' ) )
                        {
                            ButtonTextColor = setXmlNode.InnerText;
                        }
                        else
                        {
                            ButtonTextColor = "0";
                        }
                    }
                    else
                    {
                        ButtonTextColor = "0";
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ButtonTextBGColor" );
                    if ( setXmlNode != null )
                    {
                        // Same check and "0" fallback as the colours above.
                        if ( ( setXmlNode.InnerText.Length == 9 )&&( setXmlNode.InnerText[ 0 ] == '#' ) )
                        {
                            ButtonTextBGColor = setXmlNode.InnerText;
                        }
                        else
                        {
                            ButtonTextBGColor = "0";
                        }
                    }
                    else
                    {
                        ButtonTextBGColor = "0";
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ButtonBGColorTP" );
                    if ( setXmlNode != null )
                    {
                        // BGcolorTPflag follows the same rule as the other on/off nodes: on only
                        // for "1", and cleared when missing.
                        if ( setXmlNode.InnerText == "1" )
                        {
                            BGcolorTPflag = true;
                        }
                        else
                        {
                            BGcolorTPflag = false;
                        }
                    }
                    else
                    {
                        BGcolorTPflag = false;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ButtonBorderColor" );
                    if ( setXmlNode != null )
                    {
                        // Same nine-character '#' rule and "0" fallback as the other colour nodes.
                        if ( ( setXmlNode.InnerText.Length == 9 )&&( setXmlNode.InnerText[ 0 ] == '#' ) )
                        {
                            BorderColor = setXmlNode.InnerText;
                        }
                        else
                        {
                            BorderColor = "0";
                        }
                    }
                    else
                    {
                        BorderColor = "0";
                    }

                    // ---------
                    double OpacityDecay;
                    // ButtonBGOpacity must be set before BackgroundPNG is read, because the image
                    // and video brushes built below copy it.
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/ButtonBGOpacity" );
                    if ( setXmlNode != null )
                    {
                        if ( setXmlNode.InnerText.Length == 0 )
                        {
                            ButtonBGOpacity = 1.0;
                        }
                        else
                        {
                            // The node holds a transparency percentage that is converted to an
                            // opacity: "30" gives (100 - 30) / 100 = 0.7. Values outside 0 to 100,
                            // such as "150" giving -0.5, fall back to 1.0, as does empty text.
                            // double.Parse follows the current culture's number format.
                            OpacityDecay = ( 100.0 - double.Parse( setXmlNode.InnerText ) ) / 100.0;
                            if ( OpacityDecay <= 1.0 && OpacityDecay >= 0.0 )
                            {
                                ButtonBGOpacity = OpacityDecay;
                            }
                            else
                            {
                                ButtonBGOpacity = 1.0;
                            }
                        }
                    }
                    else
                    {
                        ButtonBGOpacity = 1.0;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/BackgroundPNG" );
                    if ( setXmlNode != null )
                    {
                        int BGi;
                        BGi = int.Parse( setXmlNode.InnerText );
                        // 1 to 9 select an image and 10 to 18 a video; any other integer stores 0
                        // and clears the background.
                        if ( ( BGi >= 1 )&&( BGi <= 18 ) )
                        {
                            BackgroundPNGnum = BGi;
                            if ( BGi <= 9 )
                            {
                                // PNG画像関連
                                McMediaElement = null;
                                // Choosing an image drops the McMediaElement reference first, so
                                // no earlier video element is kept by this class.
                                string BGfilename;
                                // Values 1..8 pick SolsavikLaunchBGI1..8.png. Value 9 picks the image for
                                // the current page, so page index 2 uses SolsavikLaunchBGI3.png.
                                if ( BGi != 9 )
                                {
                                    BGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGI" + BGi.ToString() + ".png";
                                }
                                else
                                {
                                    BGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGI" + ( curPage + 1 ).ToString() + ".png";
                                }
                                // A missing image file clears the background instead of keeping
                                // the previous brush.
                                if ( File.Exists( BGfilename ) )
                                {
                                    try
                                    {
                                        // The brush fills the window with UniformToFill, cropping
                                        // the image rather than distorting it, and carries the
                                        // opacity computed above.
                                        ImageBrush viewImage = new ImageBrush();
                                        viewImage.ImageSource = new BitmapImage( new Uri( BGfilename, UriKind.Absolute ) );
                                        viewImage.Opacity = ButtonBGOpacity;
                                        viewImage.Stretch = Stretch.UniformToFill;
                                        // Any exception while building or assigning the image
                                        // brush is shown in a box, and the reload continues with
                                        // the next node.
                                        Background = null;
                                        Background = viewImage;
                                    }
                                    catch( Exception ex )
                                    {
                                        MessageBox.Show( "背景画像設定時例外発生: " + ex.Message, "エラー" ,MessageBoxButton.OK, MessageBoxImage.Error );
                                    }
                                }
                                else
                                {
                                    Background = null;
                                }
                            }
                            else
                            {
                                // AVI,WMV,MPEG,MP4動画関連
                                BackgroundPNGnum = BGi;
                                // Value 10 maps to SolsavikLaunchBGV1 and value 17 to SolsavikLaunchBGV8. Value
                                // 18 moves on to the next existing video after OrgCurMovNum.
                                string BGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGV" + ( BGi - 9 ).ToString();
                                // For 18, FindNextMov also advances OrgCurMovNum, so each reload
                                // with this setting moves on by one video.
                                if ( BGi == 18 )
                                {
                                    BGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGV" + FindNextMov( OrgCurMovNum ).ToString();
                                }
                                // Extensions are tried in the order mp4, wmv, mpg, avi, and the
                                // first existing file wins. If none exist, the path ends on .avi
                                // and fails the check below, which clears the background.
                                string tmpBGfilename = BGfilename + ".mp4";
                                if ( !File.Exists( tmpBGfilename ) )
                                {
                                    tmpBGfilename = BGfilename + ".wmv";
                                    if ( !File.Exists( tmpBGfilename ) )
                                    {
                                        tmpBGfilename = BGfilename + ".mpg";
                                        if ( !File.Exists( tmpBGfilename ) )
                                        {
                                            tmpBGfilename = BGfilename + ".avi";
                                        }
                                    }
                                }
                                if ( File.Exists( tmpBGfilename ) )
                                {
                                    try
                                    {
                                        McMediaElement = null;
                                        // Each load builds a fresh MediaElement with its own
                                        // MediaEnded handler instead of reusing the previous one.
                                        McMediaElement = new MediaElement();
                                        McMediaElement.Source = new Uri( tmpBGfilename, UriKind.Absolute );
                                        McMediaElement.IsMuted = false;
                                        // When a clip ends, the mouse hook is removed,
                                        // SettingUpdateMov loads the same or the next clip into a
                                        // new element, and the hook is set again afterwards.
                                        McMediaElement.MediaEnded += new RoutedEventHandler( ( sender, e ) =>
                                        {
                                            InterceptMouse.UnhookWindowsHookEx();
                                            SettingUpdateMov();
                                            InterceptMouse.SetHook();
                                        });
                                        // The MediaElement is shown only through this VisualBrush
                                        // as the window background, scaled with UniformToFill and
                                        // given the same opacity as images.
                                        VisualBrush viewImage2 = new VisualBrush();
                                        viewImage2.Visual = McMediaElement;
                                        viewImage2.Opacity = ButtonBGOpacity;
                                        viewImage2.Stretch = Stretch.UniformToFill;
                                        Background = null;
                                        Background = viewImage2;
                                    }
                                    catch( System.ComponentModel.Win32Exception ex )
                                    {
                                        // Only Win32Exception is handled here; any other exception
                                        // in this block goes to the outer catch and stops the rest
                                        // of the reload.
                                        MessageBox.Show( "背景動画設定時例外発生: " + ex.Message, "エラー" ,MessageBoxButton.OK, MessageBoxImage.Error );
                                    }
                                }
                                else
                                {
                                    Background = null;
                                }
                            }
                        }
                        else
                        {
                            // An out-of-range number stores 0, and SettingUpdateMov acts only on
                            // 10 to 18, so it does nothing for this value.
                            BackgroundPNGnum = 0;
                            Background = null;
                        }
                    }
                    else
                    {
                        BackgroundPNGnum = 0;
                        Background = null;
                    }

                    // ---------
                    setXmlNode = settingxml.SelectSingleNode( "//Setting/UIcopymode" );
                    // A missing UIcopymode node, as in files from older versions, means mode 0,
                    // the template's default.
                    UIcopymodeNum = ( setXmlNode != null ) ? int.Parse( setXmlNode.InnerText ) : 0;

                    // ---------
                    UnregisterHotKey( WindowHandle, HOTKEY_ID1 );
                    // Both ids are released before either is registered, so an id can be
                    // registered again with new keys, and a key code of 0 leaves that hotkey off
                    // entirely.
                    UnregisterHotKey( WindowHandle, HOTKEY_ID2 );

                    if ( new_hotkeyvk != 0 )
                    {
                        // RegisterHotKey returns 0 on failure, for example when another program
                        // already holds the same key combination.
                        if( RegisterHotKey( WindowHandle, HOTKEY_ID1, new_hotkeymod, new_hotkeyvk ) == 0 )
                        {
                            MessageBoxResult dr = MessageBox.Show( "ランチャーウィンドウ表示用ホットキーの再登録に失敗しました\n\n指定ホットキーが他のアプリケーションで設定済みの可能性があります\n\nこのまま当アプリケーションを実行継続しますか？", "エラー", MessageBoxButton.YesNo, MessageBoxImage.Exclamation );
                            // Answering No shuts the process down. The mutex is released and
                            // closed with errors ignored, the main window is asked to close, and
                            // after a two-second wait the process is killed if it is still
                            // running. The return also skips registration of the second hotkey.
                            if( dr == MessageBoxResult.No )
                            {
                                try
                                {
                                    mutex.ReleaseMutex();
                                    mutex.Close();
                                }
                                catch{}
                                Process p = Process.GetCurrentProcess();
                                p.CloseMainWindow();
                                // This thread is blocked for 2000 ms before HasExited is checked.
                                System.Threading.Thread.Sleep( 2000 );
                                if ( !p.HasExited )
                                {
                                    p.Kill();
                                }
                                return;
                            }
                        }
                    }

                    if ( new_UIhotkeyvk != 0 )
                    {
                        // A failure for the second hotkey only shows a warning, and the program
                        // continues without that hotkey.
                        if( RegisterHotKey( WindowHandle, HOTKEY_ID2, new_UIhotkeymod, new_UIhotkeyvk ) == 0 )
                        {
                            MessageBox.Show( "カーソル直下文字列取得用ホットキーの再登録に失敗しました\n\n指定ホットキーが他のアプリケーションで設定済みの可能性があります", "エラー" ,MessageBoxButton.OK, MessageBoxImage.Exclamation );
                        }
                    }
                }
                else
                {
                    // Without SolsavikLaunch.xml these defaults are set but never registered, because
                    // registration happens only inside the branch above.
                    new_hotkeymod = 0x01;
                    // VirtualKeyFromKey converts the WPF Key.L into its Win32 virtual-key code.
                    new_hotkeyvk = KeyInterop.VirtualKeyFromKey( Key.L );
                }
            }
            catch( Exception ex )
            {
                // ex.ToString() includes the exception type and stack trace, not only the message,
                // so the box shows where the failing node was parsed.
                MessageBox.Show( "設定ファイル「SolsavikLaunch.xml」の設定内容読み込み時に例外が発生しました\n設定内容読み込みをスキップします\n設定内容の修正あるいは初期化を行ってください\n\n例外：" + ex.ToString() , "エラー" ,MessageBoxButton.OK, MessageBoxImage.Error );
            }
        }

        // 36個のP1ボタンにマウスオーバー効果のハンドラを付ける
        private void AttachBigButtonEffect()
        {
            // Adds MouseEnter and MouseLeave handlers to all 36 P1_Btn buttons, named as in the
            // removal loop of SettingUpdate. It adds without checking, so callers must test
            // BigButtonEffectSetFlag first, as SettingUpdate does; otherwise each handler would
            // run twice per event.
            string btn_name;
            for ( int row = 0; row < 6; row++ )
            {
                for ( int col = 0; col < 6; col++ )
                {
                    btn_name = "P1_Btn" + col.ToString() + row.ToString();
                    // Every name from P1_Btn00 to P1_Btn55 must resolve to a Button, since
                    // FindName returns null for an unknown name.
                    Button aButton = (Button)FindName( btn_name );
                    aButton.MouseEnter += new MouseEventHandler( this.b_MouseEnter );
                    aButton.MouseLeave += new MouseEventHandler( this.b_MouseLeave );
                    BigButtonEffectSetFlag = true;
                }
            }
        }

        // 背景動画を再設定する
        private void SettingUpdateMov()
        {
            // Rebuilds the video background from BackgroundPNGnum, using the same file naming and
            // extension order as the video branch of SettingUpdate. It runs from MediaEnded, so
            // for 10 to 17 the same file plays again, and for 18 FindNextMov picks the next one.
            // Values outside 10 to 18 do nothing.
            if ( ( BackgroundPNGnum >= 10 ) && ( BackgroundPNGnum <= 18 ) )
            {
                // AVI,WMV,MPEG,MP4動画関連
                string BGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGV" + ( BackgroundPNGnum - 9 ).ToString();
                if ( BackgroundPNGnum == 18 )
                {
                    BGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGV" + FindNextMov( OrgCurMovNum ).ToString();
                }
                string tmpBGfilename = BGfilename + ".mp4";
                if ( !File.Exists( tmpBGfilename ) )
                {
                    tmpBGfilename = BGfilename + ".wmv";
                    if ( !File.Exists( tmpBGfilename ) )
                    {
                        tmpBGfilename = BGfilename + ".mpg";
                        if ( !File.Exists( tmpBGfilename ) )
                        {
                            tmpBGfilename = BGfilename + ".avi";
                        }
                    }
                }
                if ( File.Exists( tmpBGfilename ) )
                {
                    try
                    {
                        // The new element replaces the old one, both in McMediaElement and in the
                        // background brush set below.
                        McMediaElement = null;
                        McMediaElement = new MediaElement();
                        McMediaElement.Source = new Uri( tmpBGfilename, UriKind.Absolute );
                        McMediaElement.IsMuted = false;
                        // The handler calls this method again, so the end of each clip loads a new
                        // element for the next one.
                        McMediaElement.MediaEnded += new RoutedEventHandler( ( sender, e ) =>
                        {
                            InterceptMouse.UnhookWindowsHookEx();
                            SettingUpdateMov();
                            InterceptMouse.SetHook();
                        });
                        // The new brush takes ButtonBGOpacity as it is now, so an opacity changed
                        // by a reload applies from the next clip on.
                        VisualBrush viewImage2 = new VisualBrush();
                        viewImage2.Visual = McMediaElement;
                        viewImage2.Opacity = ButtonBGOpacity;
                        viewImage2.Stretch = Stretch.UniformToFill;
                        Background = null;
                        Background = viewImage2;
                    }
                    catch( System.ComponentModel.Win32Exception ex )
                    {
                        // Only Win32Exception is caught; other exceptions leave this method and
                        // reach the MediaEnded handler that called it.
                        MessageBox.Show( "背景動画設定時例外発生: " + ex.Message, "エラー" ,MessageBoxButton.OK, MessageBoxImage.Error );
                    }
                }
                else
                {
                    // If no file with any of the four extensions exists, the background is cleared
                    // and no further MediaEnded will follow.
                    Background = null;
                }
            }
        }

        // 次に存在する背景動画の番号を探す
        private int FindNextMov( int curMovNum )
        {
            // The search starts one past curMovNum and wraps from 9 back to 1, so curMovNum 8
            // starts at 1.
            int tmpNum = curMovNum + 1;
            if ( tmpNum >= 9 ) tmpNum = 1;
            string BGfilename;
            string tmpBGfilename = "";
            // The loop checks eight numbers and ends with curMovNum itself. From 3 it tries 4, 5,
            // 6, 7, 8, 1, 2 and then 3, so when only the current video exists it is chosen again.
            for ( int i = 1; i < 9; i++ )
            {
                tmpBGfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\SolsavikLaunchBGV" + tmpNum.ToString();
                // Same extension order as the video loaders: mp4, then wmv, mpg and avi.
                BGfilename = tmpBGfilename + ".mp4";
                if ( !File.Exists( BGfilename ) )
                {
                    BGfilename = tmpBGfilename + ".wmv";
                    if ( !File.Exists( BGfilename ) )
                    {
                        BGfilename = tmpBGfilename + ".mpg";
                        if ( !File.Exists( BGfilename ) )
                        {
                            BGfilename = tmpBGfilename + ".avi";
                        }
                    }
                }
                if ( File.Exists( BGfilename ) )
                {
                    // The found number is also stored in OrgCurMovNum, so the next call continues
                    // from it.
                    OrgCurMovNum = tmpNum;
                    return tmpNum;
                }
                tmpNum++;
                if ( tmpNum >= 9 ) tmpNum = 1;
            }
            // When no video file exists at all, both OrgCurMovNum and the result fall back to 1.
            OrgCurMovNum = 1;
            return 1;
        }

        // ホットキー受信
        private void ComponentDispatcher_ThreadPreprocessMessage( ref MSG msg, ref bool handled )
        {
            // Receives every message the thread's dispatcher preprocesses and acts only on
            // WM_HOTKEY, whose wParam carries the id given at registration. handled is never set,
            // so the message still goes on to normal processing.
            if( msg.message != WM_HOTKEY ) return;
            switch( (int)msg.wParam )
            {
                case HOTKEY_ID1:
                    // Each press of the launcher hotkey removes and reinstalls the keyboard hook
                    // and then the mouse hook before the window is toggled.
                    InterceptKey.UnhookWindowsHookEx();
                    InterceptKey.SetHook();
                    InterceptMouse.UnhookWindowsHookEx();
                    InterceptMouse.SetHook();

                    // A hidden window is shown around the cursor; any other visibility, including
                    // Collapsed, leads to the hide branch.
                    if( Visibility == Visibility.Hidden )
                    {
                        // Cursor.Position is in screen pixels, which is why it is divided by the
                        // DPI scale below.
                        System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
                        // Dividing by the DPI scale turns cursor pixels into WPF units. The window
                        // is then shifted back by half the cell count in cell widths of Width / 6,
                        // so the cursor lands over the centre of the grid. For example, with Width
                        // 288 and Col 6, the shift is 48 * 3 = 144.
                        Left = point.X / DPIscaleX - ( ( Width / 6.0 ) * ( data.Col / 2.0 ) );
                        Top = point.Y / DPIscaleY - ( ( Width / 6.0 ) * ( data.Row / 2.0 ) );

                        // Topmost stays true while the window is visible and is cleared only in
                        // the hide branch.
                        Topmost = true;
                        Show();

                        Activate();
                        // SetTopMostWindow is called with true and then with false 50 ms apart,
                        // with Activate before and after. The Sleep blocks the UI thread for those
                        // 50 ms.
                        SetTopMostWindow( WindowHandle, true );
                        System.Threading.Thread.Sleep(50);
                        SetTopMostWindow( WindowHandle, false );
                        Activate();
                    }
                    else
                    {
                        // Topmost is cleared before Hide, and set again only when the show branch
                        // runs.
                        Topmost = false;
                        Hide();
                    }
                    break;

                case HOTKEY_ID2:
                    try
                    {
                        // The cursor's pixel position is passed to AutomationElement.FromPoint as
                        // it is, without the DPI division applied to Left and Top.
                        System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
                        AutomationElement element = AutomationElement.FromPoint( new System.Windows.Point( point.X, point.Y ) );
                        if ( element != null )
                        {
                            // UIcopymodeNum chooses the action: 7 opens Window2 modally, 4 to 6
                            // capture the element's screen area, and all other values build a text
                            // entry. ShowDialog blocks until Window2 closes, after which capture
                            // is cleared.
                            if ( UIcopymodeNum == 7 )
                            {
                                capture = new Window2();
                                capture.Activate();
                                capture.ShowDialog();
                                capture = null;
                            }
                            else if ( ( UIcopymodeNum == 4 ) || ( UIcopymodeNum == 5 ) || ( UIcopymodeNum == 6 ) )
                            {
                                // 要素の表示範囲をキャプチャする
                                AutomationElement.AutomationElementInformation elemInfo = element.Current;
                                // Convert.ToInt32 rounds each coordinate to the nearest integer,
                                // with .5 going to the even neighbour. An empty or zero-size
                                // rectangle makes the conversion or the Bitmap constructor throw,
                                // and the empty catch below discards that.
                                System.Windows.Rect r = elemInfo.BoundingRectangle;
                                Bitmap toTmpBitmap = new Bitmap( System.Convert.ToInt32( r.Width ), System.Convert.ToInt32( r.Height ), System.Drawing.Imaging.PixelFormat.Format32bppArgb );
                                using( Graphics destGraph = Graphics.FromImage( toTmpBitmap ) )
                                {
                                    // CopyFromScreen copies the on-screen pixels at the element's
                                    // position into the bitmap's top-left corner, so anything
                                    // drawn over the element at that moment is captured too.
                                    destGraph.CopyFromScreen( System.Convert.ToInt32( r.X ), System.Convert.ToInt32( r.Y ), System.Drawing.Point.Empty.X, System.Drawing.Point.Empty.Y, toTmpBitmap.Size );
                                }
                                if ( ( UIcopymodeNum == 5 ) || ( UIcopymodeNum == 6 ) )
                                {
                                    DateTime dnow = DateTime.Now;
                                    // The file goes next to the executable, named from the current
                                    // month and day, hour and minute, and seconds, then the size
                                    // in brackets, as in MMDD_HHMM_SS_[200x40]. The year is not
                                    // part of the name.
                                    string savetmpBMPfilename = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location ) + "\\" + dnow.Month.ToString("D2") + dnow.Day.ToString("D2") + "_" + dnow.Hour.ToString("D2") + dnow.Minute.ToString("D2") + "_" + dnow.Second.ToString("D2") + "_[" + toTmpBitmap.Width.ToString() + "x" + toTmpBitmap.Height.ToString() + "]";
                                    string tmp_filename;
                                    if ( UIcopymodeNum == 5 )
                                    {
                                        tmp_filename = savetmpBMPfilename + ".png";
                                        toTmpBitmap.Save( tmp_filename, System.Drawing.Imaging.ImageFormat.Png );
                                    }
                                    else if ( UIcopymodeNum == 6 )
                                    {
                                        tmp_filename = savetmpBMPfilename + ".jpg";
                                        toTmpBitmap.Save( tmp_filename, System.Drawing.Imaging.ImageFormat.Jpeg );
                                    }
                                    toTmpBitmap.Dispose();
                                }
                                else
                                {
                                    // GetHbitmap creates a GDI bitmap that the caller owns, so
                                    // DeleteObject in the finally block frees it even when the
                                    // conversion or clipboard call throws; the managed Bitmap is
                                    // disposed separately afterwards.
                                    IntPtr hBitmap = toTmpBitmap.GetHbitmap();
                                    try
                                    {
                                        BitmapSource destSource = Imaging.CreateBitmapSourceFromHBitmap( hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions() );
                                        System.Windows.Clipboard.SetImage( destSource );
                                    }
                                    finally
                                    {
                                        DeleteObject( hBitmap );
                                    }
                                    toTmpBitmap.Dispose();
                                }
                            }
                            else
                            {
                                // Text modes build one entry: the element's Name, followed by its
                                // ValuePattern value in square brackets when that value is
                                // non-empty. A button named OK with no value gives "OK", and an
                                // edit box named Search holding abc gives "Search[abc]".
                                string selectString = "";
                                string copyString = "";
                                string valueString = "";
                                selectString = element.Current.Name;
                                try
                                {
                                    // Elements without ValuePattern, and ones that throw while
                                    // being read, leave valueString empty.
                                    object pattern;
                                    if ( element.TryGetCurrentPattern( ValuePattern.Pattern, out pattern ) )
                                    {
                                        ValuePattern value = (ValuePattern)pattern;
                                        if ( value.Current.Value.Length != 0 )
                                        {
                                            valueString = value.Current.Value;
                                        }
                                    }
                                }
                                catch
                                {
                                    valueString = "";
                                }

                                // Modes 0 and 3 start from an empty string; the other text modes
                                // start from the clipboard's current text, so the new entry is
                                // appended to it.
                                if ( ( UIcopymodeNum == 0 )||( UIcopymodeNum == 3 ) )
                                {
                                    copyString = "";
                                }
                                else
                                {
                                    IDataObject iData = System.Windows.Clipboard.GetDataObject();
                                    if ( iData.GetDataPresent( System.Windows.DataFormats.Text ) )
                                    {
                                        copyString = (String)iData.GetData( System.Windows.DataFormats.Text );
                                    }
                                }
                                // A separator is added only when there was earlier clipboard text:
                                // a tab for mode 1, CR LF for mode 2. Mode 1 with clipboard "a"
                                // and entry "OK" gives "a", a tab, then "OK".
                                if ( copyString.Length != 0 )
                                {
                                    if ( UIcopymodeNum == 1 )
                                    {
                                        copyString += "\t";
                                    }
                                    else if ( UIcopymodeNum == 2 )
                                    {
                                        copyString += "\r\n";
                                    }
                                }
                                copyString += selectString;
                                if ( valueString.Length != 0 )
                                {
                                    copyString += "[" + valueString + "]";
                                }
                                // Modes 2 and below replace the clipboard with the result, and
                                // mode 3 writes it to the trace listeners. Values of 8 or more
                                // reach this branch but match neither test, so only these modes
                                // produce output here.
                                if ( UIcopymodeNum <= 2 )
                                {
                                    System.Windows.Clipboard.SetText( copyString );
                                }
                                else if ( UIcopymodeNum == 3 )
                                {
                                    Trace.Write( copyString );
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any exception from the lookup, capture, file save or clipboard is
                        // discarded here, so a failed copy ends without a message.
                        ;
                    }
                    break;

                // Ids 1088 to 1117 map in order to HotKeyExeStr0 to HotKeyExeStr29, thirty strings
                // in all. Each case returns, which ends the handler just as break would, since
                // nothing follows the switch.
                case 1088:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr0 );
                    return;
                }

                case 1089:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr1 );
                    return;
                }

                case 1090:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr2 );
                    return;
                }

                case 1091:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr3 );
                    return;
                }

                case 1092:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr4 );
                    return;
                }

                case 1093:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr5 );
                    return;
                }

                case 1094:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr6 );
                    return;
                }

                case 1095:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr7 );
                    return;
                }

                case 1096:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr8 );
                    return;
                }

                case 1097:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr9 );
                    return;
                }

                case 1098:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr10 );
                    return;
                }

                case 1099:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr11 );
                    return;
                }

                case 1100:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr12 );
                    return;
                }

                case 1101:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr13 );
                    return;
                }

                case 1102:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr14 );
                    return;
                }

                case 1103:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr15 );
                    return;
                }

                case 1104:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr16 );
                    return;
                }

                case 1105:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr17 );
                    return;
                }

                case 1106:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr18 );
                    return;
                }

                case 1107:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr19 );
                    return;
                }

                case 1108:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr20 );
                    return;
                }

                case 1109:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr21 );
                    return;
                }

                case 1110:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr22 );
                    return;
                }

                case 1111:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr23 );
                    return;
                }

                case 1112:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr24 );
                    return;
                }

                case 1113:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr25 );
                    return;
                }

                case 1114:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr26 );
                    return;
                }

                case 1115:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr27 );
                    return;
                }

                case 1116:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr28 );
                    return;
                }

                // The last id, 1117, uses HotKeyExeStr29; an id that matches no case passes
                // through the switch and is ignored.
                case 1117:{
                    MakeHotKeyExeStrToDo( HotKeyExeStr29 );
                    return;
                }
            }
        }

        /// <summary>
        /// Runs a button bound to a per-hotkey string: characters at index 1, 3 and 5 are single
        /// digits giving page, row and column, each 0 to 5. Strings of 7 characters or fewer do
        /// nothing; any other character there gives a value outside 0..5 and is ignored, so a
        /// malformed entry never reaches Btn_Click_Do.
        /// </summary>
        private void MakeHotKeyExeStrToDo( string itemstr )
        {
            // Only strings of eight characters or more reach the index reads below, so index 5
            // always exists.
            if ( itemstr.Length <= 7 ) {return;}
            try
            {
                // Subtracting 48, the character code of '0', turns a digit character into its
                // value: "P2R3C4xx" gives page 2, row 3 and column 4.
                int page = System.Convert.ToInt32( itemstr[ 1 ] ) - 48;
                int row = System.Convert.ToInt32( itemstr[ 3 ] ) - 48;
                int col = System.Convert.ToInt32( itemstr[ 5 ] ) - 48;
                if ( ( page >= 0 )&&( page < 6 )&&( row >= 0 )&&( row < 6 )&&( col >= 0 )&&( col < 6 ) )
                {
                    // InExeHotKeyFlag is set for the duration of Btn_Click_Do and cleared once
                    // that call returns normally.
                    InExeHotKeyFlag = true;
                    Btn_Click_Do( page, row, col );
                    InExeHotKeyFlag = false;
                }
            }
            catch{}
        }

        // ウインドウを閉じる
        private void Window_Closed( object sender, EventArgs e )
        {
            // When FisishSettinged is set, the handler returns before any cleanup, leaving the
            // mutex, hotkeys, hooks and tray icon as they are.
            if ( FisishSettinged == true ){return;}
            // ReleaseMutex must run on the thread that owns the mutex, and it runs before Close
            // disposes the handle.
            mutex.ReleaseMutex();
            mutex.Close();

            UnregisterHotKey( WindowHandle, HOTKEY_ID1 ); // HOTKEY解放
            UnregisterHotKey( WindowHandle, HOTKEY_ID2 ); // HOTKEY解放

            // Unsubscribing with a new delegate to the same method removes the hotkey handler, so
            // WM_HOTKEY messages are no longer acted on once both ids are released.
            System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage -= new ThreadMessageEventHandler( ComponentDispatcher_ThreadPreprocessMessage );

            // The mouse and keyboard hooks, reinstalled by the launcher hotkey and after each
            // video clip, are removed here.
            InterceptMouse.UnhookWindowsHookEx();
            InterceptKey.UnhookWindowsHookEx();

            // The tray icon is hidden before Dispose, which takes it out of the notification area
            // at once.
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }
	}
}
