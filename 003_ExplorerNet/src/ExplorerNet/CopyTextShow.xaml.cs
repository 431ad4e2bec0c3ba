/*
 * Shows a block of copied text in a window with no minimize box, where the user can read it aloud,
 * save the selected part as a WAV file, save the whole text as UTF-8, and enlarge the font. The
 * caller sets CopyTxt and cpypath before the window loads. CopyTxt fills the text box, and cpypath
 * is the start folder of both save dialogs. The constructor lists the installed SAPI voices once
 * into VoiceInfo, and Window_Loaded mirrors them into comboBox1 in the same order. Both speech
 * paths can therefore turn the combo index back into a voice token. Playback goes through a
 * System.Speech synthesizer, while the WAV export goes through the SAPI COM voice Tts.
 */
using System;
using SpeechLib;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Runtime.InteropServices;

namespace ExplorerNet
{
    /// <summary>
    /// CopyTextShow.xaml の相互作用ロジック
    /// </summary>
    public partial class CopyTextShow : Window
    {
        // Win32 declarations
        private const int GWL_STYLE = (-16);

        /// <summary>
        /// Style bit that Window_SourceInitialized clears so the window has no minimize button.
        /// </summary>
        private const int WS_MINIMIZEBOX = 0x20000;

        /// <summary>
        /// Used by Readbutton_Click to test whether Shift is held down when the read button is
        /// pressed.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern UInt16 GetAsyncKeyState(int vKey);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

        //テキスト読み上げ用
        private SpVoice Tts = new SpVoice();
        /// <summary>
        /// Voice tokens in enumeration order, so index i matches item i of comboBox1 and the two
        /// speech paths can use the combo's SelectedIndex directly.
        /// </summary>
        private SpeechLib.ISpeechObjectTokens VoiceInfo;

        /// <summary>
        /// Replaced by a fresh instance on each accepted read request in DoSpeechSynthe, so the
        /// stop and closing handlers always act on the instance that is currently speaking.
        /// </summary>
        private System.Speech.Synthesis.SpeechSynthesizer synthesizer = new System.Speech.Synthesis.SpeechSynthesizer();

        /// <summary>
        /// Set once the first Japanese voice is found, so hitidx keeps that first index and later
        /// Japanese voices do not move the default selection.
        /// </summary>
        private bool hit = false;
        private int hitidx = -1;

        //表示用
        private int FontSizeAdd;
        /// <summary>
        /// The font size captured at load, so FontSizePlusbutton_Click adds its step to a fixed
        /// base instead of compounding earlier increases.
        /// </summary>
        private double FontSizeOrg;

        //選択botton用
        public string cpypath = string.Empty;

        //コピー元テキスト
        public string CopyTxt = string.Empty;

        public CopyTextShow()
        {
            this.InitializeComponent();

            // Fetched in the constructor so VoiceInfo is ready before Window_Loaded enumerates it.
            VoiceInfo = Tts.GetVoices("", "");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBox1.Text = CopyTxt;

            this.FontSizeOrg = this.textBox1.FontSize;

            // Any failure while enumerating voice attributes lands in the catch, which disables
            // all three speech buttons instead of leaving them on a combo that may be partly
            // filled.
            try
            {
                //読み上げ用コンボボックスにインストール音声一覧を表示
                for (int i = 0; i < this.VoiceInfo.Count; ++i)
                {
                    ISpeechObjectToken token = this.VoiceInfo.Item(i);
                    string langId = token.GetAttribute("Language");
                    string name = token.GetAttribute("Name");
                    string gender = token.GetAttribute("Gender");

                    if (langId == "411") //LocaleID: ja-jp
                    {
                        if (!this.hit) this.hitidx = i;
                        this.hit = true;

                        langId = "日本語";
                    }
                    else if (langId == "409") //LocaleID: en-us
                    {
                        langId = "英語";
                    }

                    if (gender == "Male")
                    {
                        gender = "男性";
                    }
                    else if (gender == "Female")
                    {
                        gender = "女性";
                    }

                    // Attribute values that match none of the cases above are shown as they were
                    // read, so an item may show a raw language code or gender.
                    this.comboBox1.Items.Add(name + " [" + langId + ", " + gender + "]");
                }

                // Preselects the first Japanese voice if one exists, otherwise the first voice in
                // the list.
                if (this.hit == false)
                {
                    this.comboBox1.SelectedIndex = 0;
                }
                else
                {
                    this.comboBox1.SelectedIndex = this.hitidx;
                }
            }
            catch
            {
                this.Readbutton.IsEnabled = false;
                this.ReadStopbutton.IsEnabled = false;
                this.ReadSaveWavbutton.IsEnabled = false;
            }
        }

        /// <summary>
        /// 音声合成した結果をスピーカから出力する。
        /// </summary>
        /// <param name="str">読み込ませる文字列</param>
        public void DoSpeechSynthe(string str)
        {
            // A request is only accepted when the synthesizer is Ready. While it is speaking or
            // paused, the call returns without doing anything and without showing a message.
            try
            {
                System.Speech.Synthesis.SynthesizerState state = this.synthesizer.State;

                if (state == System.Speech.Synthesis.SynthesizerState.Ready)
                {
                    //出力先としてデフォルトの音声デバイスを設定する
                    this.synthesizer.Dispose();
                    // The old instance is disposed and a new one is built, so each reading starts
                    // on a clean synthesizer that outputs to the default audio device.
                    this.synthesizer = new System.Speech.Synthesis.SpeechSynthesizer();
                    // Picks the System.Speech voice by the Name attribute of the SAPI token chosen
                    // in comboBox1. If that name cannot be selected, the exception is reported by
                    // the catch below.
                    this.synthesizer.SelectVoice(this.VoiceInfo.Item(this.comboBox1.SelectedIndex).GetAttribute("Name"));
                    // The volume index maps linearly to a value: index 0 gives 10, index 4 gives
                    // 50, and index 9 gives 100.
                    this.synthesizer.Volume = (this.VolcomboBox.SelectedIndex+1) * 10;
                    
                    this.synthesizer.SpeakCompleted += synthesizer_SpeakCompleted;
                    // Speaks asynchronously, so the UI stays responsive and the stop button can
                    // cancel the reading.
                    this.synthesizer.SpeakAsync(str);
                }
            }
            catch(Exception ex)
            {
                TaskDialog info = new TaskDialog()
                {
                    StandardButtons = TaskDialogStandardButtons.Ok,
                    InstructionText = "読み上げ時にエラーが発生しました",
                    Caption = "PortableExplorer エラー",
                    Text = ex.Message,
                    OwnerWindowHandle = new WindowInteropHelper(this).Handle,
                    Icon = TaskDialogStandardIcon.Error,
                    StartupLocation = TaskDialogStartupLocation.CenterOwner,
                    Cancelable = true,
                };
                info.Show();
            }
        }

        private void Readbutton_Click(object sender, RoutedEventArgs e)
        {
            // A second press while speech is running is ignored, so it cannot interrupt the
            // current reading.
            if (this.synthesizer.State == System.Speech.Synthesis.SynthesizerState.Speaking)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.textBox1.Text))
            {
                TaskDialog info = new TaskDialog()
                {
                    StandardButtons = TaskDialogStandardButtons.Ok,
                    InstructionText = "読み上げるテキストが取得できません",
                    Caption = "PortableExplorer エラー",
                    OwnerWindowHandle = new WindowInteropHelper(this).Handle,
                    Icon = TaskDialogStandardIcon.Error,
                    StartupLocation = TaskDialogStartupLocation.CenterOwner,
                    Cancelable = true,
                };
                info.Show();
                return;
            }
            else
            {
                string selstr;

                // IsChecked is a nullable bool, so only an explicit false reads the whole text.
                // Both checked and indeterminate read only the selection.
                if (this.IsSelReadcheckBox.IsChecked == false)
                {
                    selstr = this.textBox1.Text;
                }
                else
                {
                    selstr = this.textBox1.SelectedText;
                }


                UInt16 keyState = GetAsyncKeyState((int)System.Windows.Forms.Keys.ShiftKey);

                // The high bit of GetAsyncKeyState is set while the key is down. Holding Shift
                // therefore strips every space before reading, so "a b c" becomes "abc".
                if((keyState&0x8000)==0x8000)
                {
                    selstr = selstr.Replace(" ", "");
                }

                DoSpeechSynthe(selstr);
                this.textBox1.Focus();
            }
        }

        public void synthesizer_SpeakCompleted(object sender, System.Speech.Synthesis.SpeakCompletedEventArgs e)
        {
        }

        private void SpeakStop_Click(object sender, RoutedEventArgs e)
        {
            // A paused synthesizer is resumed first and then all queued speech is cancelled. An
            // idle synthesizer is left alone.
            if (this.synthesizer.State == System.Speech.Synthesis.SynthesizerState.Speaking || this.synthesizer.State==System.Speech.Synthesis.SynthesizerState.Paused)
            {
                if (this.synthesizer.State == System.Speech.Synthesis.SynthesizerState.Paused)
                {
                    this.synthesizer.Resume();
                }
                this.synthesizer.SpeakAsyncCancelAll();
            }

            this.textBox1.Focus();
        }

        private void ReadSaveWavbutton_Click(object sender, RoutedEventArgs e)
        {
            // The WAV export works on the selection only. With nothing selected, it stops here
            // before any dialog or file is opened.
            if (this.textBox1.SelectedText.Length == 0)
            {
                TaskDialog info = new TaskDialog()
                {
                    StandardButtons = TaskDialogStandardButtons.Ok,
                    InstructionText = "選択されたテキストが取得できません",
                    Caption = "PortableExplorer エラー",
                    OwnerWindowHandle = new WindowInteropHelper(this).Handle,
                    Icon = TaskDialogStandardIcon.Error,
                    StartupLocation = TaskDialogStartupLocation.CenterOwner,
                    Cancelable = true,
                };
                info.Show();
                return;
            }

            CommonSaveFileDialog SaveFile = new CommonSaveFileDialog();
            SaveFile.Title = "保存するWAVファイルを指定してください";
            SaveFile.OverwritePrompt = true;

            SaveFile.DefaultDirectory = this.cpypath;
            SaveFile.InitialDirectory = this.cpypath;
            SaveFile.DefaultFileName = "SaveWav.wav";

            SaveFile.Filters.Add(new CommonFileDialogFilter("WAVファイル", "*.wav"));

            if (SaveFile.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                SpFileStream FileStream = null;

                try
                {
                    // SVSFIsNotXML makes SAPI read the text literally, as playback does, instead of
                    // parsing it as XML markup.
                    SpeechVoiceSpeakFlags flags = SpeechVoiceSpeakFlags.SVSFIsNotXML;
                    SpeechStreamFileMode mode = SpeechStreamFileMode.SSFMCreateForWrite;

                    FileStream = new SpFileStream();
                    // Creates or overwrites the chosen file. The dialog has already asked the user
                    // to confirm an overwrite.
                    FileStream.Open(SaveFile.FileName, mode, false);

                    // The voice and volume are applied to Tts on every export, using the same
                    // index-to-token and index-to-volume mapping as playback.
                    this.Tts.Voice = this.VoiceInfo.Item(this.comboBox1.SelectedIndex);
                    this.Tts.Volume = (this.VolcomboBox.SelectedIndex+1) * 10;
                    this.Tts.AudioOutputStream = FileStream;
                    // Without the async flag, Speak writes the speech into the file stream.
                    // WaitUntilDone(-1) then waits with no timeout until the voice has finished.
                    this.Tts.Speak(textBox1.SelectedText, flags);
                    this.Tts.WaitUntilDone(-1);
                    // Detaches the file stream from Tts before the finally block closes it.
                    this.Tts.AudioOutputStream = null;
                }
                catch (Exception ex)
                {
                    TaskDialog info = new TaskDialog()
                    {
                        StandardButtons = TaskDialogStandardButtons.Ok,
                        InstructionText = "音声保存時にエラーが発生しました",
                        Caption = "PortableExplorer エラー",
                        Text = ex.Message,
                        OwnerWindowHandle = new WindowInteropHelper(this).Handle,
                        Icon = TaskDialogStandardIcon.Error,
                        StartupLocation = TaskDialogStartupLocation.CenterOwner,
                        Cancelable = true,
                    };
                    info.Show();
                }
                finally
                {
                    // The stream is closed on success and on failure, but only if it was created,
                    // since the constructor or Open can throw first.
                    if (FileStream != null)
                    {
                        FileStream.Close();
                    }
                }
            }

            this.textBox1.Focus();
        }

        private void IsSelReadcheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.textBox1.Focus();
        }

        private void IsSelReadcheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.textBox1.Focus();
        }

        private void comboBox1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.textBox1.Focus();
        }

        private void VolcomboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.textBox1.Focus();
        }

        private void FontSizePlusbutton_Click(object sender, RoutedEventArgs e)
        {
            // The size grows in steps of 2. Reaching 20 wraps it back to 0, so the extra sizes
            // cycle 2, 4, …, 18, then 0, which is the original size.
            this.FontSizeAdd += 2;

            if (this.FontSizeAdd >= 20)
            {
                this.FontSizeAdd = 0;
            }

            this.textBox1.FontSize = this.FontSizeOrg + FontSizeAdd;

            this.textBox1.Focus();
        }

        private void Savebutton_Click(object sender, RoutedEventArgs e)
        {
            CommonSaveFileDialog SaveFile = new CommonSaveFileDialog();
            SaveFile.Title = "保存するテキストファイル(UTF-8)を指定してください";
            SaveFile.OverwritePrompt = true;

            SaveFile.DefaultDirectory = this.cpypath;
            SaveFile.InitialDirectory = this.cpypath;
            SaveFile.DefaultFileName = "SaveText.txt";

            SaveFile.Filters.Add(new CommonFileDialogFilter("テキストファイル", "*.txt"));

            if (SaveFile.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                // Writes the whole text box, not just the selection. Encoding.UTF8 writes a
                // byte-order mark at the start of the file. If the dialog is cancelled, no file is
                // written.
                File.WriteAllText(SaveFile.FileName, this.textBox1.Text, Encoding.UTF8);
            }

            this.textBox1.Focus();
        }

        /// <summary>
        /// Helper method to support 32- and 64-bit environments.
        /// Uses pointer size to determine whether to call GetWindowLong
        /// or GetWindowLongPtr.
        /// </summary>
        /// <param name="hWnd">The window that owns the property.</param>
        /// <param name="nIndex">The property to retrieve.</param>
        /// <returns>The value of the property</returns>
        private IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
        {
            // A pointer size of 8 means a 64-bit process, which calls the GetWindowLongPtr export.
            // A 32-bit process calls the GetWindowLong export instead.
            if (8 == IntPtr.Size)
            {
                return GetWindowLongPtr64(hWnd, nIndex);
            }
            else
            {
                return GetWindowLongPtr32(hWnd, nIndex);
            }
        }

        /// <summary>
        /// Helper method to support 32- and 64-bit environments.
        /// Uses pointer size to determine whether to call SetWindowLong
        /// or SetWindowLongPtr.
        /// </summary>
        /// <param name="hWnd">The window that owns the property.</param>
        /// <param name="nIndex">The property to set</param>
        /// <param name="dwNewLong">The new value of the property</param>
        /// <returns>The value of the property previous to the change</returns>
        private IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (8 == IntPtr.Size)
            {
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            }
            else
            {
                return SetWindowLongPtr32(hWnd, nIndex, dwNewLong);
            }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // The native handle exists by the time SourceInitialized fires, which is why the style
            // change is made here and not in the constructor.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Update the window's style to exclude the minimize box.
            int windowStyle = (int)this.GetWindowLongPtr(hwnd, GWL_STYLE);
            // Clears only the minimize-box bit and leaves every other style bit as it was read.
            windowStyle = windowStyle & (~WS_MINIMIZEBOX);
            this.SetWindowLongPtr(hwnd, GWL_STYLE, new IntPtr(windowStyle));
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any speech still running is stopped before the window closes. Exceptions are
            // swallowed so that a failing synthesizer cannot block the window from closing.
            try
            {
                if (this.synthesizer.State == System.Speech.Synthesis.SynthesizerState.Speaking || this.synthesizer.State == System.Speech.Synthesis.SynthesizerState.Paused)
                {
                    if (this.synthesizer.State == System.Speech.Synthesis.SynthesizerState.Paused)
                    {
                        this.synthesizer.Resume();
                    }
                    this.synthesizer.SpeakAsyncCancelAll();
                }
            }catch{}
        }
    }
}
