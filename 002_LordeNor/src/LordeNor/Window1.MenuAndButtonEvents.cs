/*
 * Event handlers for the main window's menu, grid buttons, keys and mouse. Grid clicks and
 * right-clicks read row and column from digits in the button name, and remove the mouse hook while
 * the action or the InputData editor runs. Menu handlers toggle debug privilege, reinstall the key
 * and mouse hooks, open the auto-start dialog, and restart elevated. An elevated restart starts
 * the new instance, releases the mutex and shuts down. Big buttons scale on mouse enter and return
 * to 1.0 on leave.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Diagnostics;


namespace LordeNor{
	// 画面 //
	/// <summary>
	/// Window1.xaml の相互作用ロジック
	/// </summary>
	public partial class Window1 : Window{
		// Event //
		// メニューイベント //
		//デバック特権Privilege Setting
		private void MenuItem_SetDebugPriv(object sender, RoutedEventArgs e)
		{
			// If sender is not a MenuItem, m is null: the privilege still toggles and only the
			// menu update is skipped.
			MenuItem m = sender as MenuItem;

			if (IsAdministrator)
			{
				// SetDebugPrivFlag changes only after the Process call succeeds, so a failure
				// leaves the flag and the header as they were.
				if (!SetDebugPrivFlag)
				{
					try
					{
						Process.EnterDebugMode();
						SetDebugPrivFlag = true;

						if (m != null)
						{
							m.IsChecked = true;
							m.Header = "デバッグ特権を無効化(_D)";
						}

					}
					catch (Exception ex)
					{
						MessageBox.Show("デバッグ特権の有効化に失敗しました： " + ex.Message,
										"エラー",
										MessageBoxButton.OK,
										MessageBoxImage.Stop);
					}

				}
				else
				{
					try
					{
						Process.LeaveDebugMode();
						SetDebugPrivFlag = false;

						if (m != null)
						{
							m.IsChecked = false;
							m.Header = "デバッグ特権を有効化(_D)";
						}

					}
					catch (Exception ex)
					{
						MessageBox.Show("デバッグ特権の無効化に失敗しました： " + ex.Message,
										"エラー",
										MessageBoxButton.OK,
										MessageBoxImage.Stop);
					}
				}
			}
			else
			{
				MessageBox.Show("デバッグ特権の有効化には管理者権限が必要です",
								"エラー",
								MessageBoxButton.OK,
								MessageBoxImage.Stop);

				// Without admin rights the item is unchecked and disabled, so it cannot be clicked
				// again.
				if(m != null){
					m.IsChecked = false;
					m.IsEnabled = false;
				}
			}
		}

		private void MenuItem_FixMouseKeyHook(object sender, RoutedEventArgs e)
		{
			InterceptKey.UnhookWindowsHookEx();
			InterceptKey.SetHook();
			InterceptMouse.UnhookWindowsHookEx();
			InterceptMouse.SetHook();
		}
		
		//自動実行設定
		private void MenuItem_AutoStart(object sender, RoutedEventArgs e){

			// The main window loses topmost and is hidden before the modal settings dialog opens.
			if(this.Visibility != Visibility.Hidden){
				this.Topmost = false;
				this.Hide();
			}

			IntPtr WndAtr = (IntPtr)0;
			WndAtr = FindWindow(null, "SolsavikLaunchの起動時と終了時の自動実行設定");

			try {
				// 開いていなければ //
				if(this.autostart == null){
					this.autostart = new AutoStart(ref this.data, this);
					this.autostart.Activate();
					this.autostart.ShowDialog();
					this.autostart = null;
				}
				else{
					this.autostart.Activate();
				}
			}
			catch(Exception factive){
				MessageBox.Show("自動実行の設定画面が表示できません\n\n"+factive.ToString(),
					"エラー",
					MessageBoxButton.OK,
					MessageBoxImage.Stop
				);
				return;
			}
		}

		private void MenuItem_RebootClick(object sender, RoutedEventArgs e){
			var info = new ProcessStartInfo();
			info.UseShellExecute = true;
			info.FileName = System.Reflection.Assembly.GetExecutingAssembly().Location;
			// With UseShellExecute, the "runas" verb asks for elevation; a cancelled prompt raises
			// the Win32Exception caught below.
			info.Verb = "runas";
			info.Arguments = "NoMutex";
			try {
				// The new process starts first, so a refused prompt leaves this instance intact.
				// It gets the "NoMutex" argument and waits for the release of the mutex below.
				Process.Start(info);
				this.mutex.ReleaseMutex();
				this.mutex.Close();
				Window1.UnregisterHotKey(this.WindowHandle, HOTKEY_ID1);    // 終了時に登録解除
				Window1.UnregisterHotKey(this.WindowHandle, HOTKEY_ID2);    // 終了時に登録解除
				System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage -= new ThreadMessageEventHandler(ComponentDispatcher_ThreadPreprocessMessage);

				// フック解除
				InterceptMouse.UnhookWindowsHookEx();
				InterceptKey.UnhookWindowsHookEx();

				// トレイアイコンを終了時に非表示
				notifyIcon.Visible = false;
				//アイコンを削除
				notifyIcon.Dispose();

				// ウィンドウ設定完了
				this.FisishSettinged = true;

				App.Current.Shutdown();
			}
			catch(System.ComponentModel.Win32Exception er){
				MessageBox.Show("管理者権限での再起動に失敗しました: "+er.Message,
					"エラー",
					MessageBoxButton.OK,
					MessageBoxImage.Stop
					);
			}
		}
		
		
		private void Btn_Click(object sender, RoutedEventArgs e){
			
			Button btn = (Button)sender;

			// Index 7 of the name gives the row and index 6 the column; subtracting 0x30 turns an
			// ASCII digit into its value, so '3' (0x33) gives 3, and only single digits 0 to 9
			// work.
			int row = btn.Name[7]-0x30;
			int col = btn.Name[6]-0x30;

			InterceptMouse.UnhookWindowsHookEx();

			Btn_Click_Do(this.curPage, row, col);

			InterceptMouse.SetHook();

			//ウィンドウの最前面解除
			if (this.TopMostPauseFlag)
			{
				// The window is shown again either plainly or by setting topmost for 50 ms and
				// then clearing it, which brings it to the front without leaving it above other
				// windows.
				if (this.TopMostPauseNoTopMostFlag)
				{
					this.Topmost = false;
					this.Show();
				}
				else
				{
					this.Topmost = true;
					this.Show();
					this.Activate();
					SetTopMostWindow(this.WindowHandle, true);
					System.Threading.Thread.Sleep(50);
					SetTopMostWindow(this.WindowHandle, false);
					this.Activate();
				}
			}

		}

		//ボタン右クリック：そのボタンの起動設定を編集
		private void Btn_MouseRightButtonUp(object sender, MouseButtonEventArgs e){
			Button btn = (Button)sender;
			int row = btn.Name[7]-0x30;
			int col = btn.Name[6]-0x30;
			// Marking the event handled keeps the right-click from routing on to parent elements.
			e.Handled = true;

			InterceptMouse.UnhookWindowsHookEx();
			// InputData takes the page counted from 1 and writes the entry to data and the file.
			InputData input = new InputData(ref this.data, this.curPage + 1, row, col);
			input.Owner = this;
			input.ShowDialog();
			// Runs after the modal dialog closes, so it sees any edit written to data.
			PopulateButtons();
			InterceptMouse.SetHook();
		}

		//Escキーでウィンドウを隠す
		private void Window_KeyDown(object sender, KeyEventArgs e){
			if(e.Key == Key.Escape){
				this.Topmost = false;
				this.Hide();
			}
		}

		//枠のないウィンドウを背景のドラッグで移動
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e){
			// DragMove throws unless the left button is down, hence the check.
			if(e.ButtonState == MouseButtonState.Pressed){
				this.DragMove();
			}
		}

		//大きいボタンのマウスオーバー効果（BigButtonEffect 1～7）
		private void b_MouseEnter(object sender, MouseEventArgs e){
			Button btn = (Button)sender;
			// Types 1-3 scale about the centre, 4-7 about the left edge: down, up, up more.
			double[] scales = { 0.9, 1.1, 1.2, 0.9, 1.1, 1.2, 1.3 };
			// Types outside 1 to 7 mean no effect, and the check also keeps the scales index in
			// range; for example, type 5 picks scales[4] = 1.1 with the origin at (0, 0.5).
			if(BigButtonEffectType < 1 || BigButtonEffectType > 7){
				return;
			}
			// Each enter sets a new transform starting at 1.0, and one 100 ms animation drives X
			// and Y to the same factor.
			ScaleTransform scale = new ScaleTransform(1.0, 1.0);
			btn.RenderTransformOrigin = new Point(BigButtonEffectType <= 3 ? 0.5 : 0.0, 0.5);
			btn.RenderTransform = scale;
			Panel.SetZIndex(btn, 1);	//拡大したボタンを隣のボタンより前に
			DoubleAnimation anim = new DoubleAnimation(scales[BigButtonEffectType - 1], TimeSpan.FromMilliseconds(100));
			scale.BeginAnimation(ScaleTransform.ScaleXProperty, anim);
			scale.BeginAnimation(ScaleTransform.ScaleYProperty, anim);
		}

		private void b_MouseLeave(object sender, MouseEventArgs e){
			Button btn = (Button)sender;
			// If the transform is not a ScaleTransform, only the z-index is reset.
			ScaleTransform scale = btn.RenderTransform as ScaleTransform;
			Panel.SetZIndex(btn, 0);
			if(scale != null){
				DoubleAnimation anim = new DoubleAnimation(1.0, TimeSpan.FromMilliseconds(100));
				scale.BeginAnimation(ScaleTransform.ScaleXProperty, anim);
				scale.BeginAnimation(ScaleTransform.ScaleYProperty, anim);
			}
		}

        /// <summary>
        /// 他のウィンドウから呼び出せるようにしたボタン押下イベント処理
        /// </summary>
        /// <param name="PageNum">ページ数</param>
        /// <param name="rowNo">段数</param>
        /// <param name="colNo">項目数</param>
        public void Btn_Click_Do_Pub(int PageNum, int rowNo, int colNo)
        {
            // Same hook wrapping as Btn_Click, but the page comes from the caller and no topmost
            // handling follows.
            InterceptMouse.UnhookWindowsHookEx();
            Btn_Click_Do(PageNum, rowNo, colNo);
            InterceptMouse.SetHook();
        }

    }
}
