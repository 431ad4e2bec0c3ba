/*
 * Compares the files of two folders by SHA-1 hash in a WPF window. Each list row is a string array
 * of file name and lowercase hex hash, and right rows built from a folder get a third status
 * element computed against the left list as it stands at that moment, so the left side is normally
 * filled first and ReComparebutton_Click refreshes statuses after either side changes. Lists come
 * from a folder (typed, picked, dropped, or passed in through folder1path), from dropped files, or
 * from an imported text file, and can be exported, filtered by extension, pruned of matched pairs,
 * or opened pairwise in an external tool named by CompareToolpath. Two hash boxes, filled by list
 * selection or by dropping single files, are checked against each other or against the clipboard.
 * Failures in the drop, folder, list-building and launch paths are shown in TaskDialog boxes owned
 * by this window.
 */
using System;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Interop;

using Microsoft.WindowsAPICodePack;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Threading;
using ExplorerNet;

namespace ExplorerNet
{
    /// <summary>
    /// CompareWin.xaml の相互作用ロジック
    /// </summary>
    public partial class CompareWin : Window
    {
        /// <summary>
        /// Win32 index of the window style value and the style bit of the minimize button;
        /// Window_SourceInitialized combines the two to remove that button before the window is
        /// first shown.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;
        /// <summary>
        /// Base font size captured in Window_Loaded; FontPlusbutton_Click steps the font up by one
        /// point at a time to six points above this value and then wraps back to it.
        /// </summary>
        private double orgfontsize;

        /// <summary>
        /// The high bit (0x8000) of the result is set while the key is physically down at the
        /// moment of the call; the handlers below test it for Shift to switch to an alternate
        /// behaviour of a button or a list click.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern System.UInt16 GetAsyncKeyState(int vKey);
        /// <summary>
        /// In 32-bit user32 only GetWindowLong and SetWindowLong are exported, while the Ptr forms
        /// exist in 64-bit user32, so both pairs are declared and the wrappers near the end of the
        /// class pick one by IntPtr.Size.
        /// </summary>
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

        /// <summary>
        /// Folder shown on the left when the window first renders; both folder pickers also open at
        /// this path, whichever side they fill.
        /// </summary>
        public string folder1path = string.Empty;
        /// <summary>
        /// Executable that a double-click launches with the two selected files as arguments; it is
        /// replaced when the user picks another program after a failed launch.
        /// </summary>
        public string CompareToolpath = string.Empty;
        /// <summary>
        /// Extensions kept by ShowOnlyTxtItembutton_Click; each row's lowercased extension, dot
        /// included, is searched for as a substring of this string.
        /// </summary>
        public string CompareTextFilter = string.Empty;

        public CompareWin()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Loaded runs before any button can be clicked, so orgfontsize holds the size that XAML
        /// and styles gave the window, the base the font button cycles around.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            orgfontsize = this.FontSize;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // folder1path is set by the opener before showing the window. The list is built only
            // after the first render so the window is visible while hashing runs; MakeFolderList1
            // reads the text box, so the folder is put there first.
            if (Directory.Exists(folder1path)) { Folder1TextBox.Text = folder1path; MakeFolderList1(); }
        }

        //------------------------------
        // ファイルがドロップされた時の処理(左)
        //------------------------------
        private void Folder1textBox_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // ドラッグされた内容に、ファイルが含まれている時のみOK
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                // Copy is the only effect offered, so the drag source never removes its files; the
                // folder or file check happens only on Drop.
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            // Marking the event handled keeps the TextBox's own text drag handling from overriding
            // the effect chosen above, which would otherwise refuse file drops.
            e.Handled = true;
        }
        /// <summary>
        /// Only the first dropped path is used; it must be an existing folder, and the left list is
        /// rebuilt from it. An empty drop array throws on index 0 and ends in the catch, which
        /// shows the exception message.
        /// </summary>
        private void Folder1textBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // 何もドロップされていなかったら、何もしない
                if (filenames == null) return;
                //フォルダパス判定
                if (!Directory.Exists(filenames[0]))
                {
                    //フォルダが指定されていない
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "フォルダをドロップしてください";
                    dialog.Caption = "PortableExplorer エラー";
                    // Owning the dialog by this window's handle centres it on the compare window
                    // and keeps it modal to it while Show blocks.
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                    return;
                }
                // The path goes into the text box first because MakeFolderList1 reads the folder
                // from there, not from a parameter.
                Folder1TextBox.Text = filenames[0];
                MakeFolderList1();
                return;
            }
            catch (System.Exception ex)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ドロップされたフォルダの取得に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = ex.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
        }

        //------------------------------
        // ファイルがドロップされた時の処理(右)
        //------------------------------
        private void Folder2textBox_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // ドラッグされた内容に、ファイルが含まれている時のみOK
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Mirror of the left folder drop for the right side: the right list is rebuilt, and its
        /// status column is filled against the left rows present at this moment.
        /// </summary>
        private void Folder2textBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // 何もドロップされていなかったら、何もしない
                if (filenames == null) return;
                //フォルダパス判定
                if (!Directory.Exists(filenames[0]))
                {
                    //フォルダが指定されていない
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "フォルダをドロップしてください";
                    dialog.Caption = "PortableExplorer エラー";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                    return;
                }
                // MakeFolderList2 reads Folder2TextBox for the folder to scan and Folder1TextBox
                // for the left files used in date and size comparison, so both boxes matter here.
                Folder2TextBox.Text = filenames[0];
                MakeFolderList2();
                return;
            }
            catch (System.Exception ex)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ドロップされたフォルダの取得に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = ex.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
        }

        //------------------------------
        // ファイル選択ダイアログ(左)
        //------------------------------
        private void RefFolder1button_Click(object sender, RoutedEventArgs e)
        {
            // The picker opens at folder1path and adds it as a place in the navigation pane; a
            // cancelled dialog leaves the text box and the list untouched.
            CommonOpenFileDialog dlg = new CommonOpenFileDialog();
            dlg.Title = "フォルダを選択してください";
            dlg.Multiselect = false;
            dlg.IsFolderPicker = true;
            dlg.DefaultDirectory = folder1path;
            dlg.InitialDirectory = folder1path;
            dlg.AddPlace(folder1path, FileDialogAddPlaceLocation.Bottom);
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                Folder1TextBox.Text = dlg.FileName;
                MakeFolderList1();
            }
        }

        //------------------------------
        // ファイル選択ダイアログ(右)
        //------------------------------
        private void RefFolder2button_Click(object sender, RoutedEventArgs e)
        {
            // The right picker also starts at folder1path, the folder the window was opened with,
            // and not at the path currently in Folder2TextBox.
            CommonOpenFileDialog dlg = new CommonOpenFileDialog();
            dlg.Title = "フォルダを選択してください";
            dlg.Multiselect = false;
            dlg.IsFolderPicker = true;
            dlg.DefaultDirectory = folder1path;
            dlg.InitialDirectory = folder1path;
            dlg.AddPlace(folder1path, FileDialogAddPlaceLocation.Bottom);
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                Folder2TextBox.Text = dlg.FileName;
                MakeFolderList2();
            }
        }

        //------------------------------
        // リスト作り直し処理(左)
        //------------------------------
        private void RemakeList1button_Click(object sender, RoutedEventArgs e)
        {
            // Rescans the path typed in the box, so an edited path or changed folder contents can
            // be reloaded without the picker; a path that is not an existing folder only shows the
            // error below.
            if (Directory.Exists(Folder1TextBox.Text))
            {
                MakeFolderList1();
                return;
            }
            TaskDialog dialog = new TaskDialog();
            dialog.StandardButtons = TaskDialogStandardButtons.Ok;
            dialog.InstructionText = "指定された元フォルダのパス取得に失敗しました";
            dialog.Caption = "PortableExplorer エラー";
            dialog.Text = "パスが無効です";
            dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
            dialog.Icon = TaskDialogStandardIcon.Error;
            dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
            dialog.Cancelable = true;
            dialog.Show();
            return;
        }

        //------------------------------
        // リスト作り直し処理(右)
        //------------------------------
        private void RemakeList2button_Click(object sender, RoutedEventArgs e)
        {
            // Rescanning the right folder also recomputes each row's status against the left list
            // as it stands now.
            if (Directory.Exists(Folder2TextBox.Text))
            {
                MakeFolderList2();
                return;
            }
            TaskDialog dialog = new TaskDialog();
            dialog.StandardButtons = TaskDialogStandardButtons.Ok;
            dialog.InstructionText = "指定された先フォルダのパス取得に失敗しました";
            dialog.Caption = "PortableExplorer エラー";
            dialog.Text = "パスが無効です";
            dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
            dialog.Icon = TaskDialogStandardIcon.Error;
            dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
            dialog.Cancelable = true;
            dialog.Show();
            return;
        }

        //------------------------------
        // ファイルがドロップされた時の処理(左上)
        //------------------------------
        private void SHA1File1textBox_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // ドラッグされた内容に、ファイルが含まれている時のみOK
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Hashes one dropped file and shows the hash in the left hash box, with the full path as
        /// tooltip so the source of the value can be seen later. Only the first path counts, and
        /// folders are refused by File.Exists.
        /// </summary>
        private void SHA1File1textBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // 何もドロップされていなかったら、何もしない
                if (filenames == null) return;
                //ファイルパス判定
                if (!File.Exists(filenames[0]))
                {
                    //ファイルが指定されていない
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "ファイルをドロップしてください";
                    dialog.Caption = "PortableExplorer エラー";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                    return;
                }
                string filepath = filenames[0];

                string ShaValue = string.Empty;
                // The whole file is read into one byte array before hashing, so memory use grows
                // with the file size.
                using (var fs = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {
                    var sr = new byte[fs.Length];
                    fs.Read(sr, 0, sr.Length);
                    fs.Close();
                    using (SHA1CryptoServiceProvider SHA1Managed = new SHA1CryptoServiceProvider())
                    {
                        // ComputeHash returns 20 bytes; BitConverter writes them as uppercase
                        // pairs joined by dashes, e.g. bytes 0A FF become "0A-FF", which ToLower
                        // and Replace turn into "0aff", giving 40 characters for a full hash.
                        // Every hashing path in this class builds the same format, which the list
                        // comparisons rely on because they use exact string equality.
                        byte[] sha1bytes = SHA1Managed.ComputeHash(sr);
                        // 16進数文字列に変換
                        ShaValue = BitConverter.ToString(sha1bytes).ToLower().Replace("-", "");
                        SHA1Managed.Clear();
                        textBox4.Text = ShaValue;
                        // The tooltip carries the full path; the clear button resets it together
                        // with the text.
                        textBox4.ToolTip = filepath;
                        return;
                    }
                }
            }
            catch (System.Exception ex)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ドロップされたファイルの取得に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = ex.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
        }

        //------------------------------
        // ファイルがドロップされた時の処理(右上)
        //------------------------------
        private void SHA1File2textBox_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // ドラッグされた内容に、ファイルが含まれている時のみOK
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Mirror of the left single-file drop, writing the hash and path to the right hash box
        /// textBox5.
        /// </summary>
        private void SHA1File2textBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // 何もドロップされていなかったら、何もしない
                if (filenames == null) return;
                //ファイルパス判定
                if (!File.Exists(filenames[0]))
                {
                    //ファイルが指定されていない
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "ファイルをドロップしてください";
                    dialog.Caption = "PortableExplorer エラー";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                    return;
                }
                string filepath = filenames[0];

                string ShaValue = string.Empty;
                using (var fs = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {
                    var sr = new byte[fs.Length];
                    fs.Read(sr, 0, sr.Length);
                    fs.Close();
                    using (SHA1CryptoServiceProvider SHA1Managed = new SHA1CryptoServiceProvider())
                    {
                        byte[] sha1bytes = SHA1Managed.ComputeHash(sr);
                        // 16進数文字列に変換
                        ShaValue = BitConverter.ToString(sha1bytes).ToLower().Replace("-", "");
                        SHA1Managed.Clear();
                        textBox5.Text = ShaValue;
                        textBox5.ToolTip = filepath;
                        return;
                    }
                }
            }
            catch (System.Exception ex)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ドロップされたファイルの取得に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = ex.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
        }

        //------------------------------
        // ファイルがドロップされた時の処理(左リスト)
        //------------------------------
        private void listView1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // 何もドロップされていなかったら、何もしない
                if (filenames == null) return;
                //ファイルパス判定
                if (!File.Exists(filenames[0]))
                {
                    //ファイルが指定されていない
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "ファイル(群)をドロップしてください\n\nフォルダはドロップできません";
                    dialog.Caption = "PortableExplorer";
                    dialog.Text = "ドロップされたファイル群の先頭ファイルからフォルダパスを取得します";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                    return;
                }
                if (listView1.Items.Count != 0)
                {
                    //リストに項目が入っている
                    TaskDialog dialog = new TaskDialog();
                    // Yes and No are offered because rebuilding discards the current rows,
                    // including any that came from an import.
                    dialog.StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No;
                    dialog.InstructionText = "ドロップしたファイル(群)でリストを再作成しますか？\n\n既存のリスト内容はクリアされます";
                    dialog.Caption = "PortableExplorer";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Warning;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    TaskDialogResult res = dialog.Show();
                    // Only an explicit Yes rebuilds; No, Escape or closing the dialog keeps the list.
                    if (res != TaskDialogResult.Yes)
                    {
                        return;
                    }
                }
                //フォルダパス取得
                string filefolderpath = Path.GetDirectoryName(filenames[0]);
                // Setting the folder box keeps double-click comparison, the context menu and
                // right-side date comparison pointed at the folder the new rows came from.
                Folder1TextBox.Text = filefolderpath;
                // Clearing the selection first makes listView1_SelectionChanged see index -1 and
                // return at once instead of reading a row that is about to go.
                listView1.SelectedIndex = -1;
                listView1.Items.Clear();
                string ShaValue = string.Empty;
                bool FilePathDisunion = false;
                foreach (var byfile in filenames)
                {
                    if (File.Exists(byfile))
                    {
                        // Directories are compared as exact strings, e.g. with C:\a\x.txt first,
                        // C:\a\y.txt is kept while C:\a\sub\z.txt is skipped and flagged.
                        if (Path.GetDirectoryName(byfile) != filefolderpath)
                        {
                            FilePathDisunion = true;
                            continue;
                        }
                        // A file that fails to open here ends the whole loop through the outer
                        // catch, leaving only the rows added before it.
                        using (var fs = new FileStream(byfile, FileMode.Open, FileAccess.Read))
                        {
                            var sr = new byte[fs.Length];
                            fs.Read(sr, 0, sr.Length);
                            fs.Close();
                            using (SHA1CryptoServiceProvider SHA1Managed = new SHA1CryptoServiceProvider())
                            {
                                byte[] sha1bytes = SHA1Managed.ComputeHash(sr);
                                // 16進数文字列に変換
                                ShaValue = BitConverter.ToString(sha1bytes).ToLower().Replace("-", "");
                                SHA1Managed.Clear();
                                // Rows built here have two elements and no status; the drop
                                // neither touches the right list nor recomputes its statuses.
                                string[] item = { Path.GetFileName(byfile), ShaValue };
                                listView1.Items.Add(item);
                            }
                        }
                    }
                }
                // The notice comes after the loop, so the accepted files are already listed when
                // it appears.
                if(FilePathDisunion)
                {
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "ドロップされたファイル群のうち、フォルダが異なるファイルを除外しました";
                    dialog.Caption = "PortableExplorer エラー";
                    dialog.Text = "ドロップされたファイル群の先頭ファイルからフォルダパスを取得します";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                }
                return;
            }
            catch (System.Exception ex)
            {
                // Reached on any exception in the steps above, including a failed read partway
                // through the loop; the message text goes into the dialog body.
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ドロップされたファイル(群)の取得に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = ex.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
        }

        //------------------------------
        // ファイルがドロップされた時の処理(右リスト)
        //------------------------------
        private void listView2_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // 何もドロップされていなかったら、何もしない
                if (filenames == null) return;
                //ファイルパス判定
                if (!File.Exists(filenames[0]))
                {
                    //ファイルが指定されていない
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "ファイル(群)をドロップしてください\n\nフォルダはドロップできません";
                    dialog.Caption = "PortableExplorer";
                    dialog.Text = "ドロップされたファイル群の先頭ファイルからフォルダパスを取得します";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                    return;
                }
                if (listView2.Items.Count != 0)
                {
                    //リストに項目が入っている
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No;
                    dialog.InstructionText = "ドロップしたファイル(群)でリストを再作成しますか？\n\n既存のリスト内容はクリアされます";
                    dialog.Caption = "PortableExplorer";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Warning;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    TaskDialogResult res = dialog.Show();
                    if (res != TaskDialogResult.Yes)
                    {
                        return;
                    }
                }
                //フォルダパス取得
                string filefolderpath = Path.GetDirectoryName(filenames[0]);
                Folder2TextBox.Text = filefolderpath;
                listView2.SelectedIndex = -1;
                listView2.Items.Clear();
                string ShaValue = string.Empty;
                bool FilePathDisunion = false;
                foreach (var byfile in filenames)
                {
                    if (File.Exists(byfile))
                    {
                        // Files outside the first file's directory are skipped exactly as on the
                        // left, and one notice is shown after the loop.
                        if (Path.GetDirectoryName(byfile) != filefolderpath)
                        {
                            FilePathDisunion = true;
                            continue;
                        }
                        using (var fs = new FileStream(byfile, FileMode.Open, FileAccess.Read))
                        {
                            var sr = new byte[fs.Length];
                            fs.Read(sr, 0, sr.Length);
                            fs.Close();
                            using (SHA1CryptoServiceProvider SHA1Managed = new SHA1CryptoServiceProvider())
                            {
                                byte[] sha1bytes = SHA1Managed.ComputeHash(sr);
                                // 16進数文字列に変換
                                ShaValue = BitConverter.ToString(sha1bytes).ToLower().Replace("-", "");
                                SHA1Managed.Clear();
                                string[] item = { Path.GetFileName(byfile), ShaValue };
                                // A two-element row here has no index 2, which
                                // RemoveMatchbutton_Click's catch absorbs when it tests the
                                // status.
                                listView2.Items.Add(item);
                            }
                        }
                    }
                }
                if (FilePathDisunion)
                {
                    TaskDialog dialog = new TaskDialog();
                    dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                    dialog.InstructionText = "ドロップされたファイル群のうち、フォルダが異なるファイルを除外しました";
                    dialog.Caption = "PortableExplorer エラー";
                    dialog.Text = "ドロップされたファイル群の先頭ファイルからフォルダパスを取得します";
                    dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                    dialog.Icon = TaskDialogStandardIcon.Error;
                    dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                    dialog.Cancelable = true;
                    dialog.Show();
                }
                return;
            }
            catch (System.Exception ex)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ドロップされたファイル(群)の取得に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = ex.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
        }

        //--[CLEAR]判定欄クリアボタン------------------------------
        private void CleartextBox3button_Click(object sender, RoutedEventArgs e)
        {
            // White is the neutral state; CheckHashTextbutton_Click paints pink for an error or
            // mismatch and light cyan for a match.
            MatchTextBox.Background = Brushes.White;
            MatchTextBox.Text = string.Empty;
        }
        //--[CLEAR]左sha-1表示欄クリアボタン------------------------------
        private void CleartextBox4button_Click(object sender, RoutedEventArgs e)
        {
            // The tooltip holds the source file name or path of the hash, so it is cleared
            // together with it.
            textBox4.Text = string.Empty;
            textBox4.ToolTip = null;
        }
        //--[CLEAR]右sha-1表示欄クリアボタン------------------------------
        private void CleartextBox5button_Click(object sender, RoutedEventArgs e)
        {
            textBox5.Text = string.Empty;
            textBox5.ToolTip = null;
        }

        //--[判定]textbkhashdisplaybutton_Click------------------------------
        //ハッシュ値一致判定の再確認
        private void CheckHashTextbutton_Click(object sender, RoutedEventArgs e)
        {
            // Compares the right hash box with the left one, or with the clipboard when
            // HashCBcheckBox is checked, and reports the result through MatchTextBox text and
            // background. Nothing is recomputed from disk; only the shown strings are compared.
            string ShaValueLeft = textBox4.Text;
            if (HashCBcheckBox.IsChecked == true)
            {
                // When the box is checked, the clipboard text replaces the left hash. Surrounding
                // whitespace is dropped and case is ignored, so a pasted uppercase hash or one with
                // a trailing newline still matches.
                ShaValueLeft = Clipboard.GetText().Trim();
            }
            // An empty side is reported as an error instead of a match, so two cleared boxes never
            // show as equal.
            if (string.IsNullOrEmpty(ShaValueLeft) || string.IsNullOrEmpty(textBox5.Text))
            {
                MatchTextBox.Background = Brushes.LightPink;
                MatchTextBox.Text = "エラー：ハッシュ文字列がありません";
                return;
            }
            // Case is ignored, so an uppercase "0AFF" from another tool equals the "0aff" produced
            // by this window.
            if (string.Equals(textBox5.Text, ShaValueLeft, StringComparison.OrdinalIgnoreCase))
            {
                MatchTextBox.Background = Brushes.LightCyan;
                MatchTextBox.Text = "ハッシュ文字列が一致しました";
                return;
            }
            MatchTextBox.Background = Brushes.LightPink;
            MatchTextBox.Text = "エラー：ハッシュ文字列が一致しません";
        }
        //--リストを表示--------------------------------
        private void DoEvents()
        {
            // Runs a nested message loop until every queued dispatcher item above Background
            // priority, such as layout, render and input, has been handled: the callback queued at
            // Background ends the frame once it is reached. The hashing loops call it so the busy
            // indicator and first row are drawn while the UI thread is still occupied.
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperationCallback callback = new DispatcherOperationCallback(ExitFrames);
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, callback, frame);
            Dispatcher.PushFrame(frame);
        }
        /// <summary>
        /// Setting Continue to false makes Dispatcher.PushFrame in DoEvents return once this
        /// callback has run.
        /// </summary>
        private object ExitFrames(object obj)
        {
            ((DispatcherFrame)obj).Continue = false;
            return null;
        }
        //--読めなかったファイルの通知-------------------
        private void ReportUnreadFiles(string UnreadFiles)
        {
            // Receives one file name per line from a hashing loop; an empty string means every
            // file was read, and no dialog appears.
            if (UnreadFiles.Length > 0)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "読み込めないファイルをリストから除外しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = UnreadFiles;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
            }
        }
        //--リストファイルの1行を名前とハッシュ値に分割-------------------
        // The hash is after the last comma, so a name containing a comma stays whole; a line
        // without a comma gives a one-element row.
        private static string[] SplitListLine(string temp)
        {
            // Example: for "a,b.txt,0aff" LastIndexOf finds the second comma, giving the row
            // "a,b.txt" and "0aff".
            int comma = temp.LastIndexOf(',');
            return comma < 0 ? new[] { temp } : new[] { temp.Substring(0, comma), temp.Substring(comma + 1) };
        }
        //--左リスト再作成-------------------
        private void MakeFolderList1()
        {
            //リストボックス2から先に消す
            listView1.SelectedIndex = -1;
            // Rebuilds the left list from the folder in Folder1TextBox: shell items that are
            // existing files are sorted, each is hashed, and unreadable ones are collected and
            // reported at the end. Both selections are cleared so no stale row stays highlighted;
            // the right list's statuses are not recomputed by this method.
            listView2.SelectedIndex = -1;
            // Clearing happens before the path check, so an invalid folder leaves the left list
            // empty.
            listView1.Items.Clear();
            //フォルダパス取得
            string path = Folder1TextBox.Text;
            //ディレクトリパス判定
            if (!Directory.Exists(path))
            {
                //ディレクトリが指定されていない
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "指定されたフォルダが存在しません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            //ソート条件
            #region リストのソート条件
            var folder = ShellFileSystemFolder.FromFolderPath(path);
            // The shell enumeration can also yield subfolders and items without a file path;
            // File.Exists on the file-system path drops them. Sorting uses the shell display name,
            // which can differ from the file name in column 0, for example when extensions are
            // hidden, so row order need not follow column 0.
            var sortedFolder =
            from file in folder
            where File.Exists(file.GetDisplayName(DisplayNameType.FileSystemPath)) && file.ParsingName.Length > 0
            orderby file.Name
            select file;
            #endregion

            // The busy text is shown and the window disabled for the whole hash loop; both changes
            // are only painted once DoEvents runs after the first row is added.
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            IsEnabled = false;
            string UnreadFiles = string.Empty;
            //リストビューに表示
            foreach (var file in sortedFolder)
            {
                // FileSystemPath gives the full path, used to open the file and, through
                // GetFileName, as the row name.
                string filename1 = file.GetDisplayName(DisplayNameType.FileSystemPath);
                string ShaValue = string.Empty;
                try
                {
                    using (var fs = new FileStream(filename1, FileMode.Open, FileAccess.Read))
                    {
                        var sr = new byte[fs.Length];
                        fs.Read(sr, 0, sr.Length);
                        fs.Close();
                        using (SHA1CryptoServiceProvider SHA1Managed = new SHA1CryptoServiceProvider())
                        {
                            byte[] sha1bytes = SHA1Managed.ComputeHash(sr);
                            // 16進数文字列に変換
                            ShaValue = BitConverter.ToString(sha1bytes).ToLower().Replace("-", "");
                            SHA1Managed.Clear();
                        }
                    }
                }
                catch (System.Exception)
                {
                    //読めないファイル(ロック中など)はリストから除外し、後でまとめて通知
                    UnreadFiles += Path.GetFileName(filename1) + "\n";
                    continue;
                }
                // Column 0 holds the file-system name with its extension, which matching against
                // the other list and the Path.Combine calls later rely on.
                int addResult = listView1.Items.Add(new string[] { Path.GetFileName(filename1), ShaValue });
                // Add returns the new row's index, so this pumps the dispatcher only once, after
                // the first row; the remaining rows appear when the loop ends and the UI thread is
                // free.
                if (addResult == 0) { DoEvents(); }
            }
            // Files that cannot be read were skipped above, so the loop always finishes and the
            // window is re-enabled before they are reported.
            IsEnabled = true;
            textBlock1.Visibility = System.Windows.Visibility.Hidden;
            ReportUnreadFiles(UnreadFiles);
        }
        //--右リスト再作成-------------------
        private void MakeFolderList2()
        {
            //リストボックス2から先に消す
            listView1.SelectedIndex = -1;
            // Rebuilds the right list from Folder2TextBox and gives each row a status against the
            // left list as it stands: same name and hash gives the match label, same name with a
            // different hash gives a label from the two files' last-write times and sizes, and no
            // same-named left row leaves the status empty.
            listView2.SelectedIndex = -1;
            listView2.Items.Clear();
            //フォルダパス取得
            string path = Folder1TextBox.Text;
            // path, the left folder, is read only to find the same-named left file on disk for the
            // date and size comparison.
            string path2 = Folder2TextBox.Text;
            //ディレクトリパス判定
            if (!Directory.Exists(path2))
            {
                //ディレクトリが指定されていない
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "指定されたフォルダが存在しません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            //ソート条件
            #region リストのソート条件
            var folder = ShellFileSystemFolder.FromFolderPath(path2);
            var sortedFolder =
            from file in folder
            where File.Exists(file.GetDisplayName(DisplayNameType.FileSystemPath)) && file.ParsingName.Length > 0
            orderby file.Name
            select file;
            #endregion

            // Same busy handling as the left rebuild: indicator shown and window disabled until
            // all files are hashed.
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            IsEnabled = false;
            string UnreadFiles = string.Empty;
            //リストビューに表示
            foreach (var file in sortedFolder)
            {
                string filename1 = file.GetDisplayName(DisplayNameType.FileSystemPath);
                // filename2 is the bare name matched against column 0 of the left rows; == on
                // strings is ordinal and case-sensitive, so "A.txt" and "a.txt" never pair.
                string filename2 = Path.GetFileName(filename1);
                string ShaValue = string.Empty;
                string matchTxt = string.Empty;
                //ハッシュ値を取得(ファイルが存在するので)
                try
                {
                    using (var fs = new FileStream(filename1, FileMode.Open, FileAccess.Read))
                    {
                        var sr = new byte[fs.Length];
                        fs.Read(sr, 0, sr.Length);
                        fs.Close();
                        using (SHA1CryptoServiceProvider SHA1Managed = new SHA1CryptoServiceProvider())
                        {
                            byte[] sha1bytes = SHA1Managed.ComputeHash(sr);
                            // 16進数文字列に変換
                            ShaValue = BitConverter.ToString(sha1bytes).ToLower().Replace("-", "");
                            SHA1Managed.Clear();
                        }
                    }
                }
                catch (System.Exception)
                {
                    //読めないファイル(ロック中など)はリストから除外し、後でまとめて通知
                    UnreadFiles += Path.GetFileName(filename1) + "\n";
                    continue;
                }
                //左リストの中を検索
                for (int j = 0; j < listView1.Items.Count; j++)
                {
                    // The first left row with the same name decides the status, and every branch
                    // below ends with break, so later left rows are not consulted.
                    string[] LeftItem = (string[])listView1.Items[j];
                    if (filename2 == LeftItem[0])
                    {
                        //ファイル名一致
                        if (ShaValue == LeftItem[1])
                        {
                            matchTxt = "一致";
                            break;
                        }
                        //ハッシュ値が違っているので新古判定
                        FileInfo fif2 = new FileInfo(Path.Combine(path2, filename2));
                        // Times and sizes come from disk, not from the lists: fif2 is the right
                        // file and fif the same name in the left folder. If that left file is
                        // absent, as when the left list was imported from another place, the
                        // status stays empty.
                        FileInfo fif = new FileInfo(Path.Combine(path, filename2));
                        if (!fif.Exists) { break; }
                        DateTime f1dt = fif2.LastWriteTimeUtc;
                        DateTime f2dt = fif.LastWriteTimeUtc;
                        // dtNum is positive when the right file was written later. Example: right
                        // written 10:05 with 2,000 bytes and left 10:00 with 1,500 bytes gives the
                        // newer/larger label; equal times give the same-time label whatever the
                        // sizes.
                        int dtNum = f1dt.CompareTo(f2dt);
                        if (dtNum > 0)
                        {
                            if (fif2.Length > fif.Length)
                            {
                                matchTxt = "(新/大)";
                                break;
                            }
                            if (fif2.Length < fif.Length)
                            {
                                matchTxt = "(新/小)";
                                break;
                            }
                            matchTxt = "(新)";
                            break;
                        }
                        if (dtNum == 0)
                        {
                            matchTxt = "(同刻)";
                            break;
                        }
                        //右の方が古い
                        if (fif2.Length > fif.Length)
                        {
                            matchTxt = "(古/大)";
                            break;
                        }
                        if (fif2.Length < fif.Length)
                        {
                            matchTxt = "(古/小)";
                            break;
                        }
                        matchTxt = "(古)";
                        break;
                    }
                }
                // Rows built here have three elements, the shape RemoveMatchbutton_Click tests for
                // the match label.
                int addResult = listView2.Items.Add(new string[] { filename2, ShaValue, matchTxt });
                if (addResult == 0) { DoEvents(); }
            }
            IsEnabled = true;
            textBlock1.Visibility = System.Windows.Visibility.Hidden;
            // The window is re-enabled before unread files are reported, so the dialog is not
            // owned by a disabled window.
            ReportUnreadFiles(UnreadFiles);
        }
        //--左リスト項目クリア----------------
        private void List1Clearbutton_Click(object sender, RoutedEventArgs e)
        {
            // Only the rows go; the folder box keeps its path, and right-side statuses computed
            // from the removed rows stay until ReComparebutton_Click.
            listView1.Items.Clear();
        }
        //--右リスト項目クリア----------------
        private void List2Clearbutton_Click(object sender, RoutedEventArgs e)
        {
            // The folder box keeps its path, so RemakeList2button_Click can rebuild the list from
            // it.
            listView2.Items.Clear();
        }
        //--比較しないファイルの項目削除------
        private void RemoveMatchbutton_Click(object sender, RoutedEventArgs e)
        {
            // Without Shift, right rows whose status is the match label are removed; with Shift,
            // each left row is removed together with the last right row of the same name, whatever
            // their hashes.
            System.UInt16 ans = GetAsyncKeyState((int)System.Windows.Forms.Keys.ShiftKey);
            //shiftキー押下していない
            if ((ans & 0x8000) != 0x8000)
            {
                //ハッシュ値が一致しているファイルは右リストから項目削除
                int end2 = listView2.Items.Count - 1;
                // The loops run from the end so a RemoveAt never shifts an index that is still to
                // be visited.
                for (int i = end2; i >= 0; i--)
                {
                    try
                    {
                        // Rows from a file drop or an import have fewer than three elements, so
                        // index 2 throws and the catch skips that row.
                        string[] RightItem = (string[])listView2.Items[i];
                        if (RightItem[2] == "一致")
                        {
                            listView2.Items.RemoveAt(i);
                        }
                    }
                    catch { continue; }
                }
                return;
            }
            //shiftキー押下している
            int end1 = listView1.Items.Count - 1;
            int end3 = listView2.Items.Count - 1;
            for (int i = end1; i >= 0; i--)
            {
                try
                {
                    string[] LeftItem = (string[])listView1.Items[i];
                    // The right count is re-read for each left row because earlier pairs have
                    // already shrunk the right list.
                    end3 = listView2.Items.Count - 1;
                    for (int j = end3; j >= 0; j--)
                    {
                        string[] RightItem = (string[])listView2.Items[j];
                        if (LeftItem[0] == RightItem[0])
                        {
                            // Left row i is removed first; since the outer loop then moves to i-1,
                            // the left indices still to visit are unaffected.
                            listView1.Items.RemoveAt(i);
                            listView2.Items.RemoveAt(j);
                            break;
                        }
                    }
                }
                catch { continue; }
            }
        }
        //--リスト再判定---------------
        private void ReComparebutton_Click(object sender, RoutedEventArgs e)
        {
            //リストボックス2から先に消す
            listView1.SelectedIndex = -1;
            // Recomputes only exact matches: each right row's status is reset to empty and set to
            // the match label when a left row has the same name and hash. Date and size labels
            // from MakeFolderList2 are dropped, since no timestamps are read here.
            listView2.SelectedIndex = -1;
            string matchTxt = string.Empty;

            for (int i = 0; i < listView2.Items.Count; i++)
            {
                string[] RightItem = (string[])listView2.Items[i];
                // Rows are replaced with new arrays rather than edited in place, so the
                // ItemCollection raises a change and the ListView redraws the status.
                listView2.Items[i] = new string[] { RightItem[0], RightItem[1], "" };
                for (int j = 0; j < listView1.Items.Count; j++)
                {
                    string[] LeftItem = (string[])listView1.Items[j];
                    if (RightItem[0] == LeftItem[0] && RightItem[1] == LeftItem[1])
                    {   //ファイル名・ハッシュ値一致
                        matchTxt = "一致";
                        listView2.Items[i] = new string[] { RightItem[0], RightItem[1], matchTxt };
                        break;
                    }
                }
            }
        }
        //--左リスト左クリック時処理---------------
        private void listView1_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Shows the selected left hash in the left hash box and selects the first right row of
            // the same name. That selection runs the right handler, which fills the right hash box
            // and selects the same left row again; since it is already selected, no further change
            // event follows. A row with fewer than two elements throws, and the empty catch
            // ignores it.
            if (listView1.SelectedIndex == -1) { return; }
            try
            {
                string[] item = (string[])listView1.Items[listView1.SelectedIndex];
                string filename = item[0];
                textBox4.Text = item[1];
                textBox4.ToolTip = filename;
                // j holds the count taken once; the loop only reads the right list.
                for (int j = listView2.Items.Count, i = 0; i < j; i++)
                {
                    string[] item2 = (string[])listView2.Items[i];
                    if (item2[0] == filename)
                    {
                        listView2.SelectedIndex = i;
                        listView2.ScrollIntoView(listView2.Items[i]);
                        break;
                    }
                }
            }
            catch { }
        }

        //--右リスト左クリック時処理---------------
        private void listView2_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            System.UInt16 ans = GetAsyncKeyState((int)System.Windows.Forms.Keys.ShiftKey);
            // Holding Shift while clicking a right row leaves the right hash box and the left
            // selection unchanged, so a differently named right file can be chosen for the compare
            // tool.
            if ((ans & 0x8000) == 0x8000) { return; }	//VK_SHIFT=16
            if (listView2.SelectedIndex == -1) { return; }
            try
            {
                string[] item = (string[])listView2.Items[listView2.SelectedIndex];
                string filename = item[0];
                // Filling textBox5 here, together with the left handler filling textBox4, lets a
                // single click prepare both boxes for CheckHashTextbutton_Click.
                textBox5.Text = item[1];
                textBox5.ToolTip = filename;
                for (int j = listView1.Items.Count, i = 0; i < j; i++)
                {
                    string[] item2 = (string[])listView1.Items[i];
                    if (item2[0] == filename)
                    {
                        listView1.SelectedIndex = i;
                        listView1.ScrollIntoView(listView1.Items[i]);
                        break;
                    }
                }
            }
            catch { }
        }

        //--最前面チェックボックス------------
        private void TopMostcheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.Topmost = true;
        }
        private void TopMostcheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Topmost = false;
        }
        //--クリップボードチェックボックス------------
        private void HashCBcheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The clipboard replaces textBox4 in the hash check, so the box is disabled to show
            // that its value is not used.
            textBox4.IsEnabled = false;
        }
        private void HashCBcheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            textBox4.IsEnabled = true;
        }
        //--[IMPORT]左リストインポートボタン------------------------------
        private void Folder1Importbutton_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the left list with rows read from a text file in the export format. The
            // dialog opens at the left folder, or at the folder of the program's entry assembly
            // when the box does not hold an existing folder.
            string txtstr = string.Empty;
            string origfolder = Folder1TextBox.Text;
            if (!Directory.Exists(origfolder))
            {
                origfolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            }
            CommonOpenFileDialog dlg = new CommonOpenFileDialog();
            dlg.Title = "読み込むファイルを指定してください";
            dlg.Multiselect = false;
            dlg.DefaultDirectory = origfolder;
            dlg.InitialDirectory = origfolder;
            dlg.DefaultFileName = "FileList1.txt";
            dlg.Filters.Add(new CommonFileDialogFilter("テキストファイル", "*.txt"));
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                // Encoding.Unicode is UTF-16 little-endian, the same encoding the exporters write.
                txtstr = File.ReadAllText(dlg.FileName, Encoding.Unicode);
            }
            else
            {
                return;
            }
            // The list is cleared only after a file was chosen and read, so cancelling the dialog
            // keeps the current rows.
            listView1.Items.Clear();
            string[] separator = { "\r\n" };
            // Lines are split on CRLF, matching Environment.NewLine used by export. Empty lines,
            // such as a trailing newline or an exported empty list, give no row.
            string[] msglist = txtstr.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var temp in msglist)
            {
                string[] onestr = SplitListLine(temp);
                // Imported rows are added as-is with no hash recomputation. A line without a comma
                // gives a one-element row, which later code that indexes [1] cannot use.
                listView1.Items.Add(onestr);
            }
        }
        //--[EXPORT]左リストエクスポートボタン------------------------------
        private void Folder1Exportbutton_Click(object sender, RoutedEventArgs e)
        {
            //まずFileListを作成
            string txtstr = string.Empty;
            // Writes one "name,hash" line per row joined by CRLF with no trailing newline, leaving
            // out the status. Example: rows (a.txt, 0aff) and (b.txt, 12cd) give
            // "a.txt,0aff\r\nb.txt,12cd"; an empty list gives an empty file.
            int j = listView1.Items.Count;
            for (int i = 0; i < j; i++)
            {
                string[] str1 = (string[])listView1.Items[i];
                txtstr = txtstr + str1[0] + "," + str1[1];
                if (i != j - 1)
                {
                    txtstr = txtstr + Environment.NewLine;
                }
            }
            //エクスプローラの表示
            string origfolder = Folder1TextBox.Text;
            // The save dialog starts at the left folder or, when that is not an existing folder,
            // at the entry assembly's folder.
            if (!Directory.Exists(origfolder))
            {
                origfolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            }
            CommonSaveFileDialog dlg = new CommonSaveFileDialog();
            dlg.Title = "保存するファイルを指定してください";
            // OverwritePrompt makes the dialog ask before an existing file is chosen, so the write
            // below may replace it without a further check.
            dlg.OverwritePrompt = true;
            dlg.DefaultDirectory = origfolder;
            dlg.InitialDirectory = origfolder;
            dlg.DefaultFileName = "FileList1.txt";
            dlg.Filters.Add(new CommonFileDialogFilter("テキストファイル", "*.txt"));
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                File.WriteAllText(dlg.FileName, txtstr, Encoding.Unicode);
            }
        }
        //--[IMPORT]右リストインポートボタン------------------------------
        private void Folder2Importbutton_Click(object sender, RoutedEventArgs e)
        {
            // Right-side import starts in the right folder, then the left folder, then the entry
            // assembly's folder, taking the first that exists.
            string txtstr = string.Empty;
            string origfolder = Folder2TextBox.Text;
            if (!Directory.Exists(origfolder))
            {
                origfolder = Folder1TextBox.Text;
                if (!Directory.Exists(origfolder))
                {
                    origfolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                }
            }
            CommonOpenFileDialog dlg = new CommonOpenFileDialog();
            dlg.Title = "読み込むファイルを指定してください";
            dlg.Multiselect = false;
            dlg.DefaultDirectory = origfolder;
            dlg.InitialDirectory = origfolder;
            dlg.DefaultFileName = "FileList2.txt";
            dlg.Filters.Add(new CommonFileDialogFilter("テキストファイル", "*.txt"));
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                txtstr = File.ReadAllText(dlg.FileName, Encoding.Unicode);
            }
            else
            {
                return;
            }
            listView2.Items.Clear();
            string[] separator = { "\r\n" };
            // Same CRLF split and empty-line handling as the left import.
            string[] msglist = txtstr.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var temp in msglist)
            {
                string[] onestr = SplitListLine(temp);
                listView2.Items.Add(onestr);
            }
            // Imported rows have no status, so the exact-match pass runs at once against the
            // current left list.
            ReComparebutton_Click(sender, e);
        }
        //--[EXPORT]右リストエクスポートボタン------------------------------
        private void Folder2Exportbutton_Click(object sender, RoutedEventArgs e)
        {
            //まずFileListを作成
            string txtstr = string.Empty;
            int j = listView2.Items.Count;
            for (int i = 0; i < j; i++)
            {
                string[] str1 = (string[])listView2.Items[i];
                // Only name and hash are written, so a status does not survive an export and
                // re-import; the right importer rebuilds the match label.
                txtstr = txtstr + str1[0] + "," + str1[1];
                if (i != j - 1)
                {
                    txtstr = txtstr + Environment.NewLine;
                }
            }
            //エクスプローラの表示
            string origfolder = Folder2TextBox.Text;
            if (!Directory.Exists(origfolder))
            {
                origfolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            }
            CommonSaveFileDialog dlg = new CommonSaveFileDialog();
            dlg.Title = "保存するファイルを指定してください";
            dlg.OverwritePrompt = true;
            dlg.DefaultDirectory = origfolder;
            dlg.InitialDirectory = origfolder;
            dlg.DefaultFileName = "FileList2.txt";
            dlg.Filters.Add(new CommonFileDialogFilter("テキストファイル", "*.txt"));
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                File.WriteAllText(dlg.FileName, txtstr, Encoding.Unicode);
            }
        }

        //--左右リスト共通処理、比較ツールの起動--------------
        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the selected left and right files in the external compare tool, passing both
            // full paths as quoted arguments. Paths are built from the folder boxes plus each
            // row's name, so rows must belong to the folders shown. The local folder1path hides
            // the field of the same name, which is not read here.
            string folder1path = Folder1TextBox.Text;
            string filename1 = string.Empty;
            string folder2path = Folder2TextBox.Text;
            string filename2 = string.Empty;
            //フォルダパス判定
            if (!Directory.Exists(folder1path) || !Directory.Exists(folder2path))
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ファイル比較処理：指定されたフォルダが存在しません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "パスが有効な2つのフォルダを指定してください";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            //ファイルパス判定
            if (listView1.SelectedItems.Count == 0 || listView2.SelectedItems.Count == 0)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ファイル比較処理：左側リストまたは右側リストでファイルが選択されていません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "比較するファイルを選択してください";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.FooterIcon = TaskDialogStandardIcon.Information;
                dialog.FooterText = "右側リストはShiftキーを押しながら項目選択で、左側リスト内の同名ファイル自動選択を回避できます";
                dialog.Show();
                return;
            }
            //項目チェック
            string[] item = (string[])listView1.Items[listView1.SelectedIndex];
            // SelectedIndex gives the first selected row; the check above guarantees each list has
            // one.
            filename1 = item[0];
            string[] item2 = (string[])listView2.Items[listView2.SelectedIndex];
            filename2 = item2[0];
            // Rows from an import may name files that do not exist in the shown folder; this check
            // stops before launching.
            if (!File.Exists(Path.Combine(folder1path, filename1)) || !File.Exists(Path.Combine(folder2path, filename2)))
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "ファイル比較処理：指定された2つのファイルが存在しません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "パスが有効な2つのファイルが必要です";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            //比較用実行ファイルが存在するか判定
            Process process02 = new Process();
            process02.StartInfo.FileName = CompareToolpath;
            // Example: left folder C:\a and right folder D:\b with x.txt on both sides give the
            // arguments "C:\a\x.txt" "D:\b\x.txt"; the quotes keep paths with spaces whole.
            process02.StartInfo.Arguments = "\"" + Path.Combine(folder1path, filename1) + "\" \"" + Path.Combine(folder2path, filename2) + "\"";
            try
            {
                // Start throws when CompareToolpath is empty or names nothing that can be started;
                // the catch treats any such failure as a missing tool.
                process02.Start();
            }
            catch
            {
                //実行できない場合はエラーメッセージ
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No;
                dialog.InstructionText = "ファイル比較処理：比較処理を行う実行ファイルが存在しません";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "比較処理を行う実行ファイルを指定しますか？";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.FooterIcon = TaskDialogStandardIcon.Information;
                dialog.FooterText = "2つのファイルのパスを指定して比較用実行ファイルを起動します";
                TaskDialogResult res = dialog.Show();
                // No, Escape or closing the dialog ends here without asking for a program.
                if (res != TaskDialogResult.Yes)
                {
                    return;
                }
                //実行ファイルのパス指定
                string tempfolder = Folder1TextBox.Text;
                if (!Directory.Exists(tempfolder))
                {
                    tempfolder = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                }
                CommonOpenFileDialog dlg = new CommonOpenFileDialog();
                dlg.Title = "比較用の実行ファイルを指定してください";
                dlg.Multiselect = false;
                dlg.DefaultDirectory = tempfolder;
                dlg.InitialDirectory = tempfolder;
                dlg.Filters.Add(new CommonFileDialogFilter("EXEファイル", "*.exe"));
                if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
                {
                    // The chosen program is stored but not started; the user double-clicks again
                    // to run the comparison. MainWindow.CompareToolPath, a static member of
                    // another class, receives the same path.
                    CompareToolpath = dlg.FileName;
                    MainWindow.CompareToolPath = CompareToolpath;
                }
                return;
            }
        }

        //--テキストファイルのみ表示するボタン------------------------
        private void ShowOnlyTxtItembutton_Click(object sender, RoutedEventArgs e)
        {
            // Keeps rows whose extension appears in CompareTextFilter. Extensions are lowercased
            // before the substring test, e.g. X.TXT gives ".txt"; a file with no extension gives
            // "", which string.Contains always accepts, so such files stay. Shift also filters the
            // right list; without it only the left list changes.
            try
            {
                System.UInt16 ans = GetAsyncKeyState((int)System.Windows.Forms.Keys.ShiftKey);
                if ((ans & 0x8000) == 0x8000)
                {   //shiftキー押下している、右リストから処理(拡張子以外のファイルを非表示)
                    int i2 = listView2.Items.Count;
                    for (int j2 = i2 - 1; j2 >= 0; j2--)
                    {
                        string putstr2 = string.Empty;
                        string[] strarr2 = (string[])listView2.Items[j2];
                        putstr2 = Path.GetExtension(strarr2[0]).ToLower();
                        if (!CompareTextFilter.Contains(putstr2))
                        {
                            listView2.Items.RemoveAt(j2);
                        }
                    }
                }
                //左リストから処理
                int i = listView1.Items.Count;
                for (int j = i - 1; j >= 0; j--)
                {
                    string putstr = string.Empty;
                    string[] strarr = (string[])listView1.Items[j];
                    putstr = Path.GetExtension(strarr[0]).ToLower();
                    // Substring matching means a short extension can match inside a longer one in
                    // the filter, e.g. ".c" inside ".cs".
                    if (!CompareTextFilter.Contains(putstr))
                    {
                        listView1.Items.RemoveAt(j);
                    }
                }
                return;
            }
            catch { return; }
        }

        private IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
        {
            // IntPtr.Size is 8 only in a 64-bit process, where the Ptr exports exist.
            if (IntPtr.Size == 8)
                return GetWindowLongPtr64(hWnd, nIndex);
            else
                return GetWindowLongPtr32(hWnd, nIndex);
        }
        private IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (IntPtr.Size == 8)
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            else
                return SetWindowLongPtr32(hWnd, nIndex, dwNewLong);
        }
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized is raised once the HWND exists and before the window is shown, so
            // the minimize button never appears.
            IntPtr handle = new WindowInteropHelper(this).Handle;
            // Window style bits fit in 32 bits, so the cast to int keeps them all.
            int style = (int)GetWindowLongPtr(handle, GWL_STYLE);
            //WS_MINIMIZEBOXフラグを解除
            style &= ~WS_MINIMIZEBOX;
            // Writing the masked style back clears only the minimize bit; maximize, close and
            // other style bits keep their values.
            SetWindowLongPtr(handle, GWL_STYLE, new IntPtr(style));
        }

        //--表示文字のフォントを大きくする------------------------
        private void FontPlusbutton_Click(object sender, RoutedEventArgs e)
        {
            // With a base of 12 the sizes go 13, 14 and so on to 18, and the next click, since 18
            // is not below 18, returns to 12.
            if (this.FontSize < orgfontsize + 6)
            {
                this.FontSize = this.FontSize + 1;
            }
            else
            {
                this.FontSize = orgfontsize;
            }
        }

        //-----------------
        // [Explorer]リスト右クリックでエクスプローラのコンテキストメニュー表示(左)
        //-----------------
        private void listView1_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the current selection, not the row under the pointer, and does nothing when no
            // row is selected. The file path is rebuilt from Folder1TextBox and the row's name, so
            // both the folder and the file must exist on disk.
            if (listView1.SelectedIndex == -1) { return; }
            //★エクスプローラの表示
            string filename1 = Folder1TextBox.Text;        //(フォルダのパスが入る)
            if (!Directory.Exists(filename1))
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "エクスプローラーのコンテキストメニュー表示に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "元フォルダのパスが無効です";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            // 選択されているアイテムのパス
            string[] item = (string[])listView1.SelectedItems[0];
            // Path.Combine joins the folder and the name from column 0, which holds the
            // file-system name with its extension.
            filename1 = Path.Combine(filename1, item[0]);
            //ファイルパス判定
            if (!File.Exists(filename1))
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "エクスプローラーのコンテキストメニュー表示に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "選択ファイルのパスが無効です";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            try
            {
                ShellConMenu.ShellContextMenu ctxMnu = new ShellConMenu.ShellContextMenu();
                FileInfo[] arrFI = new FileInfo[1];
                // ShowContextMenu receives a one-element array with this file and
                // Control.MousePosition, which is in screen pixels.
                arrFI[0] = new FileInfo(filename1);
                // 右クリックでは座標が必要。コンテキストメニュー
                ctxMnu.ShowContextMenu(arrFI, System.Windows.Forms.Control.MousePosition);
            }
            catch (Exception errer)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "エクスプローラーのコンテキストメニュー表示に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = errer.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
            }
        }

        //-----------------
        // [Explorer]リスト右クリックでエクスプローラのコンテキストメニュー表示(右)
        //-----------------
        private void listView2_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right-list counterpart of the left context-menu handler, building the path from
            // Folder2TextBox and the selected right row.
            if (listView2.SelectedIndex == -1) { return; }
            //★エクスプローラの表示
            string filename1 = Folder2TextBox.Text;        //(フォルダのパスが入る)
            if (!Directory.Exists(filename1))
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "エクスプローラーのコンテキストメニュー表示に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "先フォルダのパスが無効です";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            // 選択されているアイテムのパス
            string[] item = (string[])listView2.SelectedItems[0];
            filename1 = Path.Combine(filename1, item[0]);
            //ファイルパス判定
            if (!File.Exists(filename1))
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "エクスプローラーのコンテキストメニュー表示に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = "選択ファイルのパスが無効です";
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
                return;
            }
            try
            {
                ShellConMenu.ShellContextMenu ctxMnu = new ShellConMenu.ShellContextMenu();
                FileInfo[] arrFI = new FileInfo[1];
                arrFI[0] = new FileInfo(filename1);
                // 右クリックでは座標が必要。コンテキストメニュー
                ctxMnu.ShowContextMenu(arrFI, System.Windows.Forms.Control.MousePosition);
            }
            catch (Exception errer)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.StandardButtons = TaskDialogStandardButtons.Ok;
                dialog.InstructionText = "エクスプローラーのコンテキストメニュー表示に失敗しました";
                dialog.Caption = "PortableExplorer エラー";
                dialog.Text = errer.Message;
                dialog.OwnerWindowHandle = new WindowInteropHelper(this).Handle;
                dialog.Icon = TaskDialogStandardIcon.Error;
                dialog.StartupLocation = TaskDialogStartupLocation.CenterOwner;
                dialog.Cancelable = true;
                dialog.Show();
            }
        }
    }
}
