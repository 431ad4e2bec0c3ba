/*
 * Runs the launcher entry assigned to a clicked button and resolves the paths such entries store.
 * Btn_Click_Do takes the entry from data by page, row and column and reads the Shift, Ctrl and Alt
 * keys with GetAsyncKeyState. When InExeHotKeyFlag is set, it treats most of those key reads as
 * not pressed. It then takes the first branch that matches: reset the keyboard hook, a UWP app, a
 * built-in command, the settings window, a context menu, the containing folder, or a launch at low
 * integrity, as non-admin, elevated or plain. Targets that are not http(s) URLs first pass through
 * GetRealPath, which expands %VAR% tokens, searches the Path variable through getEnvPath and makes
 * the path absolute. After a launch, priority, CPU affinity and IO/memory settings are applied to
 * the new process, and their failures are ignored.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using ShellConMenu;

namespace LordeNor
{
	/// <summary>
	/// Window1.xaml の相互作用ロジック
	/// </summary>
	public partial class Window1 : Window
	{
		/// <summary>
		/// ボタンに割り当てられた起動対象を実行する
		/// </summary>
		private void Btn_Click_Do(int PageNum , int rowNo , int colNo) {

			// The high bit 0x8000 of each result means the key is down now; both keys are read
			// before any branch so they can be tested together below.
			ushort keyState = GetAsyncKeyState(KeyState.SHIFT);
			ushort keyState3 = GetAsyncKeyState(KeyState.CTRL);
			
			// Only the Shift reading is cleared here and keyState3 (Ctrl) is kept, so under the
			// hotkey the Shift+Ctrl test below can never match.
			if(InExeHotKeyFlag){//設定起動用ホットキー対応時は、キー押下状態を無視して起動
				keyState = 0;
			}
			
			// With Shift and Ctrl both held, the click only removes and re-installs the keyboard
			// hook; nothing is launched and the window stays shown.
			if( (keyState & 0x8000) == 0x8000 && (keyState3 & 0x8000) == 0x8000 ){//Shift+Ctrlでキーボードフックを再設定
			
				InterceptKey.UnhookWindowsHookEx();	//旧フックの解除・新規フックの生成
				InterceptKey.SetHook();
				
				return;
			}

			Keyboard.ClearFocus();	//ウィンドウのアクティブ前に行っておかないといけないらしい
			
			// The entry is taken before any check, so PageNum, rowNo and colNo must be valid
			// indexes into data.
			Info info = data[PageNum, rowNo, colNo];
			// dllname is looked for in the folder of the running executable; if the file is
			// missing the whole application shuts down instead of launching.
			string dllpath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + dllname;
			if(!File.Exists(dllpath)){//DLLの存在確認
				System.Windows.Application.Current.Shutdown();	//アプリケーション強制終了
				return;
			}
			
			//パス未設定の場合は何もしない
			if (info.Path.Length == 0) {
				Hide();
				return;
			}
			//Windows7のみで起動に失敗する場合の処理
			var os = System.Environment.OSVersion;
			// This if has no braces, so it governs only the argument test on the next line and the
			// warning appears on version 6.1 alone.
			if(os.Version.Major == 6 && os.Version.Minor == 1)
			if(info.Arguments == "shell:AppsFolder" || info.Arguments == "shell:::{4234d49b-0245-4df3-b780-3893943456e1}"){
				MessageBox.Show("UWPアプリ・ユニバーサルアプリ用フォルダはWindows 8以降で使用可能です" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
				return;
			}

			if( os.Version.Major <= 6 && info.Arguments == "ms-settings:display" ){//Windows 8.1以前はms-settings:display非対応
				MessageBox.Show("この起動対象はWindows 10以降で使用可能です" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
				return;
			}


			//UWPアプリエントリの起動
			if (info.Path.StartsWith("UWP:"))
			{
				// Major 5 or lower, or 6.0 and 6.1, is refused; for example 6.1 stops here while
				// 6.2 goes on to activation.
				if(os.Version.Major <= 5 || (os.Version.Major == 6 && os.Version.Minor < 2)){
					MessageBox.Show("UWPアプリやストアアプリはWindows 8以降で使用可能です" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
					return;
				}

				// The modifiers are read again here without the InExeHotKeyFlag check, so these
				// refusals for UWP entries hold even when the launch came from the hotkey.
				keyState = GetAsyncKeyState(KeyState.SHIFT);
				if((keyState & 0x8000) == 0x8000){
					MessageBox.Show("UWPアプリへの特殊操作はできません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
					return;
				}
				keyState = GetAsyncKeyState(KeyState.ALT);
				if((keyState & 0x8000) == 0x8000){
					MessageBox.Show("UWPアプリの実行ファイルがあるフォルダは開けません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
					return;
				}
				keyState = GetAsyncKeyState(KeyState.CTRL);
				if((keyState & 0x8000) == 0x8000){
					MessageBox.Show("UWPアプリを管理者権限で起動することはできません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
					return;
				}
				
				try{
					// Replace removes every occurrence of "UWP:" in the path, and the rest is
					// passed as the application ID together with the stored arguments.
					String appUserModelId = info.Path;
					appUserModelId = appUserModelId.Replace("UWP:" , "");
					String args = info.Arguments;

					var appActiveManager = new ApplicationActivationManager();
					uint pid;
						
					// The ID of the activated process comes back through pid; it is the only
					// handle the code has on the app for the tuning below.
					appActiveManager.ActivateApplication(appUserModelId, args, ACTIVATEOPTIONS.AO_NONE, out pid);
					
					try{
						// The priority, affinity, IO and memory steps below share this one try, so
						// a process that is already gone or a non-numeric setting skips all the
						// steps that follow it.
						var pr = Process.GetProcessById((int)pid);	//起動したプロセスを取得
						
						// SetPrio "0" to "5" maps to RealTime, High, AboveNormal, Normal,
						// BelowNormal and Idle in that order, so "2" gives AboveNormal; a number
						// outside 0 to 5 leaves the priority unchanged.
						if(info.SetPrio.Length != 0){	//優先度の変更
							int tmppri = int.Parse(info.SetPrio);
							if(tmppri >= 0 && tmppri <= 5){
								switch(tmppri){
									case 0: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;break;
									case 1: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;break;
									case 2: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;break;
									case 3: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
									case 4: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.BelowNormal; break;
									case 5: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Idle;break;
									default: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
								}
							}
						}
						// Only the exact value "1" applies, and mask 1 lets the process run on the
						// first logical processor alone.
						if(info.UseCPU1.Length != 0 && info.UseCPU1 == "1")	//CPU1に紐付け
						pr.ProcessorAffinity = (IntPtr)(1);
						// The levels are passed in reverse: IOprio 1 to 4 sends 3 down to 0 and
						// MEMprio 1 to 5 sends 5 down to 1, so IOprio "3" passes 1; any other
						// number makes no call.
						try{
							if(info.IOprio.Length != 0){
							int tmpprio = int.Parse(info.IOprio);
								switch(tmpprio){	//IOの最低速指定
									case 1: SetLowPriorityIOMem(pr.Id , true , 3); break;
									case 2: SetLowPriorityIOMem(pr.Id , true , 2) ; break;
									case 3: SetLowPriorityIOMem(pr.Id , true , 1);break;
									case 4: SetLowPriorityIOMem(pr.Id , true , 0);break;
								}
							}
							if(info.MEMprio.Length != 0){
							int tmpprio = int.Parse(info.MEMprio);
								switch(tmpprio){	//メモリの最低速指定
									case 1: SetLowPriorityIOMem(pr.Id , false , 5);break;	
									case 2: SetLowPriorityIOMem(pr.Id , false , 4);break;
									case 3: SetLowPriorityIOMem(pr.Id , false , 3) ;break;
									case 4: SetLowPriorityIOMem(pr.Id , false , 2) ;break;
									case 5: SetLowPriorityIOMem(pr.Id , false , 1) ;break;
								}
							}
						}catch{}
					}catch{}

				}catch(Exception ex){	//例外処理
					// Any failure of the activation itself is reported here, and the window is
					// still hidden below whether or not the app started.
					MessageBox.Show("UWPアプリ起動時に例外が発生しました：\n\n" + ex.Message.ToString());
				}
				
				Hide();
				return;
			}
			
			
			//特殊起動：休止状態(標準)
			if (info.Path == "SolsavikLaunch_Sleep") {
				// The system is asked to suspend without forcing it and with wake events left
				// enabled.
				System.Windows.Forms.Application.SetSuspendState(System.Windows.Forms.PowerState.Suspend, false, false);
				Hide();
				return;
			}

			//特殊起動：モニター消灯(標準)
			if (info.Path == "SolsavikLaunch_MonitorOff") {
				// After a 700 ms pause, SC_MONITORPOWER with value 2, the value that turns the
				// display off, is sent to the desktop window and also posted to all top-level
				// windows.
				Thread.Sleep(700);
				SendMessage((int)GetDesktopWindow(), WM_SYSCOMMAND, SC_MONITORPOWER, 2);
				PostMessage(HWND_BROADCAST, WM_SYSCOMMAND, SC_MONITORPOWER, 2);
				Hide();
				return;
			}
			
			//特殊起動：デスクトップのアイコンを非表示を指令
			if (info.Path == "SolsavikLaunch_HideDesktop") {
				// The desktop icon list is found by walking down three windows: Progman, its
				// SHELLDLL_DefView child, then the SysListView32 named FolderView, which is
				// hidden.
				IntPtr hwnd = FindWindow("Progman" , "Program Manager");
				hwnd = FindWindowEx(hwnd, IntPtr.Zero, "SHELLDLL_DefView", null);
				hwnd = FindWindowEx(hwnd, IntPtr.Zero, "SysListView32", "FolderView");
				ShowWindow(hwnd , SW_HIDE);	//0=非表示
				Hide();
				return;
			}
			
			//特殊起動：デスクトップのアイコンを表示を指令
			if (info.Path == "SolsavikLaunch_ShowDesktop") {
				IntPtr hwnd = FindWindow("Progman" , "Program Manager");
				hwnd = FindWindowEx(hwnd, IntPtr.Zero, "SHELLDLL_DefView", null);
				hwnd = FindWindowEx(hwnd, IntPtr.Zero, "SysListView32", "FolderView");
				// This uses the same three-window walk as the hide command, but ShowWindow gets 5
				// to show the list again.
				ShowWindow(hwnd , 5);	//5=表示
				Hide();
				return;
			}

			//特殊起動：SolsavikLaunchで利用の設定ウインドウ
			if (info.Path == "SolsavikLaunchSetting") {
				//Altが押されていれば強制終了モード
				keyState = GetAsyncKeyState(KeyState.ALT);
				
				// Clearing Alt here means a hotkey launch always opens the settings window and
				// never offers the exit mode.
				if(InExeHotKeyFlag){//設定起動用ホットキー対応時は、キー押下状態を無視して起動
					keyState = 0;
				}
				
				// The exit mode releases the single-instance mutex, hot keys, message handler,
				// mouse and keyboard hooks and tray icon in turn, then asks the main window to
				// close and kills the process if it is still running 2 s later; answering No
				// returns and leaves the window shown.
				if( (keyState & 0x8000) == 0x8000 ){//強制終了用＝モード
					var msresult = MessageBox.Show("強制終了モードが指定されました\n\n本当に強制終了してもよろしいですか？" ,"警告" ,MessageBoxButton.YesNo ,MessageBoxImage.Hand );
					if(msresult == System.Windows.MessageBoxResult.Yes ){
						// Any exception during the teardown ends it silently, and the steps after
						// it are skipped.
						try{
							mutex.ReleaseMutex();	//二重起動防止用で宣言のミューテックスの解除
							mutex.Close();
							UnregisterHotKey(WindowHandle , HOTKEY_ID1);	//ホットキーの登録解除
							UnregisterHotKey(WindowHandle , HOTKEY_ID2);
							System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage -= ComponentDispatcher_ThreadPreprocessMessage;	//メッセージ処理の登録解除
							InterceptMouse.UnhookWindowsHookEx();	//マウスの入力検知フックを解除
							InterceptKey.UnhookWindowsHookEx();	//キーボードの入力検知フックを解除
							notifyIcon.Visible = false;		//タスクトレイのアイコンを非表示
							notifyIcon.Dispose();

							//設定ウインドウが閉じた扱いになる
							FisishSettinged = true;

  							Process p = Process.GetCurrentProcess();
							p.CloseMainWindow();	//プログラムに終了を命令
							System.Threading.Thread.Sleep(2000);
							if (!p.HasExited){
								p.Kill();	//プロセスを強制終了
							}
						}catch{
						}
					}
					return;
				}
				Hide();
				IntPtr settingWindow = (IntPtr)0;
				settingWindow = FindWindow(null, "動作設定(ファイルやフォルダの単独/複数ドラッグ・アンド・ドロップ対応)");

					try{
						// A non-null setting means a settings dialog is already open, so it is
						// brought forward and no second instance is created.
						if (setting != null) {
							//すでに設定ウインドウが起動中のケースへの対応
							setting.Activate();
						 	return;
						}
							// 生成して
						setting = new Settings(ref data, ref pathorg, ref StockBtnImage, ref StockBtnImageSmall, ref MakeBigButtonImageFlag0, ref MakeBigButtonImageFlag1, ref MakeBigButtonImageFlag2, ref MakeBigButtonImageFlag3, ref MakeBigButtonImageFlag4, ref MakeBigButtonImageFlag5);
						// The Settings instance receives data and the button image and flag fields
						// by ref, so it can replace them; ShowDialog blocks until it closes, after
						// which setting is cleared so the next click builds a new one.
						setting.Activate();
						setting.ShowDialog();
						setting = null;
							// 設定変更に伴って更新
						InterceptMouse.UnhookWindowsHookEx();	//旧フックの解除
						SettingUpdate();
						PopulateButtons();	//ボタンの再生成
						InterceptMouse.SetHook();	//新規フックの生成
					}catch(Win32Exception ex){
						
						MessageBox.Show("設定時例外発生: " + ex.Message , "エラー" ,MessageBoxButton.OK ,MessageBoxImage.Hand );
					}

				return;
			}

			//ここからはパスが決まってる場合
			String filepath = info.Path;
			// URLs are matched without regard to case and kept as stored; for other paths, a
			// failure in GetRealPath leaves filepath as the stored text.
			if(!(info.Path.ToLower().StartsWith("http:") || info.Path.ToLower().StartsWith("https:"))){	//HTTP(S)ではない
				try{
					filepath = GetRealPath(filepath);	//パスを変換する必要があれば、行う
				}catch{
				}
				
			}

			// Shift opens the Explorer context menu for the resolved path at the mouse position;
			// URLs and paths with no existing file or folder are refused first.
			keyState = GetAsyncKeyState(KeyState.SHIFT);	//Shiftが押されたら

			if(InExeHotKeyFlag){//設定起動用ホットキー対応時は、キー押下状態を無視して起動
				keyState = 0;
			}

			if((keyState & 0x8000) == 0x8000) {	//特定の状態の入力
				if(info.Path.ToLower().StartsWith("http:") || info.Path.ToLower().StartsWith("https:")){
					MessageBox.Show("この起動対象への特殊操作はできません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
					return;
				}
				if(!File.Exists(filepath) && !Directory.Exists(filepath)){
					MessageBox.Show("この起動対象のパスが取得できません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Hand );
					return;
				}
				try{

					var ctxMenu = new ShellContextMenu();
					var arrFI = new FileInfo[1];
					arrFI[0] = new FileInfo(filepath);
					ctxMenu.ShowContextMenu(arrFI , System.Windows.Forms.Control.MousePosition);
				}catch(Win32Exception ex){

					MessageBox.Show("エクスプローラのコンテキストメニュー表示に失敗しました: " + ex.Message , "エラー" ,MessageBoxButton.OK ,MessageBoxImage.Hand );
				}

				return;

			}


			keyState = GetAsyncKeyState(KeyState.ALT);	//Altが押されたら
			if(InExeHotKeyFlag){//設定起動用ホットキー対応時は、キー押下状態を無視して起動
				keyState = 0;
			}
			if((keyState & 0x8000) == 0x8000) {	//特定の状態の入力

				if(info.Path.ToLower().StartsWith("http:") || info.Path.ToLower().StartsWith("https:")){
					MessageBox.Show("この起動対象へのフォルダ展開はできません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
					return;
				}
				// Alt opens the folder that contains the target. For a root path, GetDirectoryName
				// returns null and only the window is hidden. A folder that cannot be opened, such
				// as one on an unplugged drive, is reported as other failed launches are.
				filepath = Path.GetDirectoryName(filepath);
				if (filepath == null) {
					Hide();
					return;
				}
				var process = new Process();
				process.StartInfo.FileName = filepath;
				try{
					process.Start();
				}catch(Win32Exception ex){
					MessageBox.Show("起動に失敗しました: " + ex.Message , "エラー" ,MessageBoxButton.OK ,MessageBoxImage.Hand);
				}
				Hide();
				return;
			}
			
			//プロパティで設定した起動オプションに従って起動する
			String lnd = filepath;
			// Order of precedence: LowMand "1" wins first; IsAdmin "2" applies only while this
			// program runs elevated; otherwise Ctrl or IsAdmin "1" elevates; anything else gets
			// the plain start.
			if(info.LowMand == "1"){	//低整合性の場合の処理
				String WurkPath = info.WorkPath;
				if(info.WorkPath.Length == 0){
					WurkPath = null;
				}
				// lArg is the full command line, with the path quoted only when there are
				// arguments and it contains a space. For example, C:\Program Files\a.exe with -x
				// gives "C:\Program Files\a.exe" -x, and with no arguments the bare path is used.
				String lArg = filepath;
				if(info.Arguments.Length != 0){
					if(filepath.Contains(" ")){
						lArg = "\"" + filepath + "\"";
					}
					lArg += " ";
					lArg += info.Arguments;
				}
				// WinSize "0" to "3" chooses normal, maximized, minimized or hidden, and any other
				// number keeps SW_SHOWNORMAL.
				int WinSize = SW_SHOWNORMAL;
				if(info.WinSize.Length != 0){
					switch(int.Parse(info.WinSize)){
						case 0:WinSize = SW_SHOWNORMAL;break;
						case 1: WinSize = SW_SHOWMAXIMIZED;break;
						case 2: WinSize = SW_SHOWMINIMIZED; break;
						case 3: WinSize = SW_HIDE; break;
					}
				}
				// A returned pid of 0 is treated as failure; any other value is the new process ID
				// used for tuning.
				int pid = CreateLowIntegrityProcess(filepath , lArg , WurkPath , WinSize);
				if(pid != 0){
					// A program that has already exited leaves pr null; each tuning step's catch
					// below then skips it.
					Process pr = null;
					try{ pr = Process.GetProcessById(pid); }catch{ }	//起動したプロセスを取得
					// Here each tuning step has its own try, so unlike the UWP branch a failing
					// priority does not stop the affinity, IO or memory settings.
					try{
						if(info.SetPrio.Length != 0){	//優先度の変更

							int tmppri = int.Parse(info.SetPrio);
							if(tmppri >= 0 && tmppri <= 5){
								switch(tmppri){
									case 0: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;break;
									case 1: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;break;
									case 2: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;break;
									case 3: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
									case 4: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.BelowNormal; break;
									case 5: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Idle;break;
									default: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
								}
							}
						}
					}catch{
					}
					try{
						if(info.UseCPU1.Length != 0 && info.UseCPU1 == "1")	//CPU1に紐付け
						pr.ProcessorAffinity = (IntPtr)(1);
					}catch{
					}
					try{
						if(info.IOprio.Length != 0){
						int tmpprio = int.Parse(info.IOprio);
							switch(tmpprio){	//IOの最低速指定
								case 1: SetLowPriorityIOMem(pr.Id , true , 3); break;
								case 2: SetLowPriorityIOMem(pr.Id , true , 2) ; break;
								case 3: SetLowPriorityIOMem(pr.Id , true , 1);break;
								case 4: SetLowPriorityIOMem(pr.Id , true , 0);break;
							}
						}
						if(info.MEMprio.Length != 0){
						int tmpprio = int.Parse(info.MEMprio);
							switch(tmpprio){	//メモリの最低速指定
								case 1: SetLowPriorityIOMem(pr.Id , false , 5);break;	
								case 2: SetLowPriorityIOMem(pr.Id , false , 4);break;
								case 3: SetLowPriorityIOMem(pr.Id , false , 3) ;break;
								case 4: SetLowPriorityIOMem(pr.Id , false , 2) ;break;
								case 5: SetLowPriorityIOMem(pr.Id , false , 1) ;break;
							}
						}
					}catch{
					}
				}else{
					MessageBox.Show("低整合性での起動に失敗しました" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Hand);
				}
				Hide();
				return;
			}else if(IsAdministrator && info.IsAdmin == "2"){	//ユーザー権限で実行
				String WurkPath = info.WorkPath;
				if(info.WorkPath.Length == 0){
					WurkPath = null;
				}
				String lArg = filepath;
				if(info.Arguments.Length != 0){
					if(filepath.Contains(" ")){
						lArg = "\"" + filepath + "\"";
					}
					lArg += " ";
					lArg += info.Arguments;
				}
				int WinSize = SW_SHOWNORMAL;
				if(info.WinSize.Length != 0){
					switch(int.Parse(info.WinSize)){
						case 0:WinSize = SW_SHOWNORMAL;break;
						case 1: WinSize = SW_SHOWMAXIMIZED;break;
						case 2: WinSize = SW_SHOWMINIMIZED; break;
						case 3: WinSize = SW_HIDE; break;
					}
				}

				// It builds the command line and window size just as the low-integrity branch
				// does; only the creating call differs.
				int pid = CreateProcessAsNonAdmin(filepath , lArg , WurkPath , WinSize);
				if(pid != 0){
					// A program that has already exited leaves pr null; each tuning step's catch
					// below then skips it.
					Process pr = null;
					try{ pr = Process.GetProcessById(pid); }catch{ }	//起動したプロセスを取得
					try{
						if(info.SetPrio.Length != 0){	//優先度の変更
							int tmppri = int.Parse(info.SetPrio);
							if(tmppri >= 0 && tmppri <= 5){
								switch(tmppri){
									case 0: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;break;
									case 1: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;break;
									case 2: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;break;
									case 3: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
									case 4: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.BelowNormal; break;
									case 5: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Idle;break;
									default: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
								}
							}
						}
					}catch{
					}
					try{
						if(info.UseCPU1.Length != 0 && info.UseCPU1 == "1")	//CPU1に紐付け

						pr.ProcessorAffinity = (IntPtr)(1);
					}catch{
					}
					try{
						if(info.IOprio.Length != 0){
						int tmpprio = int.Parse(info.IOprio);
							switch(tmpprio){	//IOの最低速指定
								case 1: SetLowPriorityIOMem(pr.Id , true , 3); break;
								case 2: SetLowPriorityIOMem(pr.Id , true , 2) ; break;
								case 3: SetLowPriorityIOMem(pr.Id , true , 1);break;
								case 4: SetLowPriorityIOMem(pr.Id , true , 0);break;
							}
						}
						if(info.MEMprio.Length != 0){
						int tmpprio = int.Parse(info.MEMprio);
							switch(tmpprio){	//メモリの最低速指定
								case 1: SetLowPriorityIOMem(pr.Id , false , 5);break;	
								case 2: SetLowPriorityIOMem(pr.Id , false , 4);break;
								case 3: SetLowPriorityIOMem(pr.Id , false , 3) ;break;
								case 4: SetLowPriorityIOMem(pr.Id , false , 2) ;break;
								case 5: SetLowPriorityIOMem(pr.Id , false , 1) ;break;
							}
						}
					}catch{
					}
				}else{
					MessageBox.Show("ユーザー権限での起動に失敗しました" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Hand);
				}


				Hide();
				return;
			}else{


				// Clearing Ctrl for the hotkey does not stop elevation, because IsAdmin "1" still
				// selects this branch.
				keyState = GetAsyncKeyState(KeyState.CTRL);	//Ctrlが押された場合は、昇格指定
				if(InExeHotKeyFlag){//設定起動用ホットキー対応時は、キー押下状態を無視して起動
					keyState = 0;
				}
				if( ((keyState & 0x8000) == 0x8000) || info.IsAdmin == "1"){

					if(info.Path.ToLower().StartsWith("http:") || info.Path.ToLower().StartsWith("https:")){
						MessageBox.Show("この起動対象の管理者権限での起動はできません" ,"警告" ,MessageBoxButton.OK ,MessageBoxImage.Asterisk );
						return;
					}

					// Shell execute with the runas verb asks for elevation; the arguments go in
					// their own property here rather than being joined into one command line.
					ProcessStartInfo startinfo = new ProcessStartInfo();
					startinfo.UseShellExecute = true;
					startinfo.FileName = lnd;
					startinfo.Verb = "runas";					//管理者として実行
					startinfo.Arguments = info.Arguments;
					if(info.WorkPath.Length != 0){
						startinfo.WorkingDirectory = info.WorkPath;					
					}
					if(info.WinSize.Length != 0){
						switch(int.Parse(info.WinSize)){
							case 0: startinfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal; break;
							case 1: startinfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized; break;
							case 2: startinfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized; break;
							case 3: startinfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden; break;
						}
					}
					try{
						// Declining the elevation prompt raises Win32Exception, which is reported
						// below. If Process.Start returns null, each step below fails inside its
						// own try and is skipped.
						var pr = Process.Start(startinfo);
						try{
							// Only AddDebugPriv "1" hands the new process handle to
							// SetDebugPrivilege, and any failure is ignored.
							if(info.AddDebugPriv.Length != 0){
								if(info.AddDebugPriv == "1"){
									IntPtr hProcess = pr.Handle;
									SetDebugPrivilege(hProcess);
								}
							}
						}catch{
						}
						try{
						if(info.SetPrio.Length != 0){	//優先度の変更
							
								int tmppri = int.Parse(info.SetPrio);
								if(tmppri >= 0 && tmppri <= 5){
									switch(tmppri){
										case 0: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;break;
										case 1: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;break;
										case 2: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;break;
										case 3: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
										case 4: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.BelowNormal; break;
										case 5: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Idle;break;
										default: pr.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
									}
								}
							}
						}catch{
						}
						try{
						if(info.UseCPU1.Length != 0 && info.UseCPU1 == "1")	//CPU1に紐付け
						pr.ProcessorAffinity = (IntPtr)(1);

						}catch{
						}
						try{
						if(info.IOprio.Length != 0){
						int tmpprio = int.Parse(info.IOprio);
							switch(tmpprio){	//IOの最低速指定
								case 1: SetLowPriorityIOMem(pr.Id , true , 3); break;
								case 2: SetLowPriorityIOMem(pr.Id , true , 2) ; break;
								case 3: SetLowPriorityIOMem(pr.Id , true , 1);break;
								case 4: SetLowPriorityIOMem(pr.Id , true , 0);break;
							}
						}
						if(info.MEMprio.Length != 0){
						int tmpprio = int.Parse(info.MEMprio);
							switch(tmpprio){	//メモリの最低速指定
								case 1: SetLowPriorityIOMem(pr.Id , false , 5);break;
								case 2: SetLowPriorityIOMem(pr.Id , false , 4);break;
								case 3: SetLowPriorityIOMem(pr.Id , false , 3) ;break;
								case 4: SetLowPriorityIOMem(pr.Id , false , 2) ;break;
								case 5: SetLowPriorityIOMem(pr.Id , false , 1) ;break;

							}
						}
						}catch{
						}
					}catch(Win32Exception ex){
						MessageBox.Show("管理者権限での起動に失敗しました: " + ex.Message , "エラー" ,MessageBoxButton.OK ,MessageBoxImage.Hand);
					}


					Hide();
					return;

				}
				// This is the default path for files, folders and URLs that no modifier or option
				// redirected, with the stored arguments, working folder and window style.
				try{
					var process = new Process();
					process.EnableRaisingEvents = false;
					process.StartInfo.FileName = lnd;
					process.StartInfo.Arguments = info.Arguments;
					if(info.WorkPath.Length != 0){
					process.StartInfo.WorkingDirectory = info.WorkPath;
					}
					if(info.WinSize.Length != 0){
						switch(int.Parse(info.WinSize)){
							case 0: process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal; break;
							case 1: process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized; break;
							case 2: process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized; break;
							case 3: process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden; break;
						}
					}
					// Only Win32Exception from the start is caught and reported; the tuning steps
					// after it are applied to the same Process object.
					process.Start();

					try{
						if(info.AddDebugPriv.Length != 0){
							if(info.AddDebugPriv == "1"){
								IntPtr hProcess = process.Handle;
								SetDebugPrivilege(hProcess);
							}
						}
					}catch{
					}
					try{
					if(info.SetPrio.Length != 0){	//優先度の変更
						int tmppri = int.Parse(info.SetPrio);
							if(tmppri >= 0 && tmppri <= 5){
								switch(tmppri){
									case 0: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;break;
									case 1: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;break;
									case 2: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;break;
									case 3: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
									case 4: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.BelowNormal; break;
									case 5: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.Idle;break;
									default: process.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;break;
								}
							}
						}
					}catch{
					}
					try{
						if(info.UseCPU1.Length != 0 && info.UseCPU1 == "1")	//CPU1に紐付け
						process.ProcessorAffinity = (IntPtr)(1);

						}catch{
						}
					try{
						if(info.IOprio.Length != 0){
						int tmpprio = int.Parse(info.IOprio);
							switch(tmpprio){	//IOの最低速指定
								case 1: SetLowPriorityIOMem(process.Id , true , 3); break;
								case 2: SetLowPriorityIOMem(process.Id , true , 2) ; break;
								case 3: SetLowPriorityIOMem(process.Id , true , 1);break;
								case 4: SetLowPriorityIOMem(process.Id , true , 0);break;
							}
						}
						if(info.MEMprio.Length != 0){
						int tmpprio = int.Parse(info.MEMprio);
							switch(tmpprio){	//メモリの最低速指定
								case 1: SetLowPriorityIOMem(process.Id , false , 5);break;
								case 2: SetLowPriorityIOMem(process.Id , false , 4);break;
								case 3: SetLowPriorityIOMem(process.Id , false , 3) ;break;
								case 4: SetLowPriorityIOMem(process.Id , false , 2) ;break;
								case 5: SetLowPriorityIOMem(process.Id , false , 1) ;break;
							}
						}
					}catch{
					}

				}catch(Win32Exception ex){
					// Even after a failure is reported, the window is hidden.
					MessageBox.Show("起動に失敗しました: " + ex.Message , "エラー" ,MessageBoxButton.OK ,MessageBoxImage.Hand);
				}
				Hide();
				return;
			}
		}

		/// <summary>
		/// 必要ならPath環境変数から実行ファイルのパス取得
		/// </summary>
        private string getEnvPath(string cmdpath)
        {
	        // "Path" 環境変数だけ取り出す
	        string path = System.Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Process);
	  
	        // ";"で分割して順に確認
	        foreach( string p in path.Split(';') ){
        	// ファイルの存在確認
        	    	    if( File.Exists( Path.Combine( p, cmdpath ) ) ) {
		     // The directories in Path are checked in order, and the first one that holds cmdpath
		     // as a file wins; an empty entry joins to cmdpath itself, relative to the current
		     // directory.
		     return Path.Combine( p, cmdpath );
        	    }
        	}
        	// With no match the text comes back unchanged, and GetRealPath then resolves it
        	// against the current directory.
        	return cmdpath;
        }

		/// <summary>
		/// パスを実際のパスに変換
		/// </summary>
		/// <param name="tmppath">パス文言</param>
		private string GetRealPath(string tmppath) {
			// Every call sets the process-wide current directory to the executable's folder, so
			// relative targets resolve there and not wherever the directory last pointed.
			System.Environment.CurrentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);	//カレントディレクトリ
			if (!Path.IsPathRooted(tmppath)) {
				// Only paths that are not rooted are expanded. For example, if WINDIR is
				// C:\Windows, %WINDIR%\notepad.exe becomes C:\Windows\notepad.exe, and an
				// undefined %NAME% stays as written.
				Regex regex = new Regex("(%[^%]+%)", (RegexOptions.IgnoreCase | RegexOptions.Singleline));	//相対パス
				MatchCollection mc = regex.Matches(tmppath);
				foreach (Match m in mc) {
					tmppath = tmppath.Replace(m.Groups[1].Value, System.Environment.ExpandEnvironmentVariables(m.Groups[1].Value));
				}
				// The Path search runs after expansion, so a bare name such as notepad.exe can
				// resolve to a Path folder before GetFullPath makes the result absolute.
				tmppath = getEnvPath(tmppath);
				tmppath=Path.GetFullPath(tmppath);//フルパスに整形
			}else{	//絶対パス
				// Rooted paths are only normalized, for example C:\a\..\b becomes C:\b; %VAR%
				// tokens in them are not expanded.
				tmppath=Path.GetFullPath(tmppath);//フルパスに整形
			}
			return tmppath;
		}
	}
}
