using System;
using System.Windows.Forms;

namespace BigInt
{
	/// <summary>
	/// アプリケーションのエントリ ポイント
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
