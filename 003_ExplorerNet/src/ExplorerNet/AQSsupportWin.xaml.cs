/*
 * Builds a search-query string in a small WPF tool window from property labels, suggested values
 * and AND/OR/NOT keywords, then copies it into the main window's search box. The caller must set
 * `main` before the window loads, because both Loaded and Closing use it. While the window is
 * open, the main window's button that opens it is disabled. ProplistBox.SelectedIndex drives both
 * the value suggestions and which `plist` label is appended, so list order and array order must
 * agree. When the native handle first exists, Win32 calls strip the minimize and maximize boxes
 * from the window style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Globalization;

namespace ExplorerNet {
    /// <summary>
    /// AQSsupportWin.xaml の相互作用ロジック
    /// </summary>
    public partial class AQSsupportWin : System.Windows.Window {

        /// <summary>
        /// Index passed to GetWindowLong/SetWindowLong to read or write the window style. The two
        /// bit masks below are cleared from that style in Window_SourceInitialized.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_MINIMIZEBOX = 0x00020000;
        const int WS_MAXIMIZEBOX = 0x00010000;

        /// <summary>
        /// メイン画面参照用
        /// </summary>
        public MainWindow main;

        /// <summary>
        /// 特定キーの押下状態を返すAPI
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")]
        private static extern ushort GetAsyncKeyState(
                          int vKey);

        /// <summary>
        /// 32-bit user32 exports only GetWindowLong, so the 32-bit binding maps to that entry
        /// point. The GetWindowLongPtr wrapper picks this one or the 64-bit one by IntPtr.Size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr32(
            IntPtr hWnd, int nIndex);

        /// <summary>
        /// Binding used when the process is 64-bit, where user32 exports GetWindowLongPtr.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr64(
            IntPtr hWnd, int nIndex);

        /// <summary>
        /// 32-bit counterpart of SetWindowLongPtr, selected by the SetWindowLongPtr wrapper.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr32(
            IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Binding used in a 64-bit process by the SetWindowLongPtr wrapper.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr64(
            IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        //
        // 概要:
        //     透過率の指定
        [DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes", SetLastError = true)]
        private static extern bool SetLayeredWindowAttributes(
            IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

        /// <summary>
        /// プロパティ列挙用
        /// </summary>
        private String[] plist = new String[] {
            "ファイル名:",     //0
            "フォルダー:", //1
            "拡張子:",   //2
            "分類:",    //3
            "日付:", //4
            "更新日時:", //5
            "作成日時:", //6
            "サイズ:", //7
            "タグ:", //8
            "幅:", //9
            "高さ:", //10
            "作成者:", //11
            "アーティスト:", //12
            "タイトル:", //13
            "年", //14
            "会社", //15
        };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AQSsupportWin() {
            InitializeComponent();
        }

        /// <summary>
        /// 表示中はメイン画面の呼び出しボタンを無効にする
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Paired with Window_Closing, which enables the button again, so the main window can
            // open only one instance at a time. Throws if `main` was not assigned before Show.
            main.AQSsupportbutton.IsEnabled = false;
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            main.AQSsupportbutton.IsEnabled = true;
        }

        /// <summary>
        /// プロパティ種類によってよく使用する構文を表示する
        /// </summary>
        private void ProplistBox_SelectionChanged(object sender,
                    SelectionChangedEventArgs e) {
            // Clearing first keeps only the suggestions for the current property. A cleared
            // selection gives SelectedIndex -1, which falls to the default case.
            ValuelistBox.Items.Clear();
            switch (ProplistBox.SelectedIndex) {
                // Index 2 is the extension label in `plist`. The suggestions are bare extensions
                // with no leading dot, so "拡張子:" + "pdf" gives "拡張子:pdf".
                case 2:
                    ValuelistBox.Items.Add("txt");
                    ValuelistBox.Items.Add("pdf");
                    ValuelistBox.Items.Add("docx");
                    ValuelistBox.Items.Add("xlsx");
                    ValuelistBox.Items.Add("pptx");
                    ValuelistBox.Items.Add("xml");
                    ValuelistBox.Items.Add("ini");
                    ValuelistBox.Items.Add("csv");
                    ValuelistBox.Items.Add("exe");
                    ValuelistBox.Items.Add("dll");
                    ValuelistBox.Items.Add("jpg");
                    ValuelistBox.Items.Add("png");
                    ValuelistBox.Items.Add("bmp");
                    ValuelistBox.Items.Add("gif");
                    ValuelistBox.Items.Add("tiff");
                    ValuelistBox.Items.Add("psd");
                    ValuelistBox.Items.Add("webp");
                    ValuelistBox.Items.Add("mp3");
                    ValuelistBox.Items.Add("wav");
                    ValuelistBox.Items.Add("mp4");
                    ValuelistBox.Items.Add("webm");
                    ValuelistBox.Items.Add("zip");
                    ValuelistBox.Items.Add("rar");
                    ValuelistBox.Items.Add("7z");
                    break;
                case 3:
                    ValuelistBox.Items.Add("ドキュメント");
                    ValuelistBox.Items.Add("プログラム");
                    ValuelistBox.Items.Add("ピクチャ");
                    ValuelistBox.Items.Add("音楽");
                    ValuelistBox.Items.Add("ビデオ");
                    ValuelistBox.Items.Add("プレイリスト");
                    ValuelistBox.Items.Add("ゲーム");
                    ValuelistBox.Items.Add("通信");
                    ValuelistBox.Items.Add("リンク");
                    ValuelistBox.Items.Add("電子メール");
                    ValuelistBox.Items.Add("連絡先");
                    ValuelistBox.Items.Add("タスク");
                    ValuelistBox.Items.Add("カレンダー");
                    ValuelistBox.Items.Add("メモ");
                    ValuelistBox.Items.Add("フォルダー");
                    break;
                // Indexes 4, 5 and 6 (date, modified, created) share one set of date suggestions:
                // absolute dates first, then relative words and weekdays.
                case 4:
                case 5:
                case 6:
                    {
                        IFormatProvider ifp = new CultureInfo("en-US", true);

                        string today, one_month_ago;
                        // In a custom format string, "/" is replaced by the current culture's date
                        // separator, so the output follows the thread culture.
                        today = DateTime.Today.ToString("yyyy/MM/dd");
                        // Goes back exactly 30 days rather than one calendar month, so the range
                        // suggestion below covers 31 days counting both ends.
                        one_month_ago = DateTime.Today.
                            Subtract(TimeSpan.FromDays(30)).ToString("yyyy/MM/dd");

                        ValuelistBox.Items.Add(today);
                        ValuelistBox.Items.Add(">=" + today);
                        ValuelistBox.Items.Add("<=" + today);
                        // A same-day range from 00:00 to 23:59, written with the ".." range
                        // operator.
                        ValuelistBox.Items.Add(today + " 00:00.." + today + " 23:59");
                        ValuelistBox.Items.Add(one_month_ago + ".." + today);
                        ValuelistBox.Items.Add("今日");
                        ValuelistBox.Items.Add("昨日");
                        ValuelistBox.Items.Add("明日");
                        ValuelistBox.Items.Add("今週");
                        ValuelistBox.Items.Add("先週");
                        ValuelistBox.Items.Add("過去1週間");
                        ValuelistBox.Items.Add("今月");
                        ValuelistBox.Items.Add("先月");
                        ValuelistBox.Items.Add("過去1か月");
                        ValuelistBox.Items.Add("今年");
                        ValuelistBox.Items.Add("昨年");
                        ValuelistBox.Items.Add("過去1年");
                        ValuelistBox.Items.Add("月曜日..土曜日");
                        ValuelistBox.Items.Add("月曜日");
                        ValuelistBox.Items.Add("火曜日");
                        ValuelistBox.Items.Add("水曜日");
                        ValuelistBox.Items.Add("木曜日");
                        ValuelistBox.Items.Add("金曜日");
                        ValuelistBox.Items.Add("土曜日");
                        ValuelistBox.Items.Add("日曜日");
                    }
                    break;
                // Size suggestions carry "B" as the unit after the operator or on both sides of
                // the range.
                case 7:
                    ValuelistBox.Items.Add(">=B");
                    ValuelistBox.Items.Add("<=B");
                    ValuelistBox.Items.Add("B..B");
                    break;
                // Width, height and year take numeric comparisons, so only the operators are
                // offered and the user types the number.
                case 9:
                case 10:
                case 14:
                    ValuelistBox.Items.Add(">=");
                    ValuelistBox.Items.Add("<=");
                    ValuelistBox.Items.Add("..");
                    break;
                // Every other index (0, 1, 8, 11, 12, 13, 15 and -1) gets the generic text
                // operators.
                default:
                    ValuelistBox.Items.Add("~=");
                    ValuelistBox.Items.Add("~!");
                    ValuelistBox.Items.Add("~<");
                    ValuelistBox.Items.Add("~>");
                    ValuelistBox.Items.Add("NOT");
                    break;
            }
        }

        /// <summary>
        /// 検索条件にプロパティと値を入力する
        /// </summary>
        private void AddTextbutton_Click(object sender, RoutedEventArgs e) {
            // Without a selected property there is no `plist` index to append, so an error dialog
            // centered on this window is shown and nothing is added.
            if (ProplistBox.SelectedItems.Count == 0) {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "選択されたプロパティが特定できません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "プロパティを選択してください";
                dialog.OwnerWindowHandle =
                    new System.Windows.Interop.WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();

                return;
            }
            //Shiftキー押下状態取得
            ushort keyState = GetAsyncKeyState((int)System.Windows.Forms.Keys.ShiftKey);

            //SHIFTキー押下検知
            if ((keyState & 0x8000) == 0x8000) {
                AQSeditBox.Text = "";
            }
            // A separator is added only between terms. An empty box, including one just cleared by
            // Shift, gets no leading space, and an existing trailing space is not doubled.
            if (AQSeditBox.Text.Length != 0 && AQSeditBox.Text.EndsWith(" ") == false) {
                AQSeditBox.Text += " ";
            }

            // With a value selected, the label and value are joined directly. Index 7 with ">=B"
            // gives "サイズ:>=B". Without a value, only the label is added so the user can type the
            // value.
            if (ValuelistBox.SelectedItems.Count != 0) {
                AQSeditBox.Text =
                    AQSeditBox.Text + plist[ProplistBox.SelectedIndex] +
                    ValuelistBox.SelectedItem.ToString();
            }
            else {
                AQSeditBox.Text =
                    AQSeditBox.Text +
                    plist[ProplistBox.SelectedIndex];
            }
        }

        /// <summary>
        /// AND を検索条件に入力する
        /// </summary>
        private void ANDbutton_Click(object sender, RoutedEventArgs e) {
            // Unlike AddTextbutton_Click, this pads even an empty box, so an empty box becomes "
            // AND ".
            if (AQSeditBox.Text.EndsWith(" ") == false) {
                AQSeditBox.Text += " ";
            }
            // The trailing space means the next AddTextbutton_Click adds no extra separator.
            AQSeditBox.Text += "AND ";
        }

        /// <summary>
        /// OR を検索条件に入力する
        /// </summary>
        private void ORbutton_Click(object sender, RoutedEventArgs e) {
            // Same padding rule as AND: an empty box becomes " OR ".
            if (AQSeditBox.Text.EndsWith(" ") == false) {
                AQSeditBox.Text += " ";
            }
            AQSeditBox.Text += "OR ";
        }

        /// <summary>
        /// NOT を検索条件に入力する
        /// </summary>
        private void NOTbutton_Click(object sender, RoutedEventArgs e) {
            // Same padding rule as AND: an empty box becomes " NOT ".
            if (AQSeditBox.Text.EndsWith(" ") == false) {
                AQSeditBox.Text += " ";
            }
            AQSeditBox.Text += "NOT ";
        }

        /// <summary>
        /// 検索条件入力BOXをクリアする
        /// </summary>
        private void Clearbutton_Click(object sender, RoutedEventArgs e) {
            AQSeditBox.Text = "";
        }

        /// <summary>
        /// 検索条件入力BOXを検索入力BOXにコピーする
        /// </summary>
        private void CopyToSearchTextbutton_Click(object sender, RoutedEventArgs e) {
            // Overwrites the main search text. It only sets Text; it does not start a
            // search.
            main.SearchHistorycomboBox.Text = AQSeditBox.Text;
        }

        /// <summary>
        /// 32ｂと64ｂで異なるAPIを呼び出すコードを共通化するためのラッパーメソッド
        /// </summary>
        private IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex) {
            // IntPtr.Size is 8 only in a 64-bit process, which selects the GetWindowLongPtr
            // export.
            if (IntPtr.Size == 8) {
                return GetWindowLongPtr64(hWnd, nIndex);
            }
            return GetWindowLongPtr32(hWnd, nIndex);
        }

        /// <summary>
        /// 32ｂと64ｂで異なるAPIを呼び出すコードを共通化するためのラッパーメソッド
        /// </summary>
        private IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex,
            IntPtr dwNewLong) {
            // Same size test as GetWindowLongPtr, so reads and writes always use the same export
            // pair.
            if (IntPtr.Size == 8) {
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            }
            return SetWindowLongPtr32(hWnd, nIndex, dwNewLong);
        }

        /// <summary>
        /// SourceInitialized fires once the native window handle exists, which is the earliest
        /// point where the style can be changed.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e) {
            var wndHelper = new System.Windows.Interop.WindowInteropHelper(this);
            var hWnd = wndHelper.Handle;
            // グローバルウィンドウスタイル属性を取り出す
            var wndStyle = (int)GetWindowLongPtr(hWnd, GWL_STYLE);
            // 最大化と最小化の属性を削除
            wndStyle = wndStyle & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX;
            // 新しい属性をグローバルウィンドウスタイルに反映
            SetWindowLongPtr(hWnd, GWL_STYLE, new IntPtr(wndStyle));
        }

    }
}
