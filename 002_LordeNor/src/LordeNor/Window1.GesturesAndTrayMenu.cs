/*
 * Part of the launcher window that recognises mouse gestures, resizes the window or pages through
 * icons on a wheel step, and handles the tray menu commands. Each gesture method takes the newest
 * cursor point and turns the step from the previous point (gesoldx, gesoldy) into one of four
 * directions via getAngleBetweenPoints and getDirectionByAngle. It then advances the shared
 * counter direnum and flags in dire, and returns true only when its whole stroke sequence ends
 * within MouseGestureSpan ticks of its first stroke. The menu handlers reuse a dialog whose field
 * is still set; otherwise they create it, show it modally and clear the field once it closes.
 * Other handlers rewrite DelayTime in SolsavikLaunch.xml, load numbered background images or
 * videos from the executable's folder, or restart the program after releasing its mutex, hooks and
 * tray icon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Microsoft.Win32; // レジストリ操作用
using System.Reflection; // 実行中アセンブリ
using System.Collections; // Stack
using System.Xml;
using System.Xml.XPath;
using System.Threading;
using System.Runtime.InteropServices.ComTypes;


namespace LordeNor
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
   public partial class Window1 : Window
   {
      //==[入力制限開始]==============================================================================================================
      bool MakeMouseGesture(int newX, int newY)
      {
        // Recognises right, down, left, up. direnum counts finished strokes: a right turn sets it
        // to 1 and stamps startmgtick, down moves 1 to 2, left 2 to 3, and up at 3 succeeds if no
        // more than MouseGestureSpan ticks have passed. A step counts only when its direction
        // differs from oldarrow, so a long stroke in one direction counts once. Any direction out
        // of order sets direnum back to 0.
        Window1.Arrow new_arrow = Window1.Arrow.none;
        // The angle is measured from the point stored by the previous call. A larger y gives
        // angles near 90, which getDirectionByAngle reports as down. A call with the same point as
        // before gives 0 degrees and so counts as a right step.
        double deg = getAngleBetweenPoints(gesoldx, gesoldy, newX, newY);
        new_arrow = getDirectionByAngle(deg, false);
        if (new_arrow == Window1.Arrow.left) {
          if (new_arrow != oldarrow) {
            if (direnum == 2) {
              dire[2] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.right) {
          if (new_arrow != oldarrow) {
            dire[0] = 1;
            direnum = 1;
            dire[1] = dire[2] = dire[3] = 0;
            // A right turn restarts the sequence from any state, even mid-gesture, so the time
            // limit counts from the latest right turn.
            startmgtick = Environment.TickCount;
          }
        } else if (new_arrow == Window1.Arrow.up) {
          if (new_arrow != oldarrow) {
            finishmgtick = Environment.TickCount;
            // Example: right at tick 1000, up at tick 1600 and MouseGestureSpan 800 gives 600 <=
            // 800, so the gesture succeeds. With the up at tick 1900 the test fails and the state
            // is cleared just below.
            if(direnum == 3 && (finishmgtick - startmgtick <= MouseGestureSpan)) {
              dire[3] = 1;
              direnum++;
              direnum = 0;
              // The success path returns before gesoldx and gesoldy are updated, so the next call
              // measures from the point before this up step; direnum is already 0 for a new
              // gesture.
              oldarrow = new_arrow;
              return true;
            }
            dire[1] = dire[2] = dire[3] = 0;
            direnum = 0;
          }
        } else if (new_arrow == Window1.Arrow.down) {
          if (new_arrow != oldarrow) {
            if(direnum == 1) {
              dire[1] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        }
        // Saving the direction and point last lets the next call compare against this step;
        // same-direction steps still move the reference point forward.
        oldarrow = new_arrow;
        gesoldx = newX;
        gesoldy = newY;
        return false;
      }
      //--[入力制限ジェスチャー開始]----------------------------------------------------------------------------------------------------
      bool MakeMouseGesturePlus(int newX, int newY)
      {
        // Recognises right, down, left, up, right, down. The opening right needs only direnum 0,
        // not a change of direction. A right turn at direnum 4 becomes the fifth stroke, and down
        // at direnum 5 is the last, checked against MouseGestureSpan.
        Window1.Arrow new_arrow = Window1.Arrow.none;
        double deg = getAngleBetweenPoints(gesoldx, gesoldy, newX, newY);
        new_arrow = getDirectionByAngle(deg, false);
        if (new_arrow == Window1.Arrow.left) {
          if (new_arrow != oldarrow) {
            if (direnum == 2) {
              dire[2] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.right) {
          // While direnum is 0, a rightward step starts the gesture. Once direnum is 1, further
          // right steps fall to the branch below and are ignored until the direction changes.
          if (direnum == 0) {
            dire[0] = 1;
            direnum = 1;
            dire[1] = dire[2] = dire[3] = 0;
            startmgtick = Environment.TickCount;
          }
          else if (new_arrow != oldarrow) {
            if (direnum == 4) {
              dire[4] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.up) {
          if (new_arrow != oldarrow) {
            if (direnum == 3) {
              dire[3] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.down) {
          if (new_arrow != oldarrow) {
            finishmgtick = Environment.TickCount;
            // Down is both the second stroke (direnum 1) and the last (direnum 5). A last down
            // that arrives too late falls through to the direnum == 1 test, fails it and clears
            // the state.
            if (direnum == 5 && (finishmgtick - startmgtick <= MouseGestureSpan)) {
              dire[5] = 1;
              direnum++;
              direnum = 0;
              oldarrow = new_arrow;
              return true;
            }
            if (direnum == 1) {
              dire[1] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        }
        oldarrow = new_arrow;
        gesoldx = newX;
        gesoldy = newY;
        return false;
      }
      bool MakeMouseGestureRev(int newX, int newY)
      {
        // Mirror of MakeMouseGesture for left, down, right, up: a left turn restarts the sequence,
        // and the up stroke at direnum 3 is checked against MouseGestureSpan.
        Window1.Arrow new_arrow = Window1.Arrow.none;
        double deg = getAngleBetweenPoints(gesoldx, gesoldy, newX, newY);
        new_arrow = getDirectionByAngle(deg, false);
        if (new_arrow == Window1.Arrow.left) {
          if (new_arrow != oldarrow) {
            dire[0] = 1;
            direnum = 1;
            // As in the right-first version, every left turn restamps startmgtick, so the time
            // limit runs from the latest left turn.
            dire[1] = dire[2] = dire[3] = 0;
            startmgtick = Environment.TickCount;
          }
        } else if (new_arrow == Window1.Arrow.right) {
          if (new_arrow != oldarrow) {
            if (direnum == 2) {
              dire[2] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.up) {
          if (new_arrow != oldarrow) {
            finishmgtick = Environment.TickCount;
            if (direnum == 3 && (finishmgtick - startmgtick <= MouseGestureSpan)) {
              dire[3] = 1;
              direnum++;
              direnum = 0;
              oldarrow = new_arrow;
              return true;
            }
            dire[1] = dire[2] = dire[3] = 0;
            direnum = 0;
          }
        } else if (new_arrow == Window1.Arrow.down) {
          if (new_arrow != oldarrow) {
            if (direnum == 1) {
              dire[1] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        }
        oldarrow = new_arrow;
        gesoldx = newX;
        gesoldy = newY;
        return false;
      }
      bool MakeMouseGestureRevPlus(int newX, int newY)
      {
        // Mirror of MakeMouseGesturePlus for left, down, right, up, left, down. The opening left
        // needs only direnum 0, a left turn at direnum 4 is the fifth stroke, and down at direnum
        // 5 finishes it within the time limit.
        Window1.Arrow new_arrow = Window1.Arrow.none;
        double deg = getAngleBetweenPoints(gesoldx, gesoldy, newX, newY);
        new_arrow = getDirectionByAngle(deg, false);
        if (new_arrow == Window1.Arrow.left) {
          if (direnum == 0) {
            dire[0] = 1;
            direnum = 1;
            dire[1] = dire[2] = dire[3] = 0;
            startmgtick = Environment.TickCount;
          } else if (new_arrow != oldarrow) {
            // Left is both the first stroke (direnum 0) and the fifth (direnum 4 to 5); a left
            // turn at any other count resets.
            if (direnum == 4) {
              dire[4] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.right) {
          if (new_arrow != oldarrow) {
            if (direnum == 2) {
              dire[2] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.up) {
          if (new_arrow != oldarrow) {
            if (direnum == 3) {
              dire[3] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.down) {
          if (new_arrow != oldarrow) {
            finishmgtick = Environment.TickCount;
            // Example: with MouseGestureSpan 1000, left at tick 5000 and the final down at tick
            // 5900 succeeds. A final down at tick 6200 fails the test, then fails direnum == 1,
            // and clears the state.
            if (direnum == 5 && (finishmgtick - startmgtick <= MouseGestureSpan)) {
              dire[5] = 1;
              direnum++;
              direnum = 0;
              oldarrow = new_arrow;
              return true;
            }
            if (direnum == 1) {
              dire[1] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        }
        oldarrow = new_arrow;
        gesoldx = newX;
        gesoldy = newY;
        return false;
      }
      bool MakeMouseGestureLRLR(int newX, int newY)
      {
        // Recognises left, right, left, right. An up or down turn at any point clears the
        // sequence, and the final right at direnum 3 must come within MouseGestureSpan ticks of
        // the first left step.
        Window1.Arrow new_arrow = Window1.Arrow.none;
        double deg = getAngleBetweenPoints(gesoldx, gesoldy, newX, newY);
        new_arrow = getDirectionByAngle(deg, false);
        if (new_arrow == Window1.Arrow.left) {
          if (direnum == 0) {
            dire[0] = 1;
            direnum = 1;
            dire[1] = dire[2] = dire[3] = 0;
            startmgtick = Environment.TickCount;
          } else if (new_arrow != oldarrow) {
            if (direnum == 2) {
              dire[2] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.right) {
          if (new_arrow != oldarrow) {
            finishmgtick = Environment.TickCount;
            if (direnum == 3 && (finishmgtick - startmgtick <= MouseGestureSpan)) {
              dire[3] = 1;
              direnum++;
              direnum = 0;
              oldarrow = new_arrow;
              return true;
            }
            // Right is both the second stroke (direnum 1 to 2) and the last. A final right that
            // arrives too late reaches this test with direnum 3 and resets the state.
            if (direnum == 1) {
              dire[1] = 1;
              direnum++;
            }
            else {
              dire[1] = dire[2] = dire[3] = 0;
              direnum = 0;
            }
          }
        } else if (new_arrow == Window1.Arrow.up) {
          if (new_arrow != oldarrow) {
            // Vertical turns are never part of this gesture, so they only reset it.
            dire[1] = dire[2] = dire[3] = 0;
            direnum = 0;
          }
        } else if (new_arrow == Window1.Arrow.down) {
          if (new_arrow != oldarrow) {
            dire[1] = dire[2] = dire[3] = 0;
            direnum = 0;
          }
        }
        oldarrow = new_arrow;
        gesoldx = newX;
        gesoldy = newY;
        return false;
      }
      //--[入力制限ジェスチャー終了]----------------------------------------------------------------------------------------------------
      // 二点間の角度(0...360)を計算
      public double getAngleBetweenPoints(double px1, double py1, double px2, double py2)
      {
        // Returns degrees in [0, 360) measured from the positive x axis toward positive y,
        // computing Atan and fixing the quadrant by hand. Example: from (0,0) to (1,-2), dx > 0
        // and dy < 0, so Atan(-2) is about -63.4 degrees. Adding 360 gives about 296.6, which
        // getDirectionByAngle reports as up.
        double dx = px2 - px1;
        double dy = py2 - py1;
        double rad = 0.0;

        // Axis-aligned cases come first because Atan(dy / dx) would divide by zero; two equal
        // points give 0.
        if (dx == 0) {
            if (dy == 0) {
                rad = 0;
            } else if (dy > 0) {
                rad = Math.PI / 2;
            } else {
                rad = Math.PI * 3 / 2;
            }
        } else if (dy == 0) {
            if (dx > 0) {
                rad = 0;
            } else {
                rad = Math.PI;
            }
        } else if (dx < 0) {
            // For dx < 0, Atan returns the opposite direction, so 180 degrees is added. Example:
            // dx = -1, dy = -1 gives 45 + 180 = 225.
            rad = Math.Atan(dy / dx) + Math.PI;
        } else if (dy < 0) {
            rad = Math.Atan(dy / dx) + Math.PI * 2;
        } else {
            rad = Math.Atan(dy / dx);
        }

        double dis_deg = rad * 180 / Math.PI;

        return dis_deg;
      }

      // 角度から方向へ
      public Window1.Arrow getDirectionByAngle(double deg, bool fullDirections = false)
      {
        // The four-way mapping uses 90-degree sectors centred on the axes: 225 to 315 up, 135 to
        // 225 left, 45 to 135 down, and 315 through 0 to 45 right. Every call in this file passes
        // false.
        if (fullDirections)
        {
          // The eight-way mapping shifts by 22.5 and divides by 45 to get a sector index, which is
          // cast to Arrow by value. Example: 100 degrees gives 122.5 / 45 = 2.72, truncated to 2.
          // Angles above 337.5 are folded to 0 first, while exactly 337.5 yields 8.
          deg = (deg > 337.5 ? 0 : deg); deg = ((deg + 22.5) / 45.0);
          return (Window1.Arrow)((byte)deg);
        } else {
          if (deg >= 225 && deg < 315) {
              return Window1.Arrow.up;
          } else if (deg >= 135 && deg < 225) {
              return Window1.Arrow.left;
          } else if (deg >= 45 && deg < 135) {
              return Window1.Arrow.down;
          } else if ((deg >= 315 && deg <= 360) || (deg >= 0 && deg < 45)) {
              return Window1.Arrow.right;
          } else {
              return Window1.Arrow.none;
          }
        }
      }
      ////==[入力制限終了]==============================================================================================================

      //==[常時前面表示のオン・オフ切替]==============================================================================================
      void Window_Deactivated(object sender, EventArgs e)
      {
        // 現在Shiftキーが押されているかどうか取得 ＋ 押されていたら、非表示にする
        ushort ShiftKeyState = GetAsyncKeyState(KeyState.SHIFT);  //16バーチャルキーコードで、Shiftキー
        // GetAsyncKeyState sets the high bit 0x8000 while the key is down. The window therefore
        // drops topmost and hides only when focus leaves it with Shift held.
        if ((ShiftKeyState & 0x8000) == 0x8000)
        {
          Topmost = false;
          Hide();
        }
      }
      ////==[常時前面表示のオン・オフ切替]==============================================================================================

      //==[アイコン表示スクロール実装]================================================================================================
      // true はアイコンスクロール処理ができた場合
      //     → 表示中でかつ、[Ctrl]が押されている時にアイコンサイズ変更
      //     → もしくは[Ctrl]が押されていない時にアイコンスクロール
      public bool ScrolIcons(int next)
      {
        // Returns false and changes nothing while the window is not visible. With Ctrl held the
        // step resizes the window; otherwise curPage cycles through 0 to 5. In that cycle next ==
        // 1 increments and wraps 5 to 0, and any other value decrements and wraps 0 to 5. Both
        // routes return true.
        if (this.Visibility == Visibility.Visible)
        {
          // 現在[Ctrl]キーが押されているかどうか取得し
          ushort CtrlKeyState = GetAsyncKeyState(KeyState.CTRL);   //17バーチャルキーコードで、[Ctrl]キー
          if ((CtrlKeyState & 0x8000) == 0x8000)
          {
            // もし[Ctrl]キーが押されていたら、アイコンのサイズ変更を続ける。
            if (next == 1) {
              // ExpandWinRate moves in 0.25 steps and stays within 1 to 5; next == 1 shrinks it
              // and any other value grows it.
              ExpandWinRate -= 0.25; if (ExpandWinRate <= 1) { ExpandWinRate = 1; }
            } else {
              ExpandWinRate += 0.25; if (ExpandWinRate >= 5) { ExpandWinRate = 5; }
            }

            // Big-button layouts scale a fixed base of 288, or 384 when AddBtnTxtFlag is set,
            // instead of OrgWidth and OrgHeight. Example: ExpandWinRate 1.5 with big buttons and
            // no text gives a 432 by 432 window.
            if (BigButtonFlag) {
              if (!AddBtnTxtFlag) {
                this.Height = 288 * ExpandWinRate;
                this.Width = 288 * ExpandWinRate;
              } else {
                this.Height = 384 * ExpandWinRate;
                this.Width = 384 * ExpandWinRate;
              }
            } else {
              this.Height = OrgHeight * ExpandWinRate;
              this.Width = OrgWidth * ExpandWinRate;
            }

            return true;
          }
          // ここまで到達したということは[Ctrl]キーが押されていなかったということなので、気を取り直してアイコンのスクロールを実施する
          if (next == 1)
          {
            // next=1の場合は前のページに移る
            curPage++; if (curPage >= 6) { curPage = 0; }
          }
          else
          {
            // それ以外の場合は次のページに移る
            curPage--; if (curPage < 0) { curPage = 5; }
          }


          //--[背景が連動型だったら本処理（活性・非活性に合わせた背景変更）]--------------------------
          if (BackgroundPNGnum == 9)                       //１～９の９が設定されていたら設定されている番号のものを使う。
          {
            // アクティブPNGNumberについて
            //     curPage = 0 なら 1
            //     curPage = 1 なら 2 …というふうにアクティブ状態の背景画像をセットする。
            string PNGresouceName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGI" + (curPage + 1).ToString() + ".png";
            // BackgroundPNGnum 9 selects the image numbered after the page: page 0 uses
            // SolsavikLaunchBGI1.png and page 5 uses SolsavikLaunchBGI6.png. A missing file leaves the
            // background empty.
            if (File.Exists(PNGresouceName))
            {
              try
              {
                // The brush is rebuilt on every page change so the page-linked image follows
                // curPage. ButtonBGOpacity sets its transparency, and UniformToFill covers the
                // whole window, cropping the image when the aspect ratios differ.
                ImageBrush ib = new ImageBrush();
                ib.ImageSource = new BitmapImage(new Uri(PNGresouceName, UriKind.Absolute));
                ib.Opacity = ButtonBGOpacity;
                ib.Stretch = Stretch.UniformToFill;
                // A file that cannot be decoded is reported here and leaves the old background.
                this.Background = null;
                this.Background = ib;
              }
              catch (Exception ex2)
              {
                System.Windows.MessageBox.Show("背景画像設定時例外発生: " + ex2.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
              }
            } else {          //背景設定ファイルが見つからない場合背景なしとする。
              this.Background = null;
            }
          }
          ////--[背景が連動型だったら本処理（活性・非活性に合わせた背景変更）]--------------------

          PopulateButtons();
          // PopulateButtons redraws the buttons for the new curPage whatever background mode is
          // set.
          return true;
        }
        else 
        {
          return false; 
        }
      }
      ////==[アイコン表示スクロール実装]================================================================================================

      //==[メニューの各項目の実装]====================================================================================================
      // トレイバルーンクリック処理
      private void MenuItem_Show(object sender, RoutedEventArgs e)
      {
      }

      // 「ネコ起動君設定」メニュー処理
      private void MenuItem_Setting(object sender, RoutedEventArgs e)
      {
        // メインウインドウ非表示化。
        InterceptMouse.UnhookWindowsHookEx();
        // The mouse hook is removed before the settings window appears, and each path that ends
        // normally installs it again.
        this.Hide();

        //二重起動防止用：すでに設定画面起動済みならそこに飛ばす（ない場合は２回目の設定画面が起動）
        IntPtr hWnd = IntPtr.Zero;
        hWnd = FindWindow(null, "動作設定(ファイルやフォルダの単独/複数ドラッグ・アンド・ドロップ対応)");
        try
        {
          // インスタンスが生成されているかどうか
          if (setting != null)
          {
            // 起動中なら前面に表示するだけ
            InterceptMouse.SetHook();
            // An existing settings window is only brought forward, and the main window stays
            // hidden.
            setting.Activate();
            return;
          }
          else
          {
            // データを設定ダイアログに渡す
            setting = new Settings(ref this.data,  ref this.pathorg,  ref this.StockBtnImage, ref this.StockBtnImageSmall,
                                  ref this.MakeBigButtonImageFlag0,
                                  ref this.MakeBigButtonImageFlag1,
                                  ref this.MakeBigButtonImageFlag2,
                                  ref this.MakeBigButtonImageFlag3,
                                  ref this.MakeBigButtonImageFlag4,
                                  ref this.MakeBigButtonImageFlag5);

            // 実行
            setting.Activate();
            // ShowDialog blocks until the settings window closes. The fields above were passed by
            // ref, so the constructor could assign to them, and SettingUpdate and PopulateButtons
            // run only after the window closes.
            setting.ShowDialog();
            // Clearing setting lets the next menu click create a fresh window instead of
            // activating a closed one.
            setting = null;

            // メインウインドウ非表示化解除。
            InterceptMouse.UnhookWindowsHookEx();

            // 得られた結果をオイラに入れる
            SettingUpdate();
            PopulateButtons();

            InterceptMouse.SetHook();
          }
        }
        catch (System.ComponentModel.Win32Exception ex1)
        {
          System.Windows.MessageBox.Show("設定時例外発生: " + ex1.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // Reached after the dialog path and after a caught Win32Exception; the already-open path
        // installed the hook before returning.
        InterceptMouse.SetHook();
      }

      // 「終了」メニュー処理
      private void MenuItem_Exit(object sender, RoutedEventArgs e)
      {
        //二重起動防止用：すでに背景マネージャー動作中なら起動中であることを確認する
        IntPtr hWndMan = IntPtr.Zero;
        hWndMan = FindWindow(null, "背景画像・背景動画マネージャー");

        //背景マネージャーを終了させる
        try
        {
          // Any exception from closing the background manager is swallowed so that MakeAutoExeEnd
          // and Shutdown still run.
          if (BGman != null) { BGman.Close(); }
        }
        catch
        {}

        MakeAutoExeEnd();

        //自分を終了
        System.Windows.Application.Current.Shutdown();
      }

      // 「バージョン情報」メニュー処理
      private void MenuItem_AboutClick(object sender, RoutedEventArgs e)
      {
          // The main window is hidden before the About window opens and is not shown again by this
          // handler.
          if(this.Visibility != Visibility.Hidden)
          {
            Topmost = false;
            Hide();
          }
        //二重起動防止用：すでにバージョン情報起動済みならそこに飛ばす（ない場合は２回目のバージョン情報が起動）
        IntPtr hWnd = IntPtr.Zero;
        hWnd = FindWindow(null, "SolsavikLaunchのバージョン情報");

        // インスタンスが生成されているかどうか
        if (about != null)
        {
          // 起動中なら前面に表示するだけ
          about.Activate();
        }
        else
        {
          // 実行
          about = new About();
          // ShowDialog blocks until About closes; about is then cleared so the next click builds a
          // new window.
          about.Activate();
          about.ShowDialog();
          about = null;
        }
      }

      // 「簡易ヘルプ」メニュー処理
      private void MenuItem_HelpClick(object sender, RoutedEventArgs e)
      {
        if(this.Visibility != Visibility.Hidden)
        {
          Topmost = false;
          // As with About, the main window stays hidden after the help window closes.
          Hide();
        }
        //二重起動防止用：すでに簡易ヘルプ起動済みならそこに飛ばす（ない場合は２回目の簡易ヘルプが起動）
        IntPtr hWnd = IntPtr.Zero;
        hWnd = FindWindow(null, "SolsavikLaunchの簡易ヘルプ");

        // インスタンスが生成されているかどうか
        if (manual != null)
        {
          // 起動中なら前面に表示するだけ
          manual.Activate();
        }
        else
        {
          // 実行
          manual = new Manual();
          manual.Activate();
          // manual is cleared once the modal help window closes, so a later click opens a new one.
          manual.ShowDialog();
          manual = null;
        }
      }

      // 「ヘルプ(リファレンス)」メニュー処理
      private void MenuItem_OnlineHelpClick(object sender, RoutedEventArgs e)
      {
      //    オンラインHelp起動
      System.Diagnostics.Process.Start(
       "https://help.example/webhelp/_RESOURCE/MenuItem/another/anotherSolsavikLaunch.html"
      );
      }

      //SolsavikLaunch.xmlを関連付けされたエディタで開く
      private void MenuItem_OpenXMLasTXT(object sender, RoutedEventArgs e)
      {          
        String link = String.Empty;
        try
        {
            // Only the extension of this name matters: it selects the command registered for .txt
            // files.
            String file = "Solsavik.txt";
            // 実行ファイルへのパスが無い場合は「<SystemRoot>\System32\Notepad.exe」が実行ファイルになります
            String exe = FindAssociatedCommand(file,"open");
            // An empty result means no command is registered, so the Notepad path under
            // %SystemRoot%, passed through GetRealPath, is used instead.
            if(exe.Length == 0) {
              exe = GetRealPath("%SystemRoot%\\System32\\Notepad.exe");
            }


            // The XML path is wrapped in quotes so that a folder name with spaces stays one
            // argument.
            String xmlfile = "\"" + System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunch.xml\"";
            // ここは、実行ファイルがなにかによって異なるため、ちいと場当たり的。
            // ShellExecuteで起動した場合は、起動ファイル名として「 %1」が入ったコマンドラインが返されるので、
            // ただ単に「 %1」というパラメータを渡しちゃうと、ランチャの動作としてはNGってほうが多いので
            // 抜いちゃう処理をしてます。
            exe = exe.Replace(" %1", "");
            // Example: a registered command "editor.exe %1" becomes "editor.exe" after the removal
            // above, and the quoted XML path is passed as Arguments. link keeps the command for
            // the error message.
            link = exe;

            System.Diagnostics.Process p = new System.Diagnostics.Process();  //プロセスインスタンスを生成
            p.StartInfo.FileName = exe;             // 起動する実行ファイルを設定
            p.StartInfo.Arguments = xmlfile;       //ファイルへのパス＋ファイル名を指定して実行
            p.Start();                                    //プロセスを開始 
          }
        catch
        {
          // link is set only after the command has been looked up, so a failure before that point
          // reports an empty command.
          System.Windows.MessageBox.Show("設定ファイルのオープンに失敗しました\n\nコマンド：" + link, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }

      // 拡張子から関連付けされているコマンドを見つけ出す
      public static string FindAssociatedCommand(string fileName, string extra) {
        // Example: "Solsavik.txt" gives ".txt". A name with no extension gives an empty string,
        // and the method returns empty.
        string extension = Path.GetExtension(fileName);
        if (extension.Length == 0 || extension[0] != '.') return String.Empty;
        // ケース１．拡張子のキーに直接shellが登録されている場合
        if (ExistClassesRootKey(extension + "\\shell")) {
          return GetShellCommandFromClassesRoot(extension, extra);
        }

        // ケース２．original fileName の拡張子を参照する場合
        string fileType = GetDefaultValueFromClassesRoot(extension);
        // Case 2: the extension key's default value names a file-type key, and the command is
        // looked up under that key. No file type means no command.
        if (fileType.Length == 0) return String.Empty;
        return GetShellCommandFromClassesRoot(fileType, extra);
      }
      public static string FindAssociatedCommand(string fileName) {
        // The one-argument form always asks for the open verb. The default-verb lookup in
        // GetShellCommandFromClassesRoot therefore runs only when a caller passes an empty string.
        return FindAssociatedCommand(fileName, "open");
      }

      // SubKey として keyName が含まれていれば true
      private static bool ExistClassesRootKey(string keyName) {
        // The key is opened only to test that it exists and is closed at once.
        RegistryKey rk = Registry.ClassesRoot.OpenSubKey(keyName);
        if (rk == null) return false;
        rk.Close();
        return true;
      }
      // keyName の (Default) の値を返す
      private static string GetDefaultValueFromClassesRoot(string keyName) {
        RegistryKey rk = Registry.ClassesRoot.OpenSubKey(keyName);
        if (rk == null) return String.Empty;
        // An empty value name reads the key's (Default) value; a key without one yields
        // string.Empty through the default argument.
        string result = (string)rk.GetValue(String.Empty, string.Empty);
        rk.Close();
        return result;
      }

      private static string GetShellCommandFromClassesRoot(string fileType, String extra) {
          // With no verb given, the shell key's default value supplies the verb list. Its first
          // comma-separated entry is used, falling back to open.
          if(extra.Length == 0){
            extra = GetDefaultValueFromClassesRoot(fileType + "\\shell");
            extra = extra.Split(',')[0];
            if (extra.Length == 0) extra = "open";
          }
          // Example: fileType "txtfile" with verb "open" reads the default value of
          // txtfile\shell\open\command, which is empty when that key is missing.
          return GetDefaultValueFromClassesRoot(String.Format("{0}\\shell\\{1}\\command", fileType, extra));
      }

      // 「背景画像・背景動画マネージャー」メニュー
      private void MenuItem_BGmanager(object senderBG, RoutedEventArgs eBG)
      {
        // The main window is hidden while the manager is open and is shown again at the end only
        // if this call reaches that point.
        if(this.Visibility != Visibility.Hidden)
        {
          Topmost = false;
          Hide();
        }
        //二重起動防止用：すでに背景マネージャー起動済みならそこに飛ばす（ない場合は２回目の背景マネージャーが起動）
        IntPtr hWndMan = IntPtr.Zero;
        hWndMan = FindWindow(null, "背景画像・背景動画マネージャー");

        // 背景処理タブでOKが押された後に戻ってきた場合
        try
        {
          // インスタンスが生成されているかどうか
          if (BGman != null)
          {
            // 起動中なら前面に表示するだけ
            BGman.Activate();
            // Returning here skips the restore at the end, so the main window stays hidden while
            // the existing manager is brought forward.
            return;
          }
          else
          {
            // 背景処理マネージャー画面を表示
            BGman = new BGmanager(); 

            // 実行
            BGman.Activate();
            BGman.ShowDialog();

            // もし背景マネージャー画面で「OK」が押された場合（RetValに42がセットされてDialogResultにOKが返される）
            if (BGman.RetVal == 42)
            {

              // 背景画像を適用するための前提としてウインドウの大きさを設定
              switch (BGman.BGexpandTimes) {
                 // BGexpandTimes sets the window size relative to CopyWinXsize and CopyWinYsize
                 // before the background is applied. Example with 100 by 100: 1 gives 200 by 200,
                 // 3 gives 200 by 150, and 6 gives 300 by 225. Cases 2 and 5 scale the height by 9
                 // / AddBtnTxtBtnHeight, and other values leave the size unchanged.
                 case 0:
                     this.Width = CopyWinXsize * 1;
                     this.Height = CopyWinYsize * 1;
                     break;
                 case 1:
                     this.Width = CopyWinXsize * 2;
                     this.Height = CopyWinYsize * 2;
                     break;
                 case 2:
                     this.Width = CopyWinXsize * 2;
                     this.Height = CopyWinYsize * 2 * 9.0 / AddBtnTxtBtnHeight;
                     break;
                 case 3:
                     this.Width = CopyWinXsize * 2;
                     this.Height = CopyWinYsize * 3.0 / 2.0;
                     break;
                 case 4:
                     this.Width = CopyWinXsize * 3;
                     this.Height = CopyWinYsize * 3;
                     break;
                 case 5:
                     this.Width = CopyWinXsize * 3;
                     this.Height = CopyWinYsize * 3 * 9.0 / AddBtnTxtBtnHeight;
                     break;
                 case 6:
                     this.Width = CopyWinXsize * 3;
                     this.Height = CopyWinYsize * 3 * 3.0 / 4.0;
                     break;
              }

              // PngNum 1 to 9 selects an image, 10 to 18 a video, and any other value clears the
              // background.
              int pngNum = BGman.PngNum;
              // もし背景で選択されているのがPNG画像だった場合（1～8/9が選択されている場合）
              if ((pngNum >= 1) && (pngNum <= 9))
              {
                // Drops the reference to any earlier video element when switching to an image.
                McMediaElement = null;
                // 背景画像番号が得られたらセットする
                BackgroundPNGnum = pngNum;

                // 背景地の設定シナリオに応じて背景画像ファイル名を特定
                string PNGresouceName; 
                // Numbers 1 to 8 name one fixed file. 9 follows the current page, the same rule
                // ScrolIcons applies on each page change.
                if(pngNum != 9)  //1～8の場合
                {
                  PNGresouceName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGI" + pngNum.ToString() + ".png";
                } else{         //9の場合
                  PNGresouceName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGI" + (curPage + 1).ToString() + ".png";
                }
                // 背景設定ファイル（1～8/9）が存在するかチェックし
                if (File.Exists(PNGresouceName))
                {
                    // 背景設定ファイルが見つかった場合背景設定ファイルからロードして背景画像をセット
                    try{
                      ImageBrush ib = new ImageBrush();
                      ib.ImageSource = new BitmapImage(new Uri(PNGresouceName, UriKind.Absolute));
                      ib.Opacity = ButtonBGOpacity;
                      ib.Stretch = Stretch.UniformToFill;
                      this.Background = null;
                      this.Background = ib;
                    }
                    catch (Exception ex2)
                    {
                      System.Windows.MessageBox.Show("背景画像設定時例外発生: " + ex2.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
              
                }
                else
                {          
                    //背景設定ファイルが見つからない場合背景なしとする。
                    this.Background = null;
                }
              }
              // もし背景で選択されているのが動画だった場合（10～18が選択されている場合）
              else if((pngNum >= 10) && (pngNum <= 18))
              {
                // 背景画像番号が得られたらセットする
                BackgroundPNGnum = pngNum;


                // 参照する動画ファイルの決定

                string MediaresouceName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGV" + (pngNum-9).ToString();
                // A video number becomes a file number by subtracting 9, so 12 reads
                // SolsavikLaunchBGV3. For 18, the number comes from FindNextMov(OrgCurMovNum)
                // instead.
                if (pngNum == 18)    //10～17の場合は指定通りで良いが、18の場合はシャッフル再生のための次回ファイル番号を見つけてくる
                {
                  MediaresouceName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SolsavikLaunchBGV" + FindNextMov(OrgCurMovNum).ToString();
                }

                // 背景設定ファイル（SolsavikLaunchBGV・xxx.mp4)が存在するかチェックし
                String MediaresouceName2 = MediaresouceName + ".mp4";
                // Extensions are tried in the order mp4, wmv, mpg, avi. .avi is chosen without a
                // check and tested once more below, so when none exists the background is cleared.
                if (File.Exists(MediaresouceName2))
                {
                  //何もしない＝mp4パスが適用された状態でそのまま行くだけ( ゜д゜)ポカーン
                }
                else
                {
                   MediaresouceName2 = MediaresouceName + ".wmv";
                  if (File.Exists(MediaresouceName2))
                  {
                    //何もしない
                  }
                  else
                  {
                    MediaresouceName2 = MediaresouceName + ".mpg";
                    if (File.Exists(MediaresouceName2))
                    {
                      //何もしない
                    }
                    else
                    {
                      MediaresouceName2 = MediaresouceName + ".avi";
                    }
                  }
                }

                if (File.Exists(MediaresouceName2))
                {
                  //動画対応のため、ウインドウの背景にVisualBrushを設定する
                  try{
                    // A new MediaElement is built for each change and is painted as the window
                    // background through the VisualBrush below.
                    McMediaElement = null;
                    McMediaElement = new MediaElement();
                    McMediaElement.Source = new Uri(MediaresouceName2, UriKind.Absolute);

                    // 音声もミュートしたい場合は
                    // MediaElement.IsMutedプロパティをtrueにしておく必要があります
                    McMediaElement.IsMuted = false;
                    // When playback ends, the mouse hook is removed while SettingUpdateMov runs
                    // and is then installed again.
                    McMediaElement.MediaEnded += (sender1, e1) =>
                    {
                      InterceptMouse.UnhookWindowsHookEx();
                      SettingUpdateMov();

                      InterceptMouse.SetHook();
                    };

                    // 背景生成
                    VisualBrush vb = new VisualBrush();
                    vb.Visual = McMediaElement;
                    vb.Opacity = ButtonBGOpacity;                                          //背景不透明度
                    vb.Stretch = System.Windows.Media.Stretch.UniformToFill;              //背景配置方法
                    this.Background = null;
                    this.Background = vb;
                  }
                  catch (System.ComponentModel.Win32Exception ex2)
                  {
                    System.Windows.MessageBox.Show("背景動画設定時例外発生: " + ex2.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                  }
              
                }
                else
                {          
                    //動画の背景設定ファイルが見つからない場合背景なしとする。
                    this.Background = null;
                }
              }
              else
              {
                //メインウインドウの背景の画像と動画を一応、解放
                BackgroundPNGnum = 0;
                // BackgroundPNGnum 0 also stops ScrolIcons from swapping page images.
                this.Background = null;
              }
            }
          }
        }
        catch (System.ComponentModel.Win32Exception ex1)
        {
          System.Windows.MessageBox.Show("背景マネージャー表示時例外発生: " + ex1.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        // BGman is cleared after the dialog, whether or not OK was pressed, so the next click
        // opens a new manager.
        BGman = null;

        if(this.Visibility == Visibility.Hidden)
        {
          // The window comes back topmost. SetTopMostWindow then sets and, after 50 ms, clears the
          // topmost state on WindowHandle before the window is activated again.
          Topmost = true;
          Show();
          Activate();
          SetTopMostWindow(WindowHandle, true);
          Thread.Sleep(50); //つつつっと移動できれば良いので、ディレイをどうしても抑止したい場合ここを削る！
          SetTopMostWindow(WindowHandle, false);
          this.Activate();
        }
      }

      // 「個別起動用ホットキー」メニュー
      private void MenuItem_HotKeymanager(object senderBG, RoutedEventArgs eBG)
      {
        // Follows the background manager's pattern, but the main window is not shown again
        // afterwards and every exception is swallowed.
        if(this.Visibility != Visibility.Hidden)
        {
          Topmost = false;
          Hide();
        }
        //二重起動防止用：すでに個別起動用ホットキー起動済みならそこに飛ばす（ない場合は２回目の個別起動用ホットキーが起動）
        IntPtr hWnd = IntPtr.Zero;
        hWnd = FindWindow(null, "個別起動用ホットキー設定");

        // 個別起動用ホットキー
        try
        {
          // インスタンスが生成されているかどうか
          if (hotkeys != null)
          {
            // 起動中なら前面に表示するだけ
            hotkeys.Activate();
          }
          else
          {
            // 個別起動用ホットキー画面を表示
            hotkeys = new HotKeys(ref this.data);

            // 実行
            hotkeys.Activate();
            // HotKeys receives data by ref; hotkeys is cleared after the dialog closes so the next
            // click creates a new one.
            hotkeys.ShowDialog();

            hotkeys = null;
          }
        }
        catch{}
      }

    //--[終了処理NOMUTEX処理開始]-------------------------------------------
    private void MenuItem_RebootClickNoAdmin(object sender, RoutedEventArgs e)
    {
      // Processクラスのインスタンスを用意する
      System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();

      // ShellExecuteを使用するようにする
      p.UseShellExecute = true;

      // 起動ファイル
      p.FileName = System.Reflection.Assembly.GetExecutingAssembly().Location;

      // 起動ファイルへの引数
      p.Arguments = "NoMutex"; // 必須

      // Teardown happens before the new process starts. It releases the mutex, unregisters both
      // hotkeys, detaches the message handler and the mouse and keyboard hooks, and removes the
      // tray icon, so this instance no longer holds any of them.
      try
      {
        // ---------------------------------------(1)再起動なので起動済みの自分を終了する前に、二重起動防止用のミューテックスを解除する
        mutex.ReleaseMutex(); // ミューテックスの解除
        mutex.Close();

        // ---------------------------------------(2)登録済み各種フックの解除を行う
        //--[常駐用アイコンメニューの解除/CLOSE]---------------------------------------
        UnregisterHotKey(WindowHandle, HOTKEY_ID1);
        UnregisterHotKey(WindowHandle, HOTKEY_ID2);

        // マウス / キーボードフックをはずす
        ComponentDispatcher.ThreadPreprocessMessage -= ComponentDispatcher_ThreadPreprocessMessage;

        InterceptMouse.UnhookWindowsHookEx();
        InterceptKey.UnhookWindowsHookEx();

        // アイコンを削除
        notifyIcon.Visible = false;    //Iconを非表示にする
        notifyIcon.Dispose();          //使用していたリソースをすべて解放する
        ////--[常駐用アイコンメニューの解除/CLOSE]-------------------------------------


        //--[終了処理遅延用の共通処理開始]--------------------------------------------
        FisishSettinged = true;

        //-----[管理者権限か判別]
        if (!IsAdministrator) { 
          // A non-administrator restart uses the prepared ProcessStartInfo with the NoMutex
          // argument. An administrator restart calls CreateProcessAsNonAdmin with the executable
          // path, null for the next two arguments, and SW_SHOWNORMAL.
          System.Diagnostics.Process.Start(p); // ※あとはおまかせ（f^_^;)ｺﾚ
        }else{
          // 起動ファイル名を、非管理者として起動
          CreateProcessAsNonAdmin(System.Reflection.Assembly.GetExecutingAssembly().Location,
                                         null, null, SW_SHOWNORMAL);        
        }
        // Shutdown is reached only when neither launch throws a Win32Exception.
        System.Windows.Application.Current.Shutdown();  // もうすぐ落ちるので、災いに自殺しとこう
      }catch (System.ComponentModel.Win32Exception ex1)
      {
        System.Windows.MessageBox.Show("再起動に失敗しました: " + ex1.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
      }
      //--[終了処理遅延用の共通処理]--------------------------------------------
    }

    //アイコンメニューから再起動できない問題対応用
    private void MenuItem_ContextMenuLoded(object sender, RoutedEventArgs e)
    {
      // Disables the item this handler is attached to when IsAdministrator is not true; a sender
      // that is not a MenuItem is ignored.
      var MenuItem_RebootMenu = sender as MenuItem;
      if (IsAdministrator != true && MenuItem_RebootMenu != null)
      {
        MenuItem_RebootMenu.IsEnabled = false;
      }
    }

    //起動待ち時間表示切替 遅延なし
    private void MenuItem_ContextMenuLodedDelay0(object sender, RoutedEventArgs e)
    {
      // Each of these Loaded handlers checks its own item only when DelayCount equals its value.
      // At most one of the seven is checked, and none when DelayCount holds another number.
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 0)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //起動待ち時間表示切替 遅延３０秒
    private void MenuItem_ContextMenuLodedDelay30(object sender, RoutedEventArgs e)
    {
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 30)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //起動待ち時間表示切替 遅延６０秒
    private void MenuItem_ContextMenuLodedDelay60(object sender, RoutedEventArgs e)
    {
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 60)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //起動待ち時間表示切替 遅延９０秒
    private void MenuItem_ContextMenuLodedDelay90(object sender, RoutedEventArgs e)
    {
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 90)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //起動待ち時間表示切替 遅延１２０秒
    private void MenuItem_ContextMenuLodedDelay120(object sender, RoutedEventArgs e)
    {
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 120)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //起動待ち時間表示切替 遅延１５０秒
    private void MenuItem_ContextMenuLodedDelay150(object sender, RoutedEventArgs e)
    {
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 150)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //起動待ち時間表示切替 遅延１８０秒
    private void MenuItem_ContextMenuLodedDelay180(object sender, RoutedEventArgs e)
    {
      var MenuItem_DelayMenu = sender as MenuItem;
      if (DelayCount == 180)
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = true;} }
      else
      { if (MenuItem_DelayMenu != null) {MenuItem_DelayMenu.IsChecked = false;} }
    }
    //XMLに起動待ち時間表示切替 上級者向けのこだわり機能なので、Xml直書き。
    private void MenuItem_SetDelayTime(int Delay)
    {
      try
      {
        XmlDocument XmlDoc = new XmlDocument();
        // Changing CurrentDirectory affects the whole process; here it makes the relative file
        // name below resolve to the executable's folder.
        System.Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);  //オープンするファイルパスを相対指定する基準をNekoLaunch.exeが入っているディレクトリとする
        XmlDoc.Load("SolsavikLaunch.xml");
        XmlNode XmlNodeCurrent = XmlDoc.DocumentElement;
        // "//Setting/DelayTime" matches a DelayTime under a Setting element anywhere in the
        // document. If none exists, the file is saved unchanged and DelayCount is still updated.
        XmlNode SetDelayTikeXmlNode = XmlNodeCurrent.SelectSingleNode("//Setting/DelayTime");
        if (SetDelayTikeXmlNode != null) { SetDelayTikeXmlNode.InnerText = Delay.ToString(); }
        XmlDoc.Save("SolsavikLaunch.xml");

        // DelayCount changes only after the save succeeds, so a failed write leaves the menu
        // checks on the old value.
        DelayCount = Delay;
      }catch(Exception ex){
        System.Windows.MessageBox.Show("設定ファイル「SolsavikLaunch.xml」の設定内容書き込み時に例外が発生しました\n設定内容書き込みをスキップします\n\n例外：" + ex.ToString(), "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
    //起動待ち時間表示 遅延なし
    private void MenuItem_DelayTime0(object sender, RoutedEventArgs e)
    {
      // Each delay command writes its fixed number of seconds through MenuItem_SetDelayTime. The
      // matching Delay Loaded handler above then checks the item by comparing DelayCount.
      MenuItem_SetDelayTime(0);
    }
    //起動待ち時間表示 遅延３０秒
    private void MenuItem_DelayTime30(object sender, RoutedEventArgs e)
    {
      MenuItem_SetDelayTime(30);
    }
    //起動待ち時間表示 遅延６０秒
    private void MenuItem_DelayTime60(object sender, RoutedEventArgs e)
    {
      MenuItem_SetDelayTime(60);
    }
    //起動待ち時間表示 遅延９０秒
    private void MenuItem_DelayTime90(object sender, RoutedEventArgs e)
    {
      MenuItem_SetDelayTime(90);
    }
    //起動待ち時間表示 遅延１２０秒
    private void MenuItem_DelayTime120(object sender, RoutedEventArgs e)
    {
      MenuItem_SetDelayTime(120);
    }
    //起動待ち時間表示 遅延１５０秒
    private void MenuItem_DelayTime150(object sender, RoutedEventArgs e)
    {
      MenuItem_SetDelayTime(150);
    }
    //起動待ち時間表示 遅延１８０秒
    private void MenuItem_DelayTime180(object sender, RoutedEventArgs e)
    {
      MenuItem_SetDelayTime(180);
    }
    ////==[メニューの各項目の実装]====================================================================================================
   }
}
