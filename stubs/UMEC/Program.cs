// Stand-in for UMEC.exe, the host program that BigInt starts from its own folder (button9).
// The real host is another program; this one only opens a plain window so the button has something to start.
using System;
using System.Windows.Forms;

namespace UMEC
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new Form { Text = "UMEC (stand-in)" });
		}
	}
}
