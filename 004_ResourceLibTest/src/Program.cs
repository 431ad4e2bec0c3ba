using System;
using System.Windows.Forms;

namespace ResourceLibTest
{
    /// <summary>
    /// アプリケーションのエントリ ポイント (Form1_Load reads the file path from the command line)
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
