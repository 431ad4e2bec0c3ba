using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace ExplorerNet
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 比較用実行ファイルのパス (CompareWin で指定し直すとここに書かれる)
        /// </summary>
        public static string CompareToolPath = string.Empty;

        /// <summary>
        /// 設定ファイル (実行ファイルと同じフォルダ)
        /// </summary>
        private static readonly string XmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XmlData.xml");

        private XmlData data = new XmlData();

        public MainWindow()
        {
            this.InitializeComponent();

            // ファイルが無い時は既定値
            if (File.Exists(XmlPath))
            {
                using (FileStream fs = File.OpenRead(XmlPath))
                {
                    this.data = (XmlData)new XmlSerializer(typeof(XmlData)).Deserialize(fs);
                }
            }
            this.Title = this.data.WinTitle;
            this.Left = this.data.Left;
            this.Top = this.data.Top;
            this.Width = this.data.Width;
            this.Height = this.data.Height;
            this.WindowState = this.data.WindowState;
            this.FolderTextBox.Text = this.data.LastPath;
            CompareToolPath = this.data.CompareToolPath;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // 最大化・最小化中は元の位置と大きさを保存する
            Rect bounds = this.RestoreBounds;
            this.data.WindowState = this.WindowState == WindowState.Minimized ? WindowState.Normal : this.WindowState;
            this.data.Left = (int)bounds.Left;
            this.data.Top = (int)bounds.Top;
            this.data.Width = (int)bounds.Width;
            this.data.Height = (int)bounds.Height;
            this.data.LastPath = this.FolderTextBox.Text;
            this.data.CompareToolPath = CompareToolPath;
            using (FileStream fs = File.Create(XmlPath))
            {
                new XmlSerializer(typeof(XmlData)).Serialize(fs, this.data);
            }
        }

        private void AQSsupportbutton_Click(object sender, RoutedEventArgs e)
        {
            AQSsupportWin win = new AQSsupportWin();
            win.main = this;
            win.Owner = this;
            win.Show();
        }

        private void GrabExplorerbutton_Click(object sender, RoutedEventArgs e)
        {
            GrabExplorerWin win = new GrabExplorerWin();
            win.Owner = this;
            win.ShowDialog();
            if (win.SelExpPath != string.Empty)
            {
                this.FolderTextBox.Text = win.SelExpPath;
            }
        }

        private void Comparebutton_Click(object sender, RoutedEventArgs e)
        {
            CompareWin win = new CompareWin();
            win.folder1path = this.FolderTextBox.Text;
            win.CompareToolpath = CompareToolPath;
            win.CompareTextFilter = this.data.FilterExt;
            win.Owner = this;
            win.Show();
        }

        private void CopyTextShowbutton_Click(object sender, RoutedEventArgs e)
        {
            CopyTextShow win = new CopyTextShow();
            win.CopyTxt = Clipboard.GetText();
            win.cpypath = this.FolderTextBox.Text;
            win.Owner = this;
            win.ShowDialog();
        }
    }
}
