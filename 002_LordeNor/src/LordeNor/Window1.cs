/*
 * Drives a launcher window that lays out a 6-by-6 button grid for the current page and shows or
 * hides itself on tray-icon clicks and on messages passed in from global mouse and keyboard hooks.
 * PopulateButtons reads color strings and size flags and sizes every button. It renders a slot's
 * icon only when its path changed or the page has not yet been built at the current size, caching
 * the results in per-page image arrays. ShowWindow removes both hooks while it runs, reinstalls
 * them on every exit path, and places the window at the cursor, a screen edge or the screen
 * center. After too many icon renders, or a System.Drawing failure, the process launches a new
 * copy with the NoMutex argument and shuts down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Interop;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using System.Reflection;

using System.Diagnostics;
using Microsoft.Win32;

using NotificationIcon;
using System.Threading;

using ns = System.Windows.Navigation;

using Keys = System.Windows.Input.Key;
using Brushes = System.Windows.Media.Brushes;


namespace LordeNor
{
    /// <summary>
    /// Window.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : System.Windows.Window
    {
        /// <summary>
        /// Double-clicks on the tray icon are accepted but trigger nothing.
        /// </summary>
        private void notifier_DoubleClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Right clicks toggle the window itself and left clicks toggle the tray context menu, the
        /// reverse of the usual tray convention.
        /// </summary>
        private void notifier_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (this.Visibility == Visibility.Hidden)
                {
                    // Turning the native topmost state on and then off around a short pause lifts
                    // the window above the current foreground window without leaving it pinned
                    // there. This path pauses 50 ms, while ShowWindow pauses 15 ms.
                    this.Topmost = true;
                    Show();
                    this.Activate();
                    SetTopMostWindow(this.WindowHandle, true);
                    System.Threading.Thread.Sleep(50);
                    SetTopMostWindow(this.WindowHandle, false);
                    this.Activate();
                }
                else
                {
                    // The WPF Topmost flag is cleared on hide, so the next show starts from the
                    // same state.
                    this.Topmost = false;
                    this.Hide();
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // FindResource throws if no resource has this key, so the context menu must be
                // declared under exactly this name.
                ContextMenu menu = (ContextMenu)this.FindResource("NotifierContextMenu");

                if (menu.IsOpen == true)
                {
                    menu.IsOpen = false;
                }
                else
                {
                    menu.IsOpen = true;
                }
                // Activate runs for both the open and the close case, so the window holds
                // foreground focus while the menu is toggled.
                this.Activate();
            }
        }



        /// <summary>
        /// Rebuilds every button of page curPage. MakeIconImageTimes counts each icon rendered over
        /// the process's life. Per-page MakeBig/SmallButtonImageFlag fields record which page has
        /// been built at which size. pathorg holds the last path rendered per slot, and
        /// StockBtnImage/StockBtnImageSmall hold the rendered frames for reuse.
        /// </summary>
        private void PopulateButtons()
        {
            // Each icon render adds 1 and nothing resets the counter. A 36-slot page rebuilt in
            // full 55 times reaches 1980, the 56th rebuild lifts it to 2016, and the next call
            // restarts instead of drawing.
            if (MakeIconImageTimes >= 2000)
            {
                System.Windows.MessageBox.Show("WPFによるメモリ解放に異常が生じました\n\nフリーズ回避のため当ソフトウェアを再起動します", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                
                // The new instance gets the "NoMutex" argument and waits for this instance to
                // release the mutex, which happens right after the start.
                var startInfo = new ProcessStartInfo();
                // Shell execution with the assembly path starts a fresh copy of the same
                // executable.
                startInfo.UseShellExecute = true;
                startInfo.FileName = System.Reflection.Assembly.GetExecutingAssembly().Location;
                startInfo.Arguments = "NoMutex";


                try
                {
                    // Started first, so a failed start leaves this instance with everything it holds.
                    Process.Start(startInfo);
                    mutex.ReleaseMutex();
                    mutex.Close();

                    

                    // Hotkeys, the message hook, both low-level hooks and the tray icon are torn
                    // down next, while the new process is still starting up.
                    UnregisterHotKey(WindowHandle, HOTKEY_ID1);
                    UnregisterHotKey(WindowHandle, HOTKEY_ID2);

                    System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage
            -= new System.Windows.Interop.ThreadMessageEventHandler(ComponentDispatcher_ThreadPreprocessMessage);

                    InterceptMouse.UnhookWindowsHookEx();
                    InterceptKey.UnhookWindowsHookEx();
                    notifyIcon.Visible = false;
                    notifyIcon.Dispose();

                    // Set before Shutdown so other handlers in this class can see that the
                    // instance is closing.
                    FisishSettinged = true;
                    // The half-second pause runs before Shutdown, after the new process was
                    // launched and all hooks and the tray icon were released.
                    System.Threading.Thread.Sleep(500);
                    System.Windows.Application.Current.Shutdown();
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    System.Windows.MessageBox.Show("再起動に失敗しました: " + ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Returns in both outcomes. If the start failed, the buttons are left as they were
                // and the counter stays at or above 2000, so every later call tries the restart
                // again.
                return;
            }


            SolidColorBrush backGround;
            // Only a 9-character string starting with '#' is parsed, as #AARRGGBB. The two alpha
            // digits are skipped and characters 3-4, 5-6 and 7-8 give red, green and blue. For
            // example "#FF336699" gives r=51, g=102, b=153. Opacity comes from ButtonBGOpacity
            // instead of the alpha digits. Any other length, such as a 7-character "#RRGGBB",
            // yields null and the fallback brush. A non-hex digit makes Convert.ToByte throw out
            // of the method.
            if (BGcolor.Length == 9 && BGcolor[0] == '#')
            {
                byte r = System.Convert.ToByte(BGcolor.Substring(3, 2), 16);
                byte g = System.Convert.ToByte(BGcolor.Substring(5, 2), 16);
                byte b = System.Convert.ToByte(BGcolor.Substring(7, 2), 16);
                backGround = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, b));
                backGround.Opacity = ButtonBGOpacity;
            }
            else
            {
                backGround = null;
            }

            // Same #AARRGGBB parsing as the background, with alpha ignored and no opacity applied.
            // A null result falls back to OrgBorderBurush below.
            SolidColorBrush borderColor;
            if (BorderColor.Length == 9 && BorderColor[0] == '#')
            {
                byte r = System.Convert.ToByte(BorderColor.Substring(3, 2), 16);
                byte g = System.Convert.ToByte(BorderColor.Substring(5, 2), 16);
                byte b = System.Convert.ToByte(BorderColor.Substring(7, 2), 16);
                borderColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, b));
            }
            else
            {
                borderColor = null;
            }

            // A null text color falls back to black when the text block is built.
            SolidColorBrush buttonTextColor;
            if (ButtonTextColor.Length == 9 && ButtonTextColor[0] == '#')
            {
                byte r = System.Convert.ToByte(ButtonTextColor.Substring(3, 2), 16);
                byte g = System.Convert.ToByte(ButtonTextColor.Substring(5, 2), 16);
                byte b = System.Convert.ToByte(ButtonTextColor.Substring(7, 2), 16);
                buttonTextColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, b));
            }
            else
            {
                buttonTextColor = null;
            }

            // A null text background leaves the label with no background.
            SolidColorBrush buttonTextBGColor;
            if (ButtonTextBGColor.Length == 9 && ButtonTextBGColor[0] == '#')
            {
                byte r = System.Convert.ToByte(ButtonTextBGColor.Substring(3, 2), 16);
                byte g = System.Convert.ToByte(ButtonTextBGColor.Substring(5, 2), 16);
                byte b = System.Convert.ToByte(ButtonTextBGColor.Substring(7, 2), 16);
                buttonTextBGColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, b));
            }
            else
            {
                buttonTextBGColor = null;
            }

            // i is the column. Button names join the column digit first, then the
            // row: "P1_Btn" + i + row. So row 2, column 3 is "P1_Btn32".
            for (int row = 0; row < 6; row++)
            {
                for (int i = 0; i < 6; i++)
                {
                    string strBtnName = "P1_Btn" + i.ToString() + row.ToString();
                    Button btn = (Button)this.FindName(strBtnName);

                    string strImageName = "IC_Btn" + i.ToString() + row.ToString();
                    System.Windows.Controls.Image img = (System.Windows.Controls.Image)this.FindName(strImageName);
                
                    // Big buttons are 44×44, or 60×60 when a caption is shown under the icon. In
                    // that caption case the content is left as is here and replaced by an
                    // icon-plus-text panel further down. Small buttons take SmallButtonSize and
                    // always show just the image.
                    if(BigButtonFlag)
                    {
                        btn.Height = 44;
                        btn.Width = 44;

                        if (AddBtnTxtFlag)
                        {
                            btn.Height = 60;
                            btn.Width = 60;
                        }
                        else
                        {
                            btn.Content = null;
                            btn.Content = img;
                        }
                    }
                    else
                    {
                        btn.Height = SmallButtonSize;
                        btn.Width = SmallButtonSize;
                        
                        btn.Content = null;
                        btn.Content = img;
                    }

                    // The transparent option wins over any configured color. Otherwise a parsed
                    // color is used, or the stored default brush when parsing gave null.
                    if (!BGcolorTPflag)
                    {
                        try
                        {
                            if(backGround != null)
                                btn.Background = backGround;
                            else 
                                btn.Background = OrgBtnBurush; 
                        }
                        catch { }
                    }
                    else
                    {
                        btn.Background = Brushes.Transparent;
                    }

                    // Running as administrator also replaces the default border brush with blue. A
                    // configured border color still overrides it, because the assignment below
                    // runs afterwards.
                    if (IsAdministrator == true)
                    {
                        btn.BorderBrush = Brushes.Blue;
                        OrgBorderBurush = Brushes.Blue;
                    }

                    try
                    {
                        if (borderColor != null)
                            btn.BorderBrush = borderColor;
                        else
                            btn.BorderBrush = OrgBorderBurush;
                    }
                    catch { }


                    // Only slots inside the configured data.Row × data.Col grid are filled; the
                    // rest of the 6×6 grid is hidden. For example, with a 3×4 grid, row 2 column 5
                    // is hidden.
                    if (row < data.Row && i < data.Col)
                    {
                        Info nStr = data[curPage, row, i];

                        // retu marks a slot whose icon must be rendered again. It is set when the
                        // stored path differs from the last one rendered, and pathorg is updated
                        // at once so the next call sees no change.
                        bool retu = false;
                        if (nStr.Path != pathorg[curPage, row, i])
                        {
                            retu = true;
                            pathorg[curPage, row, i] = nStr.Path;
                        }

                        // It is also set for every slot when this page has not yet been built at
                        // the current button size. Switching between big and small therefore
                        // renders each page once per size. A curPage outside 0 to 5 never forces a
                        // render through these flags.
                        if (BigButtonFlag)
                        {
                            if(curPage ==0 && MakeBigButtonImageFlag0 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 1 && MakeBigButtonImageFlag1 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 2 && MakeBigButtonImageFlag2 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 3 && MakeBigButtonImageFlag3 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 4 && MakeBigButtonImageFlag4 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 5 && MakeBigButtonImageFlag5 == false)
                            {
                                retu = true;
                            }
                        }
                        else
                        {
                            if (curPage == 0 && MakeSmallButtonImageFlag0 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 1 && MakeSmallButtonImageFlag1 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 2 && MakeSmallButtonImageFlag2 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 3 && MakeSmallButtonImageFlag3 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 4 && MakeSmallButtonImageFlag4 == false)
                            {
                                retu = true;
                            }
                            else if (curPage == 5 && MakeSmallButtonImageFlag5 == false)
                            {
                                retu = true;
                            }
                        }

                        try
                        {
                            btn.Visibility = Visibility.Visible;

                            // A slot counts as live when its path has a non-empty file-name part,
                            // names an existing directory, or starts with http: or https: (any
                            // case). The URL test catches paths whose file-name part is empty,
                            // such as one ending in a slash. A dead slot loses its tooltip and
                            // content, and is hidden only when TransButtonFlag is set.
                            if (System.IO.Path.GetFileNameWithoutExtension(nStr.Path).Length != 0 || System.IO.Directory.Exists(nStr.Path) == true)
                            {
                                // With captions on, the tooltip opens to the right of the button,
                                // 10 units lower. Otherwise the comment string is used directly as
                                // the tooltip.
                                if (BigButtonFlag && AddBtnTxtFlag)
                                {
                                    btn.ToolTip = new ToolTip { Content = data[curPage, row, i].Comment, Placement = System.Windows.Controls.Primitives.PlacementMode.Right, VerticalOffset = 10 };
                                }
                                else
                                {
                                    btn.ToolTip = data[curPage, row, i].Comment;
                                }
                            }
                            else if (nStr.Path.ToLower().StartsWith("http:") || nStr.Path.ToLower().StartsWith("https:"))
                            {
                                if (BigButtonFlag && AddBtnTxtFlag)
                                {
                                    btn.ToolTip = new ToolTip { Content = data[curPage, row, i].Comment, Placement = System.Windows.Controls.Primitives.PlacementMode.Right, VerticalOffset = 10 };
                                }
                                else
                                {
                                    btn.ToolTip = data[curPage, row, i].Comment;
                                }
                            }
                            else
                            {
                                if (TransButtonFlag) { btn.Visibility = Visibility.Hidden; }
                                btn.ToolTip = null;
                                btn.Content = null;
                            }

                            // Rendering happens only for a non-empty path that needs it. Empty
                            // paths clear the image, and unchanged ones reuse the cached frame.
                            if (nStr.Path.Length != 0 && retu == true)
                            {
                                System.Drawing.Icon c1 = null;

                                if (BigButtonFlag == true)
                                {
                                    // A custom icon file is used when IconPath is set and the file
                                    // exists. IconIndex is parsed with int.Parse, so a non-numeric
                                    // index throws into the catch below, which only clears this
                                    // slot's image. Big buttons pass the handle array in the third
                                    // argument of ExtractIconEx, and small buttons use the fourth.
                                    if (nStr.IconPath.Length > 0)
                                    {
                                        if (System.IO.File.Exists(GetRealPath(nStr.IconPath)) == true)
                                        {
                                            IntPtr[] hIconA = new IntPtr[1];
                                            if (GetIcon.ExtractIconEx(GetRealPath(nStr.IconPath), int.Parse(nStr.IconIndex), hIconA, null, 1) > 0)
                                            {
                                                // Icon.FromHandle does not take ownership of the
                                                // native handle. Clone makes a managed copy, so the
                                                // extracted handle can be destroyed straight away.
                                                c1 = (System.Drawing.Icon.FromHandle(hIconA[0]));
                                                c1 = (System.Drawing.Icon)c1.Clone();

                                                try
                                                {
                                                    GetIcon.DestroyIcon(hIconA[0]);
                                                }
                                                catch
                                                {;}
                                            }
                                        }

                                        // If the icon file is missing or extraction returned
                                        // nothing, a fixed icon index from shell32.dll is used
                                        // instead.
                                        if(c1 == null)
                                        {
                                            IntPtr[] hIconB = new IntPtr[1];
                                            GetIcon.ExtractIconEx("shell32.dll", 77, hIconB, null, 1);

                                            c1 = (System.Drawing.Icon.FromHandle(hIconB[0]));
                                            c1 = (System.Drawing.Icon)c1.Clone();

                                            try
                                            {
                                                GetIcon.DestroyIcon(hIconB[0]);
                                            }
                                            catch
                                            {;}
                                        }
                                    }
                                    else
                                    {
                                        // Without a custom icon, the icon is taken from the target
                                        // path itself through the GetIcon helper, in its big or
                                        // small variant.
                                        c1 = GetIcon.GetIconFromPathBig(nStr.Path);
                                    }
                                    
                                }
                                else
                                {
                                    if (nStr.IconPath.Length > 0)
                                    {
                                        if (System.IO.File.Exists(GetRealPath(nStr.IconPath)) == true)
                                        {
                                            IntPtr[] hIconA = new IntPtr[1];
                                            if (GetIcon.ExtractIconEx(GetRealPath(nStr.IconPath), int.Parse(nStr.IconIndex), null, hIconA, 1) > 0)
                                            {
                                                c1 = (System.Drawing.Icon.FromHandle(hIconA[0]));
                                                c1 = (System.Drawing.Icon)c1.Clone();

                                                try
                                                {
                                                    GetIcon.DestroyIcon(hIconA[0]);
                                                }
                                                catch
                                                {;}
                                            }
                                        }


                                        if (c1 == null)
                                        {
                                            IntPtr[] hIconB = new IntPtr[1];
                                            GetIcon.ExtractIconEx("shell32.dll", 77, null, hIconB, 1);

                                            c1 = (System.Drawing.Icon.FromHandle(hIconB[0]));
                                            c1 = (System.Drawing.Icon)c1.Clone();

                                            try
                                            {
                                                GetIcon.DestroyIcon(hIconB[0]);
                                            }
                                            catch
                                            {;}
                                        }
                                    }
                                    else
                                    {
                                        c1 = GetIcon.GetIconFromPath(nStr.Path);
                                    }
                                }

                                // The icon is converted to a GDI+ bitmap and counted toward the
                                // restart threshold.
                                Bitmap c2 = c1.ToBitmap();
                                MakeIconImageTimes += 1;

                                // The bitmap goes through PNG in memory so that WPF can decode it.
                                // BitmapCacheOption.OnLoad reads all pixels during construction,
                                // so the frame stays valid after the stream is disposed at the end
                                // of the using block.
                                using (MemoryStream memory = new MemoryStream())
                                {
                                    c2.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                                    memory.Seek(0, System.IO.SeekOrigin.Begin);

                                    PngBitmapDecoder decoder = new PngBitmapDecoder(memory, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                                    img.Source = decoder.Frames[0];

                                    // The decoded frame is cached per page, row and column,
                                    // separately for big and small buttons, so later calls with an
                                    // unchanged path skip rendering.
                                    if(BigButtonFlag)
                                    {
                                        StockBtnImage[curPage, row, i] = decoder.Frames[0];
                                    }
                                    else
                                    {
                                        StockBtnImageSmall[curPage, row, i] = decoder.Frames[0];
                                    }

                                    img.Source.Freeze();//フリーズさせることによりスレッド間でコピー可能になる
                                }

                                // Caption mode builds a new 32×32 image that shares the same
                                // source without scaling, and stacks it above a centered TextBlock
                                // holding the slot's comment. Display formatting with ClearType
                                // keeps the small text crisp.
                                if (BigButtonFlag && AddBtnTxtFlag)
                                {
                                    System.Windows.Controls.Image img2 = new System.Windows.Controls.Image();
                                    img2.Height = 32;
                                    img2.Width = 32;
                                    img2.Stretch = System.Windows.Media.Stretch.None;
                                    img2.Source = img.Source;

                                    TextBlock text = new TextBlock();
                                    text.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
                                    text.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);
                                    text.Margin = new Thickness(0, 2, 0, 0);
                                    text.TextAlignment = System.Windows.TextAlignment.Center;
                                    text.Text = nStr.Comment;

                                    if (buttonTextColor != null)
                                    {
                                        text.Foreground = buttonTextColor;
                                    }
                                    else
                                    {
                                        text.Foreground = Brushes.Black;
                                    }

                                    if (buttonTextBGColor != null)
                                    {
                                        text.Background = buttonTextBGColor;
                                    }
                                    else
                                    {
                                        text.Background = null;
                                    }


                                    btn.Content = null;
                                    btn.Content = new StackPanel { Children = { img2, text } };
                                }

                                try
                                {
                                    GetIcon.DestroyIcon(c1.Handle);
                                }
                                catch
                                {;}

                                

                                // The bitmap is no longer needed once it has been encoded and
                                // decoded into the WPF frame.
                                c2.Dispose();


                            }
                            else if (nStr.Path.Length == 0)
                            {
                                img.Source = null;
                            }
                            else
                            {
                                if (BigButtonFlag)
                                {
                                    img.Source = StockBtnImage[curPage, row, i];
                                }
                                else
                                {
                                    img.Source = StockBtnImageSmall[curPage, row, i];
                                }

                                // The caption panel is rebuilt the same way as after a render,
                                // because the button's content was reset to the plain image at the
                                // top of the loop.
                                if (BigButtonFlag && AddBtnTxtFlag)
                                {
                                    System.Windows.Controls.Image img2 = new System.Windows.Controls.Image();
                                    img2.Height = 32;
                                    img2.Width = 32;
                                    img2.Stretch = System.Windows.Media.Stretch.None;
                                    img2.Source = img.Source;

                                    TextBlock text = new TextBlock();
                                    text.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
                                    text.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);
                                    text.Margin = new Thickness(0, 2, 0, 0);
                                    text.TextAlignment = System.Windows.TextAlignment.Center;
                                    text.Text = nStr.Comment;

                                    if (buttonTextColor != null)
                                    {
                                        text.Foreground = buttonTextColor;
                                    }
                                    else
                                    {
                                        text.Foreground = Brushes.Black;
                                    }
                                    
                                    if (buttonTextBGColor != null)
                                    {
                                        text.Background = buttonTextBGColor;
                                    }
                                    else
                                    {
                                        text.Background = null;
                                    }

                                    btn.Content = null;
                                    btn.Content = new StackPanel { Children = { img2, text } };

                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            img.Source = null;

                            if (ex.Source.ToString() == "System.Drawing")
                            {
                                // Disabling the window blocks further clicks while the message box
                                // is shown and the restart runs.
                                this.IsEnabled = false;
                                System.Windows.MessageBox.Show("WPFによる描画処理やメモリ解放に異常が生じました\n\n存在しないパスが指定された可能性もあります\n\nフリーズ回避のため当ソフトウェアを再起動します\n\n", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                                var startInfo = new ProcessStartInfo();
                                startInfo.UseShellExecute = true;
                                startInfo.FileName = System.Reflection.Assembly.GetExecutingAssembly().Location;
                                startInfo.Arguments = "NoMutex";


                                try
                                {
                                    // Unlike the restart at the top of the method, here the mutex
                                    // is released and the hooks and tray icon are torn down before
                                    // the new process is started.
                                    mutex.ReleaseMutex();
                                    mutex.Close();



                                    UnregisterHotKey(WindowHandle, HOTKEY_ID1);
                                    UnregisterHotKey(WindowHandle, HOTKEY_ID2);

                                    System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage
                            -= new System.Windows.Interop.ThreadMessageEventHandler(ComponentDispatcher_ThreadPreprocessMessage);

                                    InterceptMouse.UnhookWindowsHookEx();
                                    InterceptKey.UnhookWindowsHookEx();
                                    notifyIcon.Visible = false;
                                    notifyIcon.Dispose();

                                    FisishSettinged = true;

                                    Process.Start(startInfo);

                                    System.Threading.Thread.Sleep(500);
                                    System.Windows.Application.Current.Shutdown();
                                }
                                catch
                                {
                                    // If any teardown or start step throws, the process ends
                                    // itself at once; WaitForExit keeps this thread from running
                                    // on.
                                    Process c1 = Process.GetCurrentProcess();
                                    c1.Kill();
                                    c1.WaitForExit();
                                }
                                // Leaving here also skips marking the page as built.
                                return;
                            }
                        }
                    }
                    else
                    {
                        btn.Visibility = Visibility.Hidden;
                    }
                }
            }

            // Reached only when no restart happened. The page is marked built at the current size,
            // so the next call renders only slots whose path changed.
            if (BigButtonFlag)
            {
                if (curPage == 0)
                {
                    MakeBigButtonImageFlag0 = true;
                }
                else if (curPage == 1)
                {
                    MakeBigButtonImageFlag1 = true;
                }
                else if (curPage == 2)
                {
                    MakeBigButtonImageFlag2 = true;
                }
                else if (curPage == 3)
                {
                    MakeBigButtonImageFlag3 = true;
                }
                else if (curPage == 4)
                {
                    MakeBigButtonImageFlag4 = true;
                }
                else if (curPage == 5)
                {
                    MakeBigButtonImageFlag5 = true;
                }
            }
            else
            {
                if (curPage == 0)
                {
                    MakeSmallButtonImageFlag0 = true;
                }
                else if (curPage == 1)
                {
                    MakeSmallButtonImageFlag1 = true;
                }
                else if (curPage == 2)
                {
                    MakeSmallButtonImageFlag2 = true;
                }
                else if (curPage == 3)
                {
                    MakeSmallButtonImageFlag3 = true;
                }
                else if (curPage == 4)
                {
                    MakeSmallButtonImageFlag4 = true;
                }
                else if (curPage == 5)
                {
                    MakeSmallButtonImageFlag5 = true;
                }
            }
        }


        /// <summary>
        /// ウインドウ表示処理
        /// </summary>
        /// <param name="msg">フック時に受け取ったメッセージ</param>
        /// <param name="x1">フック時に受け取ったｘ座標</param>
        /// <param name="y1">フック時に受け取ったｙ座標</param>
        public void ShowWindow(int msg, int x1, int y1)
        {
            // Both global hooks are removed while the window is moved or toggled, and installed
            // again at every exit, including the two early returns. For WM_KEYUP, x1 carries a key
            // identifier instead of a coordinate.
            InterceptKey.UnhookWindowsHookEx();
            InterceptMouse.UnhookWindowsHookEx();

            try
            {
                int x = x1;
                int y = y1;

                try
                {
                    // For every message except WM_KEYUP, the hook's coordinates are replaced by
                    // the current cursor position in screen pixels. If reading it throws, the
                    // passed values are kept.
                    if (msg != 0x0101) //キーボード用引数のない場合の例外回避
                    {
                        System.Drawing.Point point = System.Windows.Forms.Cursor.Position; //mgs:ボタンの時の例外が出る
                        x = point.X;
                        y = point.Y;
                    }
                }
                catch { ;}



                if (msg == 0x207)//WM_MBUTTONDOWN
                {
                    // A middle click toggles the window unless NoMButtonFlag disables it.
                    if (NoMButtonFlag == false)
                    {
                        if (this.Visibility == Visibility.Hidden)
                        {
                            // One cell is Width/6 DIPs wide and the grid is centered on the
                            // cursor. For example, with Width 300, data.Col 4, DPIscaleX 1.25 and
                            // x = 1000, Left = 800 − (50×4)/2 = 700. Top also takes its cell size
                            // from Width, so cells are treated as square.
                            Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                            Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;

                            this.Topmost = true;

                            Show();
                            
                            this.Activate();
                            SetTopMostWindow(this.WindowHandle, true);
                            System.Threading.Thread.Sleep(15);
                            SetTopMostWindow(this.WindowHandle, false);
                            this.Activate();
                        }
                        else
                        {
                            this.Topmost = false;
                            this.Hide();
                        }
                    }
                }
                else if (msg == 0x0201) //WM_LBUTTONDOWN
                {
                    // The masks keep the tick count and the elapsed time non-negative across the
                    // wrap. Left clicks within 500 ms of the last edge click are ignored.
                    int retEdgeTick = Environment.TickCount & Int32.MaxValue;

                    // For example, with EdgeTickCnt = 1000 and a tick of 1300, the difference 300
                    // is below 500 and the click is ignored. The stored tick is not updated by
                    // ignored clicks, so the window is measured from the last accepted click.
                    if (((retEdgeTick - EdgeTickCnt) & Int32.MaxValue) < 500)
                    {

                        InterceptKey.SetHook();
                        InterceptMouse.SetHook();
                        return;
                    }

                    EdgeTickCnt = retEdgeTick;

                    bool retFlag = false;

                    // When this option is on, edge clicks are ignored while the foreground window
                    // covers the whole screen (within 1 pixel) and carries the WS_EX_TOPMOST
                    // extended style. Pointer size selects the 32-bit or 64-bit style getter.
                    // ForeRect is a shared field that is overwritten on each check.
                    if (EdgeDisableFlag == true)
                    {
                        IntPtr hWnd = GetForegroundWindow();
                        if (GetWindowRect(hWnd, ref ForeRect))
                        {
                            if (ForeRect.Bottom - ForeRect.Top >= SCRheight - 1 && ForeRect.Right - ForeRect.Left >= SCRwidth - 1)
                            {
                                int flag = 0x00000008; // WS_EX_TOPMOST
                                if (IntPtr.Size == 4)
                                {
                                    // 32-bit version.
                                    retFlag = (GetWindowLong(hWnd, -20) & flag) != 0; // GWL_EXSTYLE
                                }
                                else
                                {
                                    // 64-bit version.
                                    retFlag = (GetWindowLongPtr(hWnd, -20).ToInt64() & flag) != 0; // GWL_EXSTYLE
                                }
                            }

                        }
                    }

                    if(retFlag == true)
                    {
                        InterceptKey.SetHook();
                        InterceptMouse.SetHook();
                        return;
                    }

                    // SCRedgeFlag enables each edge by bit: 0x0001 top, 0x0010 bottom, 0x0100
                    // left, 0x1000 right. Top and left need an exact 0. Bottom and right accept ±5
                    // pixels around SCRheight or SCRwidth; for example, with SCRwidth 1920, any x
                    // from 1915 to 1925 counts.
                    bool retSCreEdge = false;

                    if (y == 0 && (SCRedgeFlag & 0x0001) > 0)
                    {
                        retSCreEdge = true;
                    }

                    if (y >= (SCRheight - 5) && y <= (SCRheight + 5) && (SCRedgeFlag & 0x0010) > 0)
                    {
                        retSCreEdge = true;
                    }

                    if (x == 0 && (SCRedgeFlag & 0x0100) > 0)
                    {
                        retSCreEdge = true;
                    }

                    if (x >= (SCRwidth - 5) && x <= (SCRwidth + 5) && (SCRedgeFlag & 0x1000) > 0)
                    {
                        retSCreEdge = true;
                    }

                    if (this.Visibility == Visibility.Hidden && retSCreEdge == true)
                    {
                        // The branches are tested in the order left, top, right, bottom, so a
                        // corner click is placed by the first match, whichever edge bit enabled
                        // it. At the left or top edge the window starts at 0 and is centered along
                        // that edge.
                        if (x == 0)
                        {
                            Left = x;
                            Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;
                        }
                        else if (y == 0)
                        {
                            Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                            Top = y;
                        }
                        else if (x >= (SCRwidth - 5))
                        {
                            // At the right edge, the grid's far side lands 3 DIPs past the cursor,
                            // so the cursor sits just inside the window. The bottom edge uses the
                            // same offset vertically.
                            Left = x / DPIscaleX - ((this.Width / 6) * data.Col - 3);
                            Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;
                        }
                        else if (y >= (SCRheight - 5))
                        {
                            Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                            Top = y / DPIscaleY - ((this.Width / 6) * data.Row - 3);
                        }

                        retSCreEdge = false;

                        this.Topmost = true;

                        Show();
                        this.Activate();

                        retSCreEdge = false;

                        SetTopMostWindow(this.WindowHandle, true);
                        System.Threading.Thread.Sleep(15);
                        SetTopMostWindow(this.WindowHandle, false);
                        this.Activate();

                    }
                    else
                    {
                        // While the window is visible, an edge click hides it and any other left
                        // click leaves it alone.
                        if (this.Visibility != Visibility.Hidden)
                        {
                            if (retSCreEdge == true)
                            {
                                retSCreEdge = false;

                                this.Topmost = false;
                                this.Hide();
                                retSCreEdge = false;
                            }
                        }
                    }
                }
                else if (msg == 0x0200) //WM_MOUSEMOVE
                {
                    // With auto-hide on, moving with any mouse button held outside the grid's area
                    // hides the window. The area is Left to Left+Col cells and Top to Top+Row
                    // cells in DIPs, and its height here uses Height/6.
                    if (AutoHideWinFlag == true && this.Visibility == Visibility.Visible)
                    {
                        if (System.Windows.Forms.SystemInformation.MouseButtons != 0)
                        {
                            if ((x / DPIscaleX >= Left && x / DPIscaleX <= Left + (this.Width / 6) * data.Col &&
                                 y / DPIscaleY >= Top && y / DPIscaleY <= Top + (this.Height / 6) * data.Row) == false)
                            {
                                this.Topmost = false;
                                this.Hide();
                            }
                        }
                    }

                    // MouseGestureFlag 1 to 5 selects which gesture detector receives each mouse
                    // move; any other value turns gestures off. A detector returning true shows a
                    // hidden window centered on the cursor or hides a visible one.
                    if (MouseGestureFlag > 0)
                    {
                        if (MouseGestureFlag == 1)
                        {
                            if (this.Visibility == Visibility.Hidden)
                            {
                                if (MakeMouseGesture(x, y) == true)
                                {
                                    Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                                    Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;

                                    this.Topmost = true;

                                    Show();
                                    this.Activate();
                                    SetTopMostWindow(this.WindowHandle, true);
                                    System.Threading.Thread.Sleep(15);
                                    SetTopMostWindow(this.WindowHandle, false);
                                    this.Activate();
                                }
                            }
                            else
                            {
                                if (MakeMouseGesture(x, y) == true)
                                {
                                    this.Topmost = false;
                                    this.Hide();
                                }
                            }
                        }
                        else if (MouseGestureFlag == 2)
                        {
                            if (this.Visibility == Visibility.Hidden)
                            {
                                if (MakeMouseGesturePlus(x, y) == true)
                                {
                                    Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                                    Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;

                                    this.Topmost = true;

                                    Show();
                                    this.Activate();
                                    SetTopMostWindow(this.WindowHandle, true);
                                    System.Threading.Thread.Sleep(15);
                                    SetTopMostWindow(this.WindowHandle, false);
                                    this.Activate();
                                }
                            }
                            else
                            {
                                if (MakeMouseGesturePlus(x, y) == true)
                                {
                                    this.Topmost = false;
                                    this.Hide();
                                }
                            }
                        }
                        else if (MouseGestureFlag == 3)
                        {
                            if (this.Visibility == Visibility.Hidden)
                            {
                                if (MakeMouseGestureRev(x, y) == true)
                                {
                                    Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                                    Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;

                                    this.Topmost = true;

                                    Show();
                                    this.Activate();
                                    SetTopMostWindow(this.WindowHandle, true);
                                    System.Threading.Thread.Sleep(15);
                                    SetTopMostWindow(this.WindowHandle, false);
                                    this.Activate();
                                }
                            }
                            else
                            {
                                if (MakeMouseGestureRev(x, y) == true)
                                {
                                    this.Topmost = false;
                                    this.Hide();
                                }
                            }
                        }
                        else if (MouseGestureFlag == 4)
                        {
                            if (this.Visibility == Visibility.Hidden)
                            {
                                if (MakeMouseGestureRevPlus(x, y) == true)
                                {
                                    Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                                    Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;

                                    this.Topmost = true;

                                    Show();
                                    this.Activate();
                                    SetTopMostWindow(this.WindowHandle, true);
                                    System.Threading.Thread.Sleep(15);
                                    SetTopMostWindow(this.WindowHandle, false);
                                    this.Activate();
                                }
                            }
                            else
                            {
                                if (MakeMouseGestureRevPlus(x, y) == true)
                                {
                                    this.Topmost = false;
                                    this.Hide();
                                }
                            }
                        }
                        else if (MouseGestureFlag == 5)
                        {
                            if (this.Visibility == Visibility.Hidden)
                            {
                                if (MakeMouseGestureLRLR(x, y) == true)
                                {
                                    Left = x / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                                    Top = y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;

                                    this.Topmost = true;

                                    Show();
                                    this.Activate();
                                    SetTopMostWindow(this.WindowHandle, true);
                                    System.Threading.Thread.Sleep(15);
                                    SetTopMostWindow(this.WindowHandle, false);
                                    this.Activate();
                                }
                            }
                            else
                            {
                                if (MakeMouseGestureLRLR(x, y) == true)
                                {
                                    this.Topmost = false;
                                    this.Hide();
                                }
                            }
                        }
                    }
                }
                else if (msg == 0x0101) //WM_KEYUP
                {
                    // The window toggles only when the key identifier in x equals DoubleKeyDown
                    // and lies between 1 and 5, so DoubleKeyDown = 0 disables this path.
                    if (((DoubleKeyDown == 1 && x == 1) ||
                         (DoubleKeyDown == 2 && x == 2) ||
                         (DoubleKeyDown == 3 && x == 3) ||
                         (DoubleKeyDown == 4 && x == 4) ||
                         (DoubleKeyDown == 5 && x == 5)))
                    {
                        if (this.Visibility == Visibility.Hidden)
                        {
                            // With no mouse button held, the grid is centered on the screen; for
                            // example, with SCRwidth 1920 and DPIscaleX 1.5 the center is at 640
                            // DIPs. With a button held, it is centered on the cursor instead.
                            if (System.Windows.Forms.SystemInformation.MouseButtons == 0)
                            {
                                Top = (SCRheight / DPIscaleY / 2) - ((this.Width / 6) * data.Row) / 2;
                                Left = (SCRwidth / DPIscaleX / 2) - ((this.Width / 6) * data.Col) / 2;
                            }
                            else
                            {
                                System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
                                Left = point.X / DPIscaleX - ((this.Width / 6) * data.Col) / 2;
                                Top = point.Y / DPIscaleY - ((this.Width / 6) * data.Row) / 2;
                            }

                            this.Topmost = true;

                            Show();
                            this.Activate();
                            SetTopMostWindow(this.WindowHandle, true);
                            System.Threading.Thread.Sleep(15);
                            SetTopMostWindow(this.WindowHandle, false);
                            this.Activate();

                            //Activateだけだとウインドウが表示されたときにキー入力にフォーカスできない場合のおまじない。
                            Keyboard.Focus(this);


                        }
                        else
                        {
                            this.Topmost = false;
                            this.Hide();
                        }
                    }
                }
            }
            catch (Exception x2)
            { ;
            }

            // Any exception above was swallowed, so the hooks are always reinstalled here.
            InterceptKey.SetHook();
            InterceptMouse.SetHook();
        }



        /// <summary>
        /// Changes only the z-order of the given native window. Size and position are kept by the
        /// flags, and the non-topmost call also includes SWP_SHOWWINDOW. Static, so it works on any
        /// handle.
        /// </summary>
        public static void SetTopMostWindow(IntPtr handle, bool isTopMost)
        {
            if (isTopMost)
            {
                SetWindowPos(handle, -1, 0, 0, 0, 0, 0x0003); // HWND_TOPMOST, SWP_NOSIZE | SWP_NOMOVE

            }
            else
            {
                SetWindowPos(handle, -2, 0, 0, 0, 0, 0x0043); // HWND_NOTOPMOST, SWP_NOSIZE | SWP_NOMOVE | SWP_SHOWWINDOW

            }
        }


    }
}
