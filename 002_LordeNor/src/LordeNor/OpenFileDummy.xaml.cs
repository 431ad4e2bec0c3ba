using System;
using System.Windows;

namespace LordeNor
{
    /// <summary>
    /// Settings の「参照...」: an invisible window that owns a file dialog. The dialog is modal to
    /// this window only, so the settings window stays usable and files or folders can be dragged
    /// from the dialog onto its buttons. The window closes with the dialog.
    /// </summary>
    public partial class OpenFileDummy : Window
    {
        public OpenFileDummy()
        {
            InitializeComponent();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            Microsoft.Win32.OpenFileDialog oD = new Microsoft.Win32.OpenFileDialog();
            oD.Title = "登録するファイルやフォルダを設定画面のボタンへドラッグ・アンド・ドロップしてください";
            oD.Multiselect = true;
            oD.CheckFileExists = false;
            oD.ShowDialog(this);
            Close();
        }
    }
}
