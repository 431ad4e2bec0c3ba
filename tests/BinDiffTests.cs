/*
 * Drives the BinDiff MainWindow through its named controls to run a diff of two temporary files
 * and checks the report text it writes or shows. Start fills the boxes and presses Start;
 * WaitEnded then pumps messages on the test thread until the Start button is enabled again. Each
 * test owns a fresh temporary directory, and Dispose stops any diff still running before it
 * deletes that directory. DiffWriter is reached directly only to stop it, to hook its static
 * ThreadEnded event, and to call StartWriteDiff without the window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BinDiff;
using Xunit;

namespace Tests
{
	public class BinDiffTests : IDisposable
	{
		// Bytes 00..23: two full 16-byte rows and a 4-byte row.
		static readonly byte[] Base = Enumerable.Range(0, 0x24).Select(i => (byte)i).ToArray();
		/// <summary>
		/// Blank prefix of an added row: it fills the place of the "+" row's file-1 offset and
		/// bytes, so the file-2 offset starts in the same column it has in an equal row.
		/// </summary>
		const string Pad = "                                                                     ";
		/// <summary>
		/// A GUID suffix gives each test its own directory, so runs that overlap do not share input
		/// or report files.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "BinDiffTests_" + Guid.NewGuid().ToString("N"));

		public BinDiffTests() { Directory.CreateDirectory(dir); }

		// A failed stop test must not leave its worker running past the test run.
		public void Dispose() { DiffWriter.Stop(); Directory.Delete(dir, true); }

		/// <summary>
		/// Searches nested controls too and takes the first match; a name that does not exist
		/// throws an index error instead of returning null.
		/// </summary>
		static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		/// <summary>Fills the form's boxes, presses Start and returns the report path.</summary>
		string Start(MainWindow form, byte[] b1, byte[] b2, int span, bool show)
		{
			// The input and report names are fixed, so a second Start in one test overwrites the
			// files of the first.
			string f1 = Path.Combine(dir, "1.bin"), f2 = Path.Combine(dir, "2.bin"), report = Path.Combine(dir, "report.txt");
			File.WriteAllBytes(f1, b1);
			File.WriteAllBytes(f2, b2);
			Find<TextBox>(form, "textBoxFile1").Text = f1;
			Find<TextBox>(form, "textBoxFile2").Text = f2;
			Find<TextBox>(form, "textBoxDiffFile").Text = report;
			Find<NumericUpDown>(form, "numericUpDownBlockSpan").Value = span;
			Find<CheckBox>(form, "checkBox1").Checked = show;
			Find<Button>(form, "buttonStart").PerformClick();
			return report;
		}

		/// <summary>Pumps messages until Start is enabled again (ThreadEnded marshalled back).</summary>
		static bool WaitEnded(MainWindow form, int ms)
		{
			var sw = Stopwatch.StartNew();
			while (!Find<Button>(form, "buttonStart").Enabled && sw.ElapsedMilliseconds < ms)
			{
				// Without DoEvents the end of the worker, which is handled on this thread, would
				// never run and Start would stay disabled until the timeout.
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// Reports the button state at exit, so false means the diff was still running when ms
			// ran out.
			return Find<Button>(form, "buttonStart").Enabled;
		}

		string[] Diff(byte[] b1, byte[] b2, int span)
		{
			using (var form = new MainWindow())
			{
				// The form is shown so its window handle exists before the worker's end is
				// marshalled back to it.
				form.Show();
				string report = Start(form, b1, b2, span, false);
				Assert.True(WaitEnded(form, 10000));
				return File.ReadAllLines(report);
			}
		}

		// File 2: EE inserted before file 1, byte 0x14 changed to 77, 99 appended.
		static byte[] Changed()
		{
			// A copy is changed, so Base stays the same for every test.
			byte[] b = Base.ToArray();
			b[0x14] = 0x77;
			return new byte[] { 0xEE }.Concat(b).Concat(new byte[] { 0x99 }).ToArray();
		}

		/// <summary>
		/// Inserting EE shifts file 2 by one, so file-1 rows 0x00 and 0x20 match at 0x01 and 0x21;
		/// row 0x10 holds 0x77 at 0x14, so it is written as removed at 0x10 and added at 0x11; the
		/// trailing 99 lands at 1 + 0x24 = 0x25.
		/// </summary>
		static readonly string[] ChangedReport =
		{
			"+" + Pad + "00000000  EE",
			"   00000000  00 01 02 03  04 05 06 07   08 09 0A 0B  0C 0D 0E 0F      00000001  00 01 02 03  04 05 06 07   08 09 0A 0B  0C 0D 0E 0F",
			"-  00000010  10 11 12 13  14 15 16 17   18 19 1A 1B  1C 1D 1E 1F",
			"+" + Pad + "00000011  10 11 12 13  77 15 16 17   18 19 1A 1B  1C 1D 1E 1F",
			"   00000020  20 21 22 23                                              00000021  20 21 22 23",
			"+" + Pad + "00000025  99",
		};

		[Fact]
		public void WritesEqualRemovedAndAddedRowsToReportFile()
		{
			Assert.Equal(ChangedReport, Diff(Base, Changed(), 16));
		}

		[Fact]
		public void ShowsReportInWindowAndDeletesFile()
		{
			using (var form = new MainWindow())
			{
				form.Show();
				int fillThread = -1;
				// Records the thread that filled the box, so the test can check the fill happened
				// on the UI thread and not on the worker.
				form.textBox1.TextChanged += (s, e) => fillThread = Thread.CurrentThread.ManagedThreadId;
				string report = Start(form, Base, Changed(), 16, true);
				Assert.True(WaitEnded(form, 10000));
				Assert.Equal(string.Join(Environment.NewLine, ChangedReport) + Environment.NewLine, form.textBox1.Text);
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, fillThread);
				// After a successful fill the report file is deleted.
				Assert.False(File.Exists(report));
			}
		}

		[Fact]
		public void KeepsReportFileWhenShowingItFails()
		{
			using (var form = new MainWindow())
			{
				form.Show();
				form.textBox1.TextChanged += (s, e) => { throw new InvalidOperationException("fill failed"); };
				string report = Start(form, Base, Changed(), 16, true);
				// The worker's error box is closed on its own thread once it is shown.
				var sw = Stopwatch.StartNew();
				while (!Find<Button>(form, "buttonStart").Enabled && sw.ElapsedMilliseconds < 10000)
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
						f.BeginInvoke(new MethodInvoker(f.Close));
					Application.DoEvents();
					Thread.Sleep(50);
				}
				Assert.True(Find<Button>(form, "buttonStart").Enabled);
				// Because filling the window failed, the report file is kept in full.
				Assert.Equal(ChangedReport, File.ReadAllLines(report));
			}
		}

		[Fact]
		public void StopEndsLongDiff()
		{
			// No row of file 1 ever matches, so each row scans all of file 2: hours to finish.
			byte[] b1 = new byte[1 << 20], b2 = Enumerable.Repeat((byte)1, 1 << 20).ToArray();
			using (var form = new MainWindow())
			{
				form.Show();
				string report = Start(form, b1, b2, 16, false);
				// Still running after 300 ms proves the stop, not completion, ends it.
				Assert.False(WaitEnded(form, 300));
				Find<Button>(form, "buttonStop").PerformClick();
				Assert.True(WaitEnded(form, 10000));
				// Each file is 1 << 20 bytes, that is 65536 rows of 16, so fewer than 60000 lines
				// means the stop cut the diff short, and at least one line means output up to the
				// stop was kept.
				Assert.InRange(File.ReadAllLines(report).Length, 1, 60000);
			}
		}

		[Fact]
		public void ClosingDuringAShownDiffEndsItWithoutFillingTheWindow()
		{
			byte[] b1 = new byte[1 << 20], b2 = Enumerable.Repeat((byte)1, 1 << 20).ToArray();
			var ended = new ManualResetEvent(false);
			// The event is static, so the handler is removed in finally; otherwise it would stay
			// attached after this test.
			DiffWriter.ThreadEndedEventHandler onEnded = () => ended.Set();
			DiffWriter.ThreadEnded += onEnded;
			try
			{
				using (var form = new MainWindow())
				{
					form.Show();
					string report = Start(form, b1, b2, 16, true);
					Assert.False(WaitEnded(form, 300));
					form.Close();
					// Closing the form returns before the worker ends, so the test waits on the
					// event instead of on the Start button.
					Assert.True(ended.WaitOne(10000));
					// The empty box and the kept file show that closing skipped both the fill and
					// the deletion.
					Assert.Equal("", form.textBox1.Text);
					Assert.True(File.Exists(report));
				}
			}
			finally
			{
				DiffWriter.ThreadEnded -= onEnded;
			}
		}

		[Fact]
		public void BlockSpanBoundsSearchAfterFirstMatch()
		{
			// 40 bytes inserted after the first row: the second row now lies 40 bytes further on.
			byte[] b2 = Base.Take(16).Concat(Enumerable.Repeat((byte)0xAA, 40)).Concat(Base.Skip(16)).ToArray();

			// With span 16, file-1 row 0x10 is looked for from 0x10 through 0x20 of file 2 but now
			// lies at 0x38, so rows 0x10 and 0x20 are removed and file 2 from 0x10 on is listed as
			// added.
			string[] narrow = Diff(Base, b2, 16);
			Assert.StartsWith("   00000000", narrow[0]);
			Assert.StartsWith("-  00000010", narrow[1]);
			Assert.StartsWith("-  00000020", narrow[2]);
			Assert.Equal("+" + Pad + "00000010  AA AA AA AA  AA AA AA AA   AA AA AA AA  AA AA AA AA", narrow[3]);

			// Offsets nPos2 through nPos2 + BlockSpan are tried: 0x10 + 40 = 0x38 is the last one.
			string[] wide = Diff(Base, b2, 40);
			// File 2 is 0x4C bytes long: one equal row, three added rows of AA (0x10, 0x20 and the
			// 8 bytes at 0x30), then rows 0x10 and 0x20 matched at 0x38 and 0x48.
			Assert.Equal(6, wide.Length);
			Assert.StartsWith("+" + Pad + "00000030  AA AA AA AA  AA AA AA AA", wide[3]);
			Assert.StartsWith("   00000010  10 11", wide[4]);
			Assert.Contains("00000038  10 11", wide[4]);
			Assert.Contains("00000048  20 21 22 23", wide[5]);
		}

		[Fact]
		public void MissingInputReturnsErrorAndCreatesNoReport()
		{
			string report = Path.Combine(dir, "report.txt"), error;
			File.WriteAllBytes(Path.Combine(dir, "1.bin"), Base);
			// StartWriteDiff is called without a form; it returns false with an error naming the
			// missing input, and the report is never created.
			Assert.False(DiffWriter.StartWriteDiff(Path.Combine(dir, "1.bin"), Path.Combine(dir, "none.bin"), report, out error));
			Assert.Contains("none.bin", error);
			Assert.False(File.Exists(report));
		}
	}
}
