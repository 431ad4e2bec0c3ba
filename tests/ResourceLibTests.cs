/*
 * Tests the ResourceLibTest Form1 on real PE inputs that a shared class fixture builds once, and
 * drives it only through its controls. ResourceLibFiles copies the data folder, compiles res.rc
 * into a resource-only DLL with windres and ld, writes a .NET assembly with two embedded resources
 * and version info through Reflection.Emit, and adds a plain text file. Each test gets a new
 * ResourceLibTests instance, so a fresh Form1 is shown before every test. Modal runs an action
 * while a 100 ms timer closes each modal window it opens and records that window's caption and
 * message in boxes. Private state such as the dump's bytes and the save dialog's controls is read
 * by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Mod;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Windows.Forms;
using Xunit;

// Forms of different test classes share Application.OpenForms and the modal boxes that the tests
// close, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The PE files under test, made once: tests/data/ResourceLib/res.rc through windres and ld
	/// (a resource-only PE32+ DLL), a .NET assembly with embedded resources, and a text file.
	/// </summary>
	public class ResourceLibFiles : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "ResourceLibTests_" + Guid.NewGuid().ToString("N"));
		public readonly string Dll, Net, Text;

		public ResourceLibFiles()
		{
			Directory.CreateDirectory(Dir);
			// The data folder is found two levels above the test binaries, so the test output
			// layout must keep that depth.
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "data", "ResourceLib");
			foreach (string f in Directory.GetFiles(data))
				File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
			// The copied res.rc and whatever it includes are compiled in Dir, which Tool sets as
			// the working directory.
			Tool("x86_64-w64-mingw32-windres", "--preprocessor=cpp res.rc -O coff -o res.o");
			// Entry point 0 and no code objects give a DLL that holds only the resource section.
			Tool("x86_64-w64-mingw32-ld", "--dll -e 0 -o res.dll res.o");
			Dll = Path.Combine(Dir, "res.dll");

			// Save access lets the dynamic assembly be written to Dir as a real file that the form
			// can open from disk.
			var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("EmbedSample"), AssemblyBuilderAccess.Save, Dir);
			var mb = ab.DefineDynamicModule("EmbedSample", "EmbedSample.dll");
			// A 3 by 2 image, so the picture test can expect x:3 y:2 and the PNG signature at the
			// start of the dump.
			var png = new MemoryStream();
			using (var bmp = new Bitmap(3, 2))
				bmp.Save(png, ImageFormat.Png);
			mb.DefineManifestResource("Data.logo.png", new MemoryStream(png.ToArray()), ResourceAttributes.Public);
			// Five ASCII bytes, which gives the size 5 expected for Data.notes.
			mb.DefineManifestResource("Data.notes", new MemoryStream(Encoding.ASCII.GetBytes("notes")), ResourceAttributes.Public);
			// Adds the native RT_VERSION resource that is listed after the .NET rows.
			ab.DefineVersionInfoResource();
			ab.Save("EmbedSample.dll");
			Net = Path.Combine(Dir, "EmbedSample.dll");

			Text = Path.Combine(Dir, "plain.txt");
			File.WriteAllText(Text, "not a PE file");
		}

		public void Dispose()
		{
			Directory.Delete(Dir, true);
		}

		void Tool(string exe, string args)
		{
			var p = Process.Start(new ProcessStartInfo(exe, args) { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardError = true });
			// Standard error is read to its end before WaitForExit, so a tool that writes much to
			// it cannot block on a full pipe.
			string err = p.StandardError.ReadToEnd();
			p.WaitForExit();
			// A failing tool throws, so every test of the class fails instead of running on
			// missing files.
			if (p.ExitCode != 0)
				throw new Exception(exe + " failed: " + err);
		}
	}

	/// <summary>
	/// 004_ResourceLibTest: Form1 as Program.Main builds it, driven through its controls.
	/// </summary>
	public class ResourceLibTests : IDisposable, IClassFixture<ResourceLibFiles>
	{
		readonly ResourceLibFiles files;
		/// <summary>
		/// Created anew for each test, because xunit builds a new instance of this class for each
		/// test.
		/// </summary>
		readonly ResourceLibTest.Form1 form = new ResourceLibTest.Form1();
		readonly List<string> boxes = new List<string>();

		public ResourceLibTests(ResourceLibFiles files)
		{
			this.files = files;
			// xunit runs a shadow copy of ResourceLibTest.exe; its Windows stand-in must lie beside it.
			string lib = Path.Combine(Path.GetDirectoryName(typeof(ResourceLibTest.Form1).Assembly.Location), "libwin32host.so");
			if (!File.Exists(lib))
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libwin32host.so"), lib);
			// Form1_Load takes the test host's first argument for a file and reports that it cannot load it.
			Modal(() => form.Show());
			// The box raised on load is discarded, so each test sees only the boxes it causes.
			boxes.Clear();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		T Get<T>(string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		ListView List { get { return Get<ListView>("listView1"); } }
		string Shown { get { return Get<TextBox>("textBox2").Text; } }

		byte[] Dumped
		{
			get
			{
				var viewer = form.Controls.OfType<ByteViewer>().Single();
				// Reads the private array the dump shows, so tests compare the exact bytes on
				// display and not drawn text.
				return (byte[])typeof(ByteViewer).GetField("bytes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer);
			}
		}

		// Runs an action; every modal window it opens is closed (a save dialog gets saveAs first),
		// and its caption and message are kept in boxes.
		void Modal(Action action, string saveAs = null)
		{
			// A Windows Forms timer ticks on the UI thread, and it goes on ticking while the
			// action waits inside a modal loop; that is what lets it close the window the action
			// is blocked on.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToList())
				{
					// Only message boxes carry this field; other modal windows are recorded with
					// an empty message.
					var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					boxes.Add(f.Text + ": " + (text != null ? text.GetValue(f) : ""));
					var dialog = Field<SaveFileDialog>(form, "saveFileDialog1");
					// The dialog's form and controls are private fields, found through Field; only
					// when saveAs is given and the open window is that form is the name typed and
					// the save button pressed.
					if (saveAs != null && f == Field<Form>(dialog, "form"))
					{
						Field<ComboBox>(dialog, "fileNameComboBox").Text = saveAs;
						Field<Button>(dialog, "openSaveButton").PerformClick();
					}
					else
						f.Close();
				}
			};
			timer.Start();
			// The action runs synchronously, so the timer is stopped only after every modal window
			// it opened has closed.
			action();
			timer.Stop();
			timer.Dispose();
		}

		static T Field<T>(object o, string name)
		{
			// Walks up the base types, because a private field declared in a base class is not
			// returned when the derived type is queried.
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if (f != null)
					return (T)f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		void Open(string path)
		{
			Get<TextBox>("textBox1").Text = path;
			// Loading can raise an error box, so the click runs under Modal.
			Modal(() => Get<Button>("button6").PerformClick());
		}

		IEnumerable<ListViewItem> Rows { get { return List.Items.Cast<ListViewItem>(); } }

		static string[] Cells(ListViewItem i)
		{
			return i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
		}

		ListViewItem Row(string type, string name, int lang = 0x411)
		{
			// The language cell must start with the decimal LCID and a colon, as 0x411 gives
			// "1041:"; rows with fewer than five cells, the .NET ones, match whatever lang is.
			return Rows.First(i => i.Text == type && i.SubItems[1].Text == name && (i.SubItems.Count < 5 || i.SubItems[4].Text.StartsWith(lang + ":")));
		}

		void Select(ListViewItem item)
		{
			// Selection is cleared first so only the item is selected; the selection change can
			// show an error box, hence Modal.
			Modal(() => { List.SelectedItems.Clear(); item.Selected = true; });
		}

		static string Lang(int lcid)
		{
			// Builds the language cell text a known culture is expected to have, as "1041: "
			// followed by the culture's display name.
			return lcid + ": " + new System.Globalization.CultureInfo(lcid).DisplayName;
		}

		[Fact]
		public void ReanalyseListsTypesNamesLanguagesAndSizes()
		{
			Open(files.Dll);
			Assert.Empty(boxes);
			// Distinct keeps first-seen order, so this also checks the order in which types are
			// listed.
			Assert.Equal(new[] { "MYTYPE", "RT_BITMAP", "RT_ICON", "RT_MENU", "RT_DIALOG", "RT_STRING", "RT_ACCELERATOR", "RT_RCDATA",
				"RT_GROUP_ICON", "RT_VERSION", "RT_HTML", "RT_MANIFEST" }, Rows.Select(i => i.Text).Distinct());
			// Cells are type, name, kind, size in hex and language: 8E is the 142-byte dialog
			// template.
			Assert.Equal(new[] { "RT_DIALOG", "101", "1", "8E", Lang(0x411) }, Cells(Row("RT_DIALOG", "101")));
			// An all-digit name stays a name (kind 0), as does a named type's name.
			Assert.Equal(new[] { "RT_RCDATA", "123", "0", "3", Lang(0x411) }, Cells(Row("RT_RCDATA", "123")));
			Assert.Equal("0", Row("MYTYPE", "DATA1").SubItems[2].Text);
			// A language that is no known culture keeps its number, and the list goes on past it.
			Assert.Equal(new[] { "RT_RCDATA", "ODD", "0", "1", "64575" }, Cells(Rows.Single(i => i.SubItems[1].Text == "ODD")));
			// The same string block 1 appears once for each language, with a different size each,
			// 0x2A and 0x34.
			Assert.Equal("2A", Row("RT_STRING", "1", 0x411).SubItems[3].Text);
			Assert.Equal("34", Row("RT_STRING", "1", 0x409).SubItems[3].Text);
			// Manifest rows are the ones given this pale green background.
			Assert.Equal(Color.FromArgb(0xf0, 0xff, 0xf0), Row("RT_MANIFEST", "1").BackColor);
			Assert.NotEqual(Color.FromArgb(0xf0, 0xff, 0xf0), Row("RT_BITMAP", "400").BackColor);
			// The file size is shown with digit grouping, as the #,0 format gives.
			Assert.Contains("ファイルサイズ： " + new FileInfo(files.Dll).Length.ToString("#,0"), Shown);
		}

		[Fact]
		public void DropOpensTheFirstFileAndWarnsOfTheRest()
		{
			// Two files are dropped; only the first is loaded, and one warning box follows.
			var data = new DataObject(DataFormats.FileDrop, new[] { files.Dll, files.Text });
			var drop = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
			// OnDragDrop is protected, so it is invoked by reflection, as if the files were
			// dropped on the form.
			Modal(() => typeof(Form).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { drop }));
			Assert.Equal(files.Dll, Get<TextBox>("textBox1").Text);
			Assert.StartsWith("警告: 2つ以上のファイル", Assert.Single(boxes));
			Assert.Contains(Rows, i => i.Text == "RT_DIALOG");
		}

		[Fact]
		public void LoadFailuresAreReported()
		{
			Open(files.Dll);
			// A failed load also empties the list left by the earlier DLL.
			Open(files.Text);
			Assert.Contains("is not a PE file", Assert.Single(boxes));
			Assert.StartsWith("エラー: 指定された実行可能ファイルが読み込めません", boxes[0]);
			Assert.Empty(Rows);
			// A path that does not exist raises a different error, recorded as the second box.
			Open(Path.Combine(files.Dir, "missing.dll"));
			Assert.StartsWith("エラー: 指定されたパスの実行ファイルが認識できません", boxes[1]);
		}

		[Fact]
		public void NetAssemblyListsEmbeddedResourcesAndShowsThem()
		{
			Open(files.Net);
			Assert.Contains(".NETアプリケーション", Shown);
			Assert.Contains("Data.logo.png\r\nData.notes", Shown);
			// The type cell is the name's last dotted part upper-cased with "(.NET)" added; the
			// size cell 5 is the length of "notes".
			Assert.Equal(new[] { "NOTES (.NET)", "Data.notes", "4", "5" }, Cells(Row("NOTES (.NET)", "Data.notes")));
			// A PE32 file: its native version resource follows the .NET rows.
			Assert.Equal("RT_VERSION", Rows.Last().Text);
			Select(Row("PNG (.NET)", "Data.logo.png"));
			Assert.StartsWith("DIB: x:3 y:2", Shown);
			Assert.NotNull(Get<PictureBox>("pictureBox1").Image);
			// The dump holds the PNG stream itself, starting with its signature bytes.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Dumped.Take(4));
			Select(Row("NOTES (.NET)", "Data.notes"));
			Assert.Equal("notes", Encoding.ASCII.GetString(Dumped));
			Assert.Empty(boxes);
		}

		[Fact]
		public void SelectingShowsRcTextAndTheRawBytes()
		{
			Open(files.Dll);
			// Each selected row must show this RC text, and the dump length must equal the row's
			// hex size cell.
			var expected = new Dictionary<ListViewItem, string>
			{
				{ Row("RT_DIALOG", "101"), "101 DIALOG 10, 10, 200, 100\r\nSTYLE 0x80C80040\r\nCAPTION \"Classic\"\r\nFONT 9, \"MS Shell Dlg\"\r\nBEGIN\r\n" +
					"    CONTROL \"OK\", 1, BUTTON, 0x50010001, 140, 80, 50, 14\r\n    CONTROL \"Say \"\"hi\"\"\", -1, STATIC, 0x50020000, 10, 10, 100, 8\r\nEND\r\n" },
				{ Row("RT_DIALOG", "102"), "102 DIALOGEX 0, 0, 180, 60\r\nSTYLE 0x80C80048\r\nEXSTYLE 0x00000008\r\nCAPTION \"Extended\"\r\n" +
					"FONT 8, \"MS Shell Dlg\", 400, 0, 1\r\nBEGIN\r\n    CONTROL \"Name\", 1001, \"EDIT\", 0x50810080, 7, 7, 120, 14, 0x00000200\r\nEND\r\n" },
				{ Row("RT_MENU", "200"), "200 MENU\r\nBEGIN\r\n    POPUP \"&File\"\r\n    BEGIN\r\n        MENUITEM \"&Open\\tCtrl+O\", 100\r\n" +
					"        MENUITEM SEPARATOR\r\n        MENUITEM \"E&xit\", 101, GRAYED\r\n    END\r\nEND\r\n" },
				{ Row("RT_MENU", "201"), "201 MENUEX\r\nBEGIN\r\n    POPUP \"&Edit\", 0\r\n    BEGIN\r\n        MENUITEM \"&Copy\", 300, 0x00000000, 0x00000008\r\n    END\r\nEND\r\n" },
				// Block 2 holds ids 16..31.
				{ Row("RT_STRING", "2"), "STRINGTABLE\r\nBEGIN\r\n    17 \"Seventeen\"\r\nEND\r\n" },
				// With no language asked for, the first language under the name is read.
				{ Row("RT_STRING", "1", 0x411), "STRINGTABLE\r\nBEGIN\r\n    1 \"Hello (en)\"\r\nEND\r\n" },
				{ Row("RT_ACCELERATOR", "300"), "300 ACCELERATORS\r\nBEGIN\r\n    \"O\", 100, VIRTKEY, CONTROL\r\n    \"a\", 101, ASCII\r\nEND\r\n" },
				// Asked for in the neutral language, the Japanese one is found.
				{ Row("RT_VERSION", "1"), "1 VERSIONINFO\r\nFILEVERSION 1,2,3,4\r\nPRODUCTVERSION 1,2,0,0\r\nFILEFLAGSMASK 0x3FL\r\nFILEFLAGS 0x0L\r\n" +
					"FILEOS 0x40004L\r\nFILETYPE 0x2L\r\nFILESUBTYPE 0x0L\r\nBEGIN\r\n    BLOCK \"StringFileInfo\"\r\n    BEGIN\r\n        BLOCK \"041104B0\"\r\n" +
					"        BEGIN\r\n            VALUE \"FileDescription\", \"Resource test\"\r\n            VALUE \"FileVersion\", \"1.2.3.4\"\r\n        END\r\n" +
					"    END\r\n    BLOCK \"VarFileInfo\"\r\n    BEGIN\r\n        VALUE \"Translation\", 0x0411, 0x04B0\r\n    END\r\nEND\r\n" },
			};
			foreach (var pair in expected)
			{
				Select(pair.Key);
				Assert.Equal(pair.Value, Shown);
				Assert.Equal(Convert.ToInt32(pair.Key.SubItems[3].Text, 16), Dumped.Length);
			}
			Select(Row("RT_DIALOG", "101"));
			// The template begins with its style stored low byte first: 40 00 C8 80 is 0x80C80040,
			// the STYLE line shown above.
			Assert.Equal(new byte[] { 0x40, 0, 0xC8, 0x80 }, Dumped.Take(4));
			Select(Row("RT_MANIFEST", "1"));
			Assert.Contains("\n  <assemblyIdentity name=\"Test\" version=\"1.0.0.0\" />", Shown);
			// UTF-16 (BOM FF FE): the final '>' keeps its zero byte.
			Select(Row("RT_MANIFEST", "2"));
			Assert.Contains("\n  <assemblyIdentity name=\"Wide\" version=\"2.0.0.0\" />", Shown);
			Assert.Empty(boxes);
		}

		[Fact]
		public void OtherRowsDumpOrExplain()
		{
			Open(files.Dll);
			// A zero-size resource shows its type and name with a no-data note, and an empty dump.
			Select(Row("RT_RCDATA", "EMPTY"));
			Assert.Equal("[RT_RCDATA: EMPTY](No Data: Size Zero)\r\n\r\n", Shown);
			Assert.Empty(Dumped);
			Select(Row("RT_HTML", "1"));
			Assert.StartsWith("このリソースはHTMLファイルです", Shown);
			Assert.Empty(Dumped);
			// The Windows stand-in loads no module, so only the raw bytes show.
			Select(Row("RT_BITMAP", "400"));
			Assert.Null(Get<PictureBox>("pictureBox1").Image);
			// 0x58 bytes of bitmap data are still dumped although no image is drawn.
			Assert.Equal(0x58, Dumped.Length);
			// Version block 2 cannot be read: one error box and an empty dump.
			Select(Row("RT_VERSION", "2"));
			Assert.StartsWith("エラー: 指定されたバージョン情報が読み込めません", Assert.Single(boxes));
			Assert.Empty(Dumped);
		}

		[Fact]
		public void StringOnlyFilterSortAndColumnWidth()
		{
			// Before a file is loaded, checking this box does not take effect; it reads back
			// false.
			Get<CheckBox>("checkBox4").Checked = true;
			Assert.False(Get<CheckBox>("checkBox4").Checked);
			Open(files.Dll);
			// This filter keeps only the string-like types, in list order.
			Get<CheckBox>("checkBox3").Checked = true;
			Assert.Equal(new[] { "RT_MENU", "RT_DIALOG", "RT_STRING", "RT_ACCELERATOR", "RT_VERSION", "RT_MANIFEST" }, Rows.Select(i => i.Text).Distinct());
			// OnColumnClick is protected on ListView, so column clicks are raised by reflection.
			var click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
			click.Invoke(List, new object[] { new ColumnClickEventArgs(1) });
			Assert.Equal(Rows.Select(i => i.SubItems[1].Text).OrderBy(t => t), Rows.Select(i => i.SubItems[1].Text));
			// This click on another column sorts descending, as the assertion shows.
			click.Invoke(List, new object[] { new ColumnClickEventArgs(3) });
			Assert.Equal(Rows.Select(i => i.SubItems[3].Text).OrderByDescending(t => t), Rows.Select(i => i.SubItems[3].Text));
			// Names listed with the filter on are not followed by "なし".
			Open(files.Net);
			// With the filter on, the embedded names are listed with no "なし" text after them.
			Assert.Contains("Data.logo.png\r\nData.notes\r\n", Shown);
			Assert.DoesNotContain("なし", Shown);
			// .NET rows have no language column.
			Get<CheckBox>("checkBox3").Checked = false;
			Open(files.Net);
			// Clicking the language column twice reverses the order, moving the one row that has a
			// language from last to first.
			click.Invoke(List, new object[] { new ColumnClickEventArgs(4) });
			Assert.Equal("RT_VERSION", Rows.Last().Text);
			click.Invoke(List, new object[] { new ColumnClickEventArgs(4) });
			Assert.Equal("RT_VERSION", Rows.First().Text);
			Get<CheckBox>("checkBox4").Checked = true;
			Assert.True(Get<CheckBox>("checkBox4").Checked);
			// Once the file is loaded, the box can be checked, and the column widths change;
			// unchecking it sets the first column to 125.
			Assert.Equal(10, List.Columns[2].Width);
			Get<CheckBox>("checkBox4").Checked = false;
			Assert.Equal(125, List.Columns[0].Width);
		}

		[Fact]
		public void DumpSitsBelowTheTextBesideTheList()
		{
			// The dump viewer must lie below the text box and right of the list, so it covers
			// neither.
			var viewer = form.Controls.OfType<ByteViewer>().Single();
			Rectangle list = Get<ListView>("listView1").Bounds, text = Get<TextBox>("textBox2").Bounds;
			Assert.True(viewer.Top >= text.Bottom && viewer.Left >= list.Right, viewer.Bounds + " " + list + " " + text);
		}

		[Fact]
		public void EncodingChoiceRedrawsTheDumpText()
		{
			Open(files.Dll);
			Select(Row("RT_DIALOG", "101"));
			// Index 1 clears IsANSI but keeps the selected 0x8E-byte dump.
			Get<ComboBox>("comboBox1").SelectedIndex = 1;
			Assert.False(ByteViewer.IsANSI);
			Assert.Equal(0x8E, Dumped.Length);
			var viewer = form.Controls.OfType<ByteViewer>().Single();
			var line = typeof(ByteViewer).GetMethod("LineText", BindingFlags.NonPublic | BindingFlags.Instance);
			// Read two bytes at a time low byte first, E5 65 and 2C 67 give the two characters,
			// and 01 00 is shown as a dot.
			viewer.SetBytes(new byte[] { 0xE5, 0x65, 0x2C, 0x67, 0x01, 0 });
			Assert.Equal("日本.", line.Invoke(viewer, new object[] { 0, 6 }));
			Get<ComboBox>("comboBox1").SelectedIndex = 0;
			// With index 0 the ANSI code page is used: two double-byte characters, A from 41 and a
			// dot for 01.
			viewer.SetBytes(new byte[] { 0x93, 0xFA, 0x96, 0x7B, 0x41, 1 });
			Assert.Equal("日本A.", line.Invoke(viewer, new object[] { 0, 6 }));
		}

		[Fact]
		public void ExportGathersEveryStringLikeResource()
		{
			Open(files.Dll);
			// Export collects all string-like resources into the text box; the unreadable version
			// block adds an "[Error!]" line and one error box.
			Modal(() => Get<Button>("button4").PerformClick());
			Assert.StartsWith("// [RT_MENU: 200]\r\n200 MENU\r\n", Shown);
			Assert.Contains("// [RT_DIALOG: 102]\r\n102 DIALOGEX", Shown);
			Assert.Contains("// [RT_STRING: 2]\r\nSTRINGTABLE\r\nBEGIN\r\n    17 \"Seventeen\"\r\nEND\r\n\r\n", Shown);
			Assert.Contains("// [RT_VERSION: 1]\r\n1 VERSIONINFO", Shown);
			Assert.Contains("[Error!]\r\n", Shown);
			Assert.Contains("// [RT_MANIFEST: 1]\r\n", Shown);
			// Bitmaps are not exported.
			Assert.DoesNotContain("RT_BITMAP", Shown);
			Assert.StartsWith("エラー: リソース一覧内のバージョン情報が読み込めません", Assert.Single(boxes));
		}

		[Fact]
		public void SaveWritesTheRawBytes()
		{
			Open(files.Dll);
			string saved = Path.Combine(files.Dir, "accel.bin");
			Select(Row("RT_ACCELERATOR", "300"));
			// The save dialog can change the process's current directory, so it is restored after
			// the save.
			string cwd = Environment.CurrentDirectory;
			Modal(() => Get<Button>("button5").PerformClick(), saved);
			Environment.CurrentDirectory = cwd;
			Assert.Equal(Dumped, File.ReadAllBytes(saved));
			// Two accelerator entries of 8 bytes each give 0x10 bytes.
			Assert.Equal(0x10, File.ReadAllBytes(saved).Length);
		}

		[Fact]
		public void OptionsAboutAndSettingsFile()
		{
			// The first two options set word wrap on the text box and keep the form on top.
			Get<CheckBox>("checkBox1").Checked = true;
			Assert.True(Get<TextBox>("textBox2").WordWrap);
			Get<CheckBox>("checkBox2").Checked = true;
			Assert.True(form.TopMost);
			Modal(() => Get<Button>("button2").PerformClick());
			Assert.StartsWith("バージョン情報", Assert.Single(boxes));

			// The settings file lives beside the executable, so it is deleted in finally; other
			// tests' forms then load with their defaults.
			string settings = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ResStrView.xml");
			try
			{
				Get<TextBox>("textBox2").Font = new Font(FontFamily.GenericMonospace, 15f);
				// Closing the form writes the settings file, including the text box font size.
				form.Close();
				Assert.Contains("<FontSize>15</FontSize>", File.ReadAllText(settings));
				using (var second = new ResourceLibTest.Form1())
				{
					// A second form reads the file on load and gets the saved font size of 15.
					Modal(() => second.Show());
					Assert.Equal(15f, ((TextBox)second.Controls.Find("textBox2", true)[0]).Font.Size);
				}
			}
			finally
			{
				File.Delete(settings);
			}
		}
	}
}
