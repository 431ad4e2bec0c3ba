/*
 * Drives the BigInt calculator window as a user would. Each test gets a fresh Form1, because xUnit
 * makes one instance per test. It sets combo boxes, radio buttons and text boxes found by control
 * name, then clicks buttons through Press. Press lets a WinForms timer answer any modal window the
 * click opens and returns their captions, so a test can check both the result in textBox3 and
 * which dialogs appeared. Tests that touch files use fixed names in the executable's folder and
 * delete them in finally blocks, and the companion test finds the started process through /proc.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 005_BigInt: Form1 as Program.Main builds it, driven through its controls.
	/// </summary>
	public class BigIntTests : IDisposable
	{
		/// <summary>
		/// xUnit constructs this class once per test, so every test starts from a new, shown form,
		/// and Dispose closes it afterwards.
		/// </summary>
		readonly BigInt.Form1 form = new BigInt.Form1();

		public BigIntTests()
		{
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		T Get<T>(string name) where T : Control
		{
			// Find also searches nested containers. A name that matches nothing throws at the [0],
			// and a control of another type fails the cast.
			return (T)form.Controls.Find(name, true)[0];
		}

		string Result
		{
			get { return Get<TextBox>("textBox3").Text; }
		}

		// Presses a button; every modal window it opens is answered with its accept button
		// (or closed), and their captions are returned.
		List<string> Press(string button)
		{
			var seen = new List<string>();
			// PerformClick runs the handler synchronously on this thread, and a modal window it
			// opens pumps messages here, so the timer's ticks fire while that window is up. The
			// click returns only once each window has been answered; without the timer a modal
			// would wait for a user.
			var timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				// ToList copies the open forms first, because accepting or closing one changes
				// Application.OpenForms during the loop.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToList())
				{
					seen.Add(f.Text);
					if (f.AcceptButton != null) f.AcceptButton.PerformClick(); else f.Close();
				}
			};
			timer.Start();
			Get<Button>(button).PerformClick();
			// The timer is stopped as soon as the click returns, so no later tick touches windows
			// that a following call opens.
			timer.Stop();
			timer.Dispose();
			return seen;
		}

		List<string> Run(string operation, string input1, string input2, int base1 = 0, int base2 = 0)
		{
			// In these tests index 1 reads hex, 2 binary, 3 Base64 and 4 ROT13 input.
			Get<ComboBox>("comboBox2").SelectedIndex = base1;
			Get<ComboBox>("comboBox3").SelectedIndex = base2;
			Get<RadioButton>(operation).Checked = true;
			Get<TextBox>("textBox1").Text = input1;
			Get<TextBox>("textBox2").Text = input2;
			return Press("button1");
		}

		[Theory]
		[InlineData("radioButton4", "123", "456", "579")]
		[InlineData("radioButton5", "5", "7", "-2")]
		[InlineData("radioButton6", "12345678901234567890", "10", "123456789012345678900")]
		[InlineData("radioButton7", "100", "7", "14")]
		[InlineData("radioButton8", "-7", "2", "-1")]
		[InlineData("radioButton9", "12", "10", "14")]
		[InlineData("radioButton10", "12", "10", "8")]
		[InlineData("radioButton11", "12", "10", "6")]
		[InlineData("radioButton12", "2", "100", "1267650600228229401496703205376")]
		[InlineData("radioButton15", "12", "18", "6")]
		[InlineData("radioButton16", "99", "", "9")]
		public void EachOperationOnDecimalInput(string operation, string input1, string input2, string expected)
		{
			// No dialog is expected. The rows expect truncating division and remainder (100 / 7 =
			// 14, -7 % 2 = -1), 12 and 10 combined into 14, 8 and 6, and 2 to the 100th. textBox4
			// holds the result's length followed by a fixed suffix.
			Assert.Empty(Run(operation, input1, input2));
			Assert.Equal(expected, Result);
			Assert.Equal(expected.Length + "文字", Get<TextBox>("textBox4").Text);
		}

		[Fact]
		public void ModularPowerTakesTheExponentFromTextBox5()
		{
			// The radio button is checked first so the test can confirm textBox5 is enabled before
			// typing the exponent. 4 to the 13th is 67108864, which leaves 445 after division by
			// 497.
			Get<RadioButton>("radioButton19").Checked = true;
			Assert.True(Get<TextBox>("textBox5").Enabled);
			Get<TextBox>("textBox5").Text = "13";
			Run("radioButton19", "4", "497");
			Assert.Equal("445", Result);
		}

		[Fact]
		public void SquareRootDisablesInput2()
		{
			Get<RadioButton>("radioButton16").Checked = true;
			Assert.False(Get<TextBox>("textBox2").Enabled);
			Get<RadioButton>("radioButton4").Checked = true;
			Assert.True(Get<TextBox>("textBox2").Enabled);
		}

		[Fact]
		public void HexInputIsSignedUnlessALeadingZeroIsGiven()
		{
			// FF alone reads as -1 and 0FF as 255, so the sum is 254.
			Run("radioButton4", "FF", "0FF", 1, 1);
			Assert.Equal("254", Result);
		}

		[Fact]
		public void BinaryInputSkipsSeparatorsAndPadsToBytes()
		{
			// Spaces and underscores are skipped: 100000010 is 258 and 11 is 3, giving 261.
			Run("radioButton4", "1 00000010", "1_1", 2, 2);
			Assert.Equal("261", Result);
		}

		[Fact]
		public void Input1IsScaledByThePowerOfTenChosen()
		{
			// The expected value shows index 1 multiplying input1 by ten to the tenth: 3 becomes
			// 30000000000, and adding 4 gives 30000000004.
			Get<ComboBox>("comboBox1").SelectedIndex = 1;
			Run("radioButton4", "3", "4");
			Assert.Equal("30000000004", Result);
		}

		[Fact]
		public void Base64AndRot13ConvertWithoutOperation()
		{
			// With Base64 or ROT13 input, the expected results ignore the chosen multiplication by
			// input2's 100. The ROT13 row expects the letters shifted back and the punctuation
			// untouched.
			Get<RadioButton>("radioButton2").Checked = true;
			Run("radioButton6", "AQI=", "100", 3);
			Assert.Equal("102", Result);

			Get<RadioButton>("radioButton13").Checked = true;
			Run("radioButton6", "Uryyb, jbeyq!", "100", 4);
			Assert.Equal("Hello, world!", Result);
		}

		[Theory]
		[InlineData("radioButton1", true, "1234567", "1,234,567")]
		[InlineData("radioButton1", true, "-123456", "-123,456")]
		[InlineData("radioButton2", false, "255", "0FF")]
		[InlineData("radioButton2", false, "-1", "FF")]
		[InlineData("radioButton3", false, "4660", "3412")]
		[InlineData("radioButton14", false, "5", "00000101")]
		[InlineData("radioButton14", true, "256", "00000001_00000000")]
		[InlineData("radioButton17", false, "258", "//0x2 (2) bytes\r\nunsigned char aData[] = {\r\n\t0x02, 0x01 \r\n};")]
		[InlineData("radioButton18", false, "258", "//0x2 (2) bytes\r\nunsigned char aData[] = {\r\n\t0x01, 0x02 \r\n};")]
		[InlineData("radioButton13", false, "16706", "AB")]
		public void EachOutputFormat(string format, bool separators, string value, string expected)
		{
			// Each value passes through addition with an empty input2, which these rows treat as
			// adding nothing. Hex marks a positive value with a leading 0 (255 as 0FF, -1 as FF).
			// 4660 is 0x1234, which radioButton3 shows byte-swapped as 3412. 258 is 0x0102, listed
			// as 0x02, 0x01 by radioButton17 and as 0x01, 0x02 by radioButton18.
			Get<RadioButton>(format).Checked = true;
			Get<CheckBox>("checkBox2").Checked = separators;
			Run("radioButton4", value, "");
			Assert.Equal(expected, Result);
		}

		[Theory]
		[InlineData("radioButton7", "5", "0")]
		[InlineData("radioButton8", "5", "0")]
		[InlineData("radioButton12", "2", "-1")]
		[InlineData("radioButton12", "2", "2147483648")]
		[InlineData("radioButton15", "0", "5")]
		[InlineData("radioButton16", "1", "")]
		[InlineData("radioButton19", "4", "0")]
		[InlineData("radioButton4", "", "")]
		public void RefusedInputShowsAnErrorAndKeepsTheResult(string operation, string input1, string input2)
		{
			// The result is preset so the test can see that a refused input leaves it alone.
			// textBox5 gets an exponent so that the modular row is refused only for its zero
			// modulus.
			Get<TextBox>("textBox3").Text = "unchanged";
			Get<TextBox>("textBox5").Text = "3";
			Assert.Equal(new[] { "エラー" }, Run(operation, input1, input2));
			Assert.Equal("unchanged", Result);
		}

		[Fact]
		public void PowerAboveTenThousandAsksFirst()
		{
			// Press accepts the question, so only its caption is checked, not what follows the
			// answer.
			Assert.Equal(new[] { "警告" }, Run("radioButton12", "1", "10001"));
		}

		[Fact]
		public void PasteFromAnEmptyClipboardShowsAnErrorThenCopyThenPasteFillsEitherInput()
		{
			// With the clipboard empty, both paste buttons are expected to report an error and
			// leave textBox1 as it was. Then button2 copies the result, and button3 and button4
			// paste it into textBox1 and textBox2.
			Clipboard.Clear();
			Get<TextBox>("textBox1").Text = "1";
			Assert.Equal(new[] { "エラー" }, Press("button3"));
			Assert.Equal(new[] { "エラー" }, Press("button4"));
			Assert.Equal("1", Get<TextBox>("textBox1").Text);

			Get<TextBox>("textBox3").Text = "579";
			Press("button2");
			Press("button3");
			Press("button4");
			Assert.Equal("579", Get<TextBox>("textBox1").Text);
			Assert.Equal("579", Get<TextBox>("textBox2").Text);
		}

		[Fact]
		public void SwapAndClearInputs()
		{
			Get<TextBox>("textBox1").Text = "1";
			Get<TextBox>("textBox2").Text = "2";
			Press("button5");
			Assert.Equal("2", Get<TextBox>("textBox1").Text);
			Assert.Equal("1", Get<TextBox>("textBox2").Text);
			Press("button6");
			Assert.Equal("", Get<TextBox>("textBox1").Text + Get<TextBox>("textBox2").Text);
		}

		[Fact]
		public void ReverseAndClearResult()
		{
			Get<TextBox>("textBox3").Text = "abc";
			Press("button12");
			Assert.Equal("cba", Result);
			Press("button13");
			Assert.Equal("", Result);
		}

		[Theory]
		[InlineData(0, "-12,345", "12345")]
		[InlineData(1, "0x1f, 0xZ2", "1F2")]
		[InlineData(2, "0b10 21", "101")]
		[InlineData(3, "QU I=\r\n", "QUI=")]
		public void InputCleanupKeepsTheChosenBaseDigits(int inputBase, string text, string expected)
		{
			// Cleanup keeps only the digits of the chosen base. Hex drops the 0x prefixes and the
			// Z and upper-cases f, and binary drops 0b and the 2.
			Get<ComboBox>("comboBox2").SelectedIndex = inputBase;
			Get<TextBox>("textBox1").Text = text;
			Press("button10");
			Assert.Equal(expected, Get<TextBox>("textBox1").Text);

			// textBox2's base is capped at 2, so the Base64 row is cleaned as binary and nothing
			// is left.
			Get<ComboBox>("comboBox3").SelectedIndex = Math.Min(inputBase, 2);
			Get<TextBox>("textBox2").Text = text;
			Press("button11");
			Assert.Equal(inputBase == 3 ? "" : expected, Get<TextBox>("textBox2").Text);
		}

		[Fact]
		public void QuickSaveThenQuickLoadRestoresInputsAndOptions()
		{
			// Quick save and load share this fixed file beside the executable, and finally deletes
			// it so no later test sees this save.
			string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "UMECappend.xml");
			try
			{
				Get<RadioButton>("radioButton2").Checked = true;
				Run("radioButton11", "12", "0A", 0, 1);
				Press("button7");
				Assert.True(File.Exists(file));

				// Every saved setting is changed before loading, so the asserts below pass only if
				// the load restored them. 12 and 0x0A gave 6, which hex output shows as 06.
				Get<RadioButton>("radioButton1").Checked = true;
				Run("radioButton4", "1", "1", 2, 2);
				Press("button8");
				Assert.Equal("12", Get<TextBox>("textBox1").Text);
				Assert.Equal("0A", Get<TextBox>("textBox2").Text);
				Assert.Equal("06", Result);
				Assert.Equal(0, Get<ComboBox>("comboBox2").SelectedIndex);
				Assert.Equal(1, Get<ComboBox>("comboBox3").SelectedIndex);
				Assert.True(Get<RadioButton>("radioButton11").Checked);
				Assert.True(Get<RadioButton>("radioButton2").Checked);

				// A save file held open elsewhere is reported, as a failed load is.
				using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
					Assert.Equal(new[] { "エラー" }, Press("button7"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void HexSaveWritesTheResultDigitsAsBytes()
		{
			string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Hexfile.bin");
			try
			{
				Get<TextBox>("textBox3").Text = "12 3";
				// The first caption is a warning and the second is the save dialog's title. The
				// digits 12 3 become bytes 01 23, the odd digit count padded with a leading 0.
				Assert.Equal(new[] { "警告", "保存先のバイナリファイルを指定してください" }, Press("button15"));
				Assert.Equal(new byte[] { 0x01, 0x23 }, File.ReadAllBytes(file));
				// Leading sign bytes are kept: each digit pair is one byte.
				File.Delete(file);
				Get<TextBox>("textBox3").Text = "FFFF00";
				Press("button15");
				Assert.Equal(new byte[] { 0xFF, 0xFF, 0x00 }, File.ReadAllBytes(file));
				// A file held open elsewhere is reported. The save dialog asks before it overwrites,
				// from inside the press that answers it, so a second timer answers that question.
				var overwrite = new Timer { Interval = 300 };
				overwrite.Tick += (s, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal && f.AcceptButton != null).ToList())
						f.AcceptButton.PerformClick();
				};
				Get<TextBox>("textBox3").Text = "12";
				using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
				{
					overwrite.Start();
					Assert.Contains("エラー", Press("button15"));
					overwrite.Dispose();
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void VersionDialogOpensModally()
		{
			Assert.Equal(new[] { "バージョン情報" }, Press("button14"));
		}

		[Fact]
		public void CompanionProgramStartsFromTheExeFolder()
		{
			string dir = Path.GetDirectoryName(Application.ExecutablePath);
			string companion = Path.Combine(dir, "UMEC.exe");
			// Only a copy placed by this test is deleted afterwards; a companion already present
			// is left as found.
			bool placed = !File.Exists(companion);
			if (placed)
			{
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UMEC.exe"), companion);
			}
			try
			{
				// Process ids taken before the click let the loop ignore processes that were
				// already running. It polls up to 50 times at 100 ms, about five seconds.
				var before = new HashSet<int>(Process.GetProcesses().Select(p => p.Id));
				Press("button9");
				Process started = null;
				for (int i = 0; i < 50 && started == null; ++i)
				{
					System.Threading.Thread.Sleep(100);
					// /proc/<pid>/cmdline separates arguments with NUL characters, so the
					// companion's full path must appear as one whole argument.
					started = Process.GetProcesses().FirstOrDefault(p => !before.Contains(p.Id) && CommandLine(p.Id).Split('\0').Contains(companion));
				}
				Assert.NotNull(started);
				started.Kill();
			}
			finally
			{
				if (placed) File.Delete(companion);
			}
		}

		static string CommandLine(int pid)
		{
			// A process that has exited or can't be read gives an empty string, which matches no
			// path.
			try { return File.ReadAllText("/proc/" + pid + "/cmdline"); }
			catch (IOException) { return ""; }
			catch (UnauthorizedAccessException) { return ""; }
		}

		[Fact]
		public void TopMostFollowsCheckBox1()
		{
			// The form's TopMost is expected to follow the check box both on and off.
			Get<CheckBox>("checkBox1").Checked = true;
			Assert.True(form.TopMost);
			Get<CheckBox>("checkBox1").Checked = false;
			Assert.False(form.TopMost);
		}
	}
}
