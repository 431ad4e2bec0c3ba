/*
 * Builds a single Windows Forms window for arbitrarily large integers using
 * System.Numerics.BigInteger. The compute handler reads one or two operands from text in decimal,
 * hex, binary, Base64 or ROT13, optionally scales the first by a power of ten, applies the chosen
 * arithmetic or bitwise operation, and renders the result as decimal, hex, binary, a C byte array
 * or printable characters. The combo box indexes and radio buttons are the shared state that
 * drives every step. Quick save writes those indexes and texts to an XML file beside the
 * executable, and quick load restores them, so the item order in the constructor, the compute
 * branches, the save numbering and the load switches must stay in step. Other handlers clean input
 * text, swap, clear, copy, paste or reverse fields, and write the hex digits of the result to a
 * binary file.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Numerics;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Linq;


namespace BigInt
{
	/// <summary>
	/// メインフォーム
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Disposed in Dispose when not null; InitializeComponent here does not assign it, so it
		/// stays null unless other code sets it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Operand 1 text, read by the compute handler according to the base chosen in comboBox2.
		/// </summary>
		private TextBox textBox1;
		/// <summary>
		/// Operand 2 text, read according to comboBox3 and only when operand 1 uses a numeric base.
		/// </summary>
		private TextBox textBox2;
		private Button button1;
		/// <summary>
		/// Result text; it also shows the help text until the first computation replaces it.
		/// </summary>
		private TextBox textBox3;
		private Button button2;
		private RadioButton radioButton1;
		private RadioButton radioButton2;
		private RadioButton radioButton3;
		private RadioButton radioButton9;
		private RadioButton radioButton10;
		private RadioButton radioButton11;
		private Button button3;
		private Button button4;
		private RadioButton radioButton12;
		private GroupBox groupBox1;
		private RadioButton radioButton14;
		private RadioButton radioButton15;
		private Button button5;
		private RadioButton radioButton16;
		private RadioButton radioButton17;
		private RadioButton radioButton18;
		/// <summary>
		/// Power-of-ten scale for operand 1; item index k from 1 to 9 selects the matching case in
		/// the compute switch.
		/// </summary>
		private ComboBox comboBox1;
		/// <summary>
		/// Base of operand 1: 0 decimal, 1 hex, 2 binary, 3 Base64, 4 ROT13.
		/// </summary>
		private ComboBox comboBox2;
		/// <summary>
		/// Base of operand 2: 0 decimal, 1 hex, 2 binary.
		/// </summary>
		private ComboBox comboBox3;
		private RadioButton radioButton4;
		private RadioButton radioButton5;
		private RadioButton radioButton6;
		private RadioButton radioButton7;
		private RadioButton radioButton8;
		private CheckBox checkBox1;
		private Button button6;
		private Button button7;
		private Button button8;
		/// <summary>
		/// Turns on digit grouping for decimal output and byte separators for binary output.
		/// </summary>
		private CheckBox checkBox2;
		private RadioButton radioButton13;
		private GroupBox groupBox2;
		private Button button9;
		/// <summary>
		/// Read-only display of the result's character count.
		/// </summary>
		private TextBox textBox4;
		private Button button10;
		private Button button11;
		private GroupBox groupBox3;
		private Button button12;
		private Button button13;
		/// <summary>
		/// Decimal exponent for modular power, enabled only while radioButton19 is checked.
		/// </summary>
		private TextBox textBox5;
		private RadioButton radioButton19;
		private Button button14;
		private Button button15;

		//--------
		public Form1()
		{
			// Must run first, because it creates the combo boxes and text boxes that the following
			// lines fill.
			InitializeComponent();

			// The item order is the index the compute switch and the saved Fix10 value rely on;
			// adding or reordering items shifts both.
			this.comboBox1.Items.Add("x 1(入力値補正なし)");
			this.comboBox1.Items.Add("x 10の10乗");
			this.comboBox1.Items.Add("x 10の20乗");
			this.comboBox1.Items.Add("x 10の50乗");
			this.comboBox1.Items.Add("x 10の100乗");
			this.comboBox1.Items.Add("x 10の1,000乗");
			this.comboBox1.Items.Add("x 10の10,000乗");
			this.comboBox1.Items.Add("x 10の100,000乗");
			this.comboBox1.Items.Add("x 10の1,000,000乗");
			this.comboBox1.Items.Add("x 10の10,000,000乗");
			this.comboBox1.SelectedIndex = 0;

			// Indexes 3 and 4 are text encodings: for them the compute handler ignores operand 2,
			// skips scaling and passes operand 1 straight to output.
			this.comboBox2.Items.Add("10進数");
			this.comboBox2.Items.Add("16進数");
			this.comboBox2.Items.Add("2進数");
			this.comboBox2.Items.Add("Base64");
			this.comboBox2.Items.Add("ROT13");
			this.comboBox2.SelectedIndex = 0;
			// Only three bases here, so the cleanup handler for operand 2 treats every index other
			// than 0 and 1 as binary.
			this.comboBox3.Items.Add("10進数");
			this.comboBox3.Items.Add("16進数");
			this.comboBox3.Items.Add("2進数");
			this.comboBox3.SelectedIndex = 0;

			// Shown in the result box at start-up; the first successful computation overwrites it.
			string str = "●簡易ヘルプ\r\n";
			str += "・数値の入力は半角英数字で行ってください\r\n";
			str += "・16進数や2進数の入力時に「0x」や「0b」は不要です(「入力整形」で除去可能)\r\n";
			str += "・16進数の入力値は符号付き整数扱い、最大桁に0を追加で符号なし整数扱いです\r\n";
			str += "・2進数の入力値は符号なし整数として処理します\r\n";
			str += "・2進数の入力時は半角スペースなどの区切り用半角文字を使用可能です\r\n";
			str += "・入力値1の補正は除算時や平方根算出時の精度向上用です\r\n";
			str += "・入力値の未入力時は数値ゼロとして処理します\r\n";
			str += "・入力値の上限は約100万桁、演算結果表示の上限は約1億桁に設定しています\r\n";
			str += "・Base64やROT13の変換時は演算処理をスキップします\r\n";
			str += "・演算内容に応じて本体「UMEC.exe」を併用してください\r\n";
			str += "・演算指定内容によっては処理に多大な時間を要することがあります\r\n";
			str += "・演算処理を途中で止めるならば当ソフトウェアを強制終了してください\r\n";
			this.textBox3.Text = str;
		}

		//--------
		private void button1_Click(object sender, System.EventArgs e)
		{
			// Runs the whole pipeline in order: parse operand 1, parse operand 2, treat a failed
			// operand as zero, scale operand 1, apply the operation, then format into textBox3 and
			// update the length display.
			BigInteger val1 = 0;
			BigInteger val2 = 0;
			// A false flag means the field was empty or did not parse; one false flag alone turns
			// that operand into zero, both false abort.
			bool bSucceed1 = true;
			bool bSucceed2 = true;

			//入力値を数値に変換
			if (this.textBox1.Text.Length != 0)
			{
				if (this.comboBox2.SelectedIndex == 1)
				{
					// HexNumber reads the digits as two's complement, so a leading digit 8 to F
					// gives a negative value: "FF" is -1 while "0FF" is 255.
					bSucceed1 = BigInteger.TryParse("" + this.textBox1.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val1);
				}
				else if (this.comboBox2.SelectedIndex == 2)
				{
					// Binary input keeps only '0' and '1' characters, so spaces, underscores and
					// other separators are skipped, and the value is always non-negative.
					StringBuilder sbuilder = new StringBuilder();
					StringBuilder sbuilder_all = new StringBuilder();

					sbuilder.Capacity = 1024 * 1024;
					sbuilder_all.Capacity = 1024 * 1024;

					BigInteger num_all = 0;

					foreach (char c in this.textBox1.Text)
					{
						if (c == '0')
						{
							sbuilder.Append("0");
							num_all = num_all + 1;
						}
						else if (c == '1')
						{
							sbuilder.Append("1");
							num_all = num_all + 1;
						}
					}

					// The remainder decides the left padding: 9 bits leave remainder 1, so 7 zeros
					// are prepended to make 16 bits.
					BigInteger num_byte = BigInteger.DivRem(num_all, 8, out BigInteger num_rem);
					if (num_rem != 0)
					{
						for (int i = 0; i < 8 - num_rem; ++i)
						{
							sbuilder_all.Append("0");
						}
						++num_byte;
					}
					sbuilder_all.Append(sbuilder);

					StringBuilder sbuilder_buffer = new StringBuilder();
					sbuilder_buffer.Capacity = 1024 * 1024;

					int count = 0;
					BigInteger mag = 1;
					// Walks the padded bits from the end; inserting at the front restores each
					// 8-bit group's order before conversion. "100000001" pads to
					// "0000000100000001": low group 00000001 gives 1, high group gives 1 times
					// 256, total 257.
					foreach (char c in sbuilder_all.ToString().Reverse())
					{
						sbuilder_buffer.Insert(0, c);

						count = count + 1;
						if (count == 8)
						{
							//文字列を数値に変換
							val1 = val1 + (Convert.ToInt64(sbuilder_buffer.ToString(), 2) * mag);

							// Reset for the next group of 8 bits.
							sbuilder_buffer.Clear();
							count = 0;
							// Each completed group is worth 256 times the previous one.
							mag = mag * 256;
						}
					}
				}
				else if (this.comboBox2.SelectedIndex == 3)
				{
					// The decoded bytes are reversed because the BigInteger constructor reads
					// little-endian, so the first decoded byte becomes the most significant; if
					// its top bit is set, the value is negative. Invalid Base64 is reported and
					// the computation stops.
					try
					{
						//リトルエンディアンによるバイト配列
						byte[] bytes = Convert.FromBase64String(this.textBox1.Text).Reverse().ToArray();

						//バイナリ配列を数値に変換
						val1 = new BigInteger(bytes);
					}
					catch (Exception err)
					{
						MessageBox.Show("Base64のデコード過程で例外が発生しました:\r\n" + err.Message + "\r\n\r\nCtrl＋Cキーでこのメッセージをコピーします",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
				}
				else if (this.comboBox2.SelectedIndex == 4)
				{
					// Characters are read last to first so the first character ends up as the most
					// significant byte. Letters are rotated by 13, other characters below 256 keep
					// their code, and characters at 256 or above are skipped. The array is sized
					// to the full text length, so slots left by skipped characters stay zero at
					// the high end.
					try
					{
						//リトルエンディアンによるバイト配列
						byte[] bytes = new byte[this.textBox1.Text.Length];

						int nindex = 0;
						char[] chars = textBox1.Text.ToCharArray();
						foreach (char cx in chars.Reverse())
						{
							int n = (int)cx;
							if (n < 256)
							{
								// Lowercase a to m move forward 13 and n to z move back 13; e.g.
								// 'p' (112) becomes 'c' (99).
								if (n >= 97 && n <= 122)
								{
									if (n <= 109)
									{
										n += 13;
									}
									else
									{
										n -= 13;
									}
								}
								else if (n >= 65 && n <= 90)
								{
									// Same rotation for uppercase: 'N' (78) is above 77, so it
									// becomes 'A' (65).
									if (n <= 77)
									{
										n += 13;
									}
									else
									{
										n -= 13;
									}
								}
								bytes[nindex] = (byte)n;
								++nindex;
							}
						}

						//バイナリ配列を数値に変換
						val1 = new BigInteger(bytes);
					}
					catch (Exception err)
					{
						MessageBox.Show("ROT13のデコード過程で例外が発生しました:\r\n" + err.Message + "\r\n\r\nCtrl＋Cキーでこのメッセージをコピーします",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
				}
				else
				{
					// Plain decimal parse with the default style: surrounding white space and a
					// leading sign are accepted, separators such as commas are not.
					bSucceed1 = BigInteger.TryParse(this.textBox1.Text, out val1);
				}
			}
			else
			{
				// An empty operand 1 counts as a parse failure.
				bSucceed1 = false;
			}

			//入力値を数値に変換
			if (this.textBox2.Text.Length != 0 && this.comboBox2.SelectedIndex < 3)
			{
				// Reached only when operand 1 uses decimal, hex or binary; the hex and binary
				// rules are the same as for operand 1.
				if (this.comboBox3.SelectedIndex == 1)
				{
					bSucceed2 = BigInteger.TryParse("" + this.textBox2.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val2);
				}
				else if (this.comboBox3.SelectedIndex == 2)
				{
					// Same 8-bit packing as operand 1, again accepting only '0' and '1'
					// characters.
					StringBuilder sbuilder = new StringBuilder();
					StringBuilder sbuilder_all = new StringBuilder();

					sbuilder.Capacity = 1024 * 1024;
					sbuilder_all.Capacity = 1024 * 1024;

					BigInteger num_all = 0;

					foreach (char c in this.textBox2.Text)
					{
						if (c == '0')
						{
							sbuilder.Append("0");
							num_all = num_all + 1;
						}
						else if (c == '1')
						{
							sbuilder.Append("1");
							num_all = num_all + 1;
						}
					}

					BigInteger num_byte = BigInteger.DivRem(num_all, 8, out BigInteger num_rem);
					if (num_rem != 0)
					{
						for (int i = 0; i < 8 - num_rem; ++i)
						{
							sbuilder_all.Append("0");
						}
						++num_byte;
					}
					sbuilder_all.Append(sbuilder);

					StringBuilder sbuilder_buffer = new StringBuilder();
					sbuilder_buffer.Capacity = 1024 * 1024;

					int count = 0;
					BigInteger mag = 1;
					foreach (char c in sbuilder_all.ToString().Reverse())
					{
						sbuilder_buffer.Insert(0, c);

						count = count + 1;
						if (count == 8)
						{
							//文字列を数値に変換
							val2 = val2 + (Convert.ToInt64(sbuilder_buffer.ToString(), 2) * mag);

							sbuilder_buffer.Clear();
							count = 0;
							mag = mag * 256;
						}
					}
				}
				else
				{
					// Decimal parse with the same rules as operand 1.
					bSucceed2 = BigInteger.TryParse(this.textBox2.Text, out val2);
				}
			}
			else
			{
				// Also taken when operand 1 is Base64 or ROT13, so operand 2 is then always zero
				// and only operand 1 needs to succeed.
				bSucceed2 = false;
			}

			//入力値のいずれかが無効値の時
			if (bSucceed1 == false) val1 = 0;
			// A failed operand becomes zero, so for example a sum with an empty operand 2 returns
			// operand 1.
			if (bSucceed2 == false) val2 = 0;

			//入力値の双方が無効値の時
			if (bSucceed1 == false && bSucceed2 == false)
			{
				// Only when both operands failed; a lone valid operand still proceeds.
				MessageBox.Show("入力内容が適切に取得できません",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
				return;
			}

			//入力値の補正倍率
			if (this.comboBox2.SelectedIndex < 3)
			{
				// Only operand 1 is scaled, which keeps fractional digits in integer division: 2
				// scaled by ten to the 10 and divided by 3 gives 6666666666. The largest exponent
				// builds a ten-million-digit factor and can take a long time.
				try
				{
					switch (this.comboBox1.SelectedIndex)
					{
						case 1: //x10の10乗
							val1 *= BigInteger.Pow(10, 10);
							break;
						case 2: //x10の20乗
							val1 *= BigInteger.Pow(10, 20);
							break;
						case 3: //x10の50乗
							val1 *= BigInteger.Pow(10, 50);
							break;
						case 4: //x10の100乗
							val1 *= BigInteger.Pow(10, 100);
							break;
						case 5: //x10の1,000乗
							val1 *= BigInteger.Pow(10, 1000);
							break;
						case 6: //x10の10,000乗
							val1 *= BigInteger.Pow(10, 10000);
							break;
						case 7: //x10の100,000乗
							val1 *= BigInteger.Pow(10, 100000);
							break;
						case 8: //x10の1,000,000乗
							val1 *= BigInteger.Pow(10, 1000000);
							break;
						case 9: //x10の10,000,000乗
							val1 *= BigInteger.Pow(10, 10000000);
							break;
					}
				}
				catch (OverflowException)
				{
					MessageBox.Show("入力値1の数値補正によりオーバーフローが発生しました",
						"エラー",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
						);
					return;
				}
			}
			//演算結果
			try
			{
				BigInteger val_result = 0;

				// Base64 and ROT13 skip the operation entirely; the decoded value goes straight to
				// output.
				if (this.comboBox2.SelectedIndex >= 3)
				{
					val_result = val1;
				}
				else if (this.radioButton4.Checked == true) //和
				{
					// With no operation selected, the final else also adds, so sum is the fallback
					// in every case.
					val_result = BigInteger.Add(val1, val2);
				}
				else if (this.radioButton5.Checked == true) //差
				{
					val_result = BigInteger.Subtract(val1, val2);
				}
				else if (this.radioButton6.Checked == true) //積
				{
					val_result = BigInteger.Multiply(val1, val2);
				}
				else if (this.radioButton7.Checked == true) //商
				{
					// Checked here so a zero divisor is reported instead of throwing from
					// BigInteger.
					if (val2 == 0)
					{
						MessageBox.Show("入力値2がゼロのためゼロ除算が発生しました",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
					// Truncates toward zero: -7 divided by 2 gives -3.
					val_result = BigInteger.Divide(val1, val2);
				}
				else if (this.radioButton8.Checked == true) //剰余
				{
					if (val2 == 0)
					{
						MessageBox.Show("入力値2がゼロのためゼロ除算が発生しました",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}

					// The remainder takes the sign of the dividend: -7 and 2 give -1.
					BigInteger.DivRem(val1, val2, out val_result);
				}
				else if (this.radioButton9.Checked == true) //論理和
				{
					// Bitwise operators act on two's complement with the sign extended without
					// limit, so -1 AND 255 is 255.
					val_result = val1 | val2;
				}
				else if (this.radioButton10.Checked == true) //論理積
				{
					val_result = val1 & val2;
				}
				else if (this.radioButton11.Checked == true) //排他的論理和
				{
					val_result = val1 ^ val2;
				}
				else if (this.radioButton12.Checked == true) //累乗
				{
					// Pow takes an int exponent, so values above int.MaxValue and negative values
					// are rejected before the cast below.
					if (val2 > int.MaxValue)
					{
						MessageBox.Show("累乗の指定値がInt32の範囲を超えています",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
					if (val2 < 0)
					{
						MessageBox.Show("累乗の指定値が負になっています",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
					// Exponents above 10000 only warn; answering No cancels.
					if (val2 > 10000)
					{
						if (MessageBox.Show("累乗の指定値が過大です\n\n処理を続行してもよろしいですか？",
							"警告",
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning
							) == DialogResult.No)
						{
							return;
						}
					}
					// After the two checks the cast cannot lose digits.
					val_result = BigInteger.Pow(val1, (int)val2);
				}
				else if (this.radioButton15.Checked == true) //最大公約数
				{
					// A zero operand is rejected here even though BigInteger accepts it; the
					// result is non-negative.
					if (val1 == 0 || val2 == 0)
					{
						MessageBox.Show("入力値が不正です(一方または両方がゼロ)",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
					val_result = BigInteger.GreatestCommonDivisor(val1, val2);
				}
				else if (this.radioButton16.Checked == true) //平方根
				{
					// Inputs of 1 or less are rejected, so the Newton loop below always starts
					// from a guess of at least 1.
					if (val1 <= 1)
					{
						MessageBox.Show("入力値が不正です(負またはゼロまたは1)",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
					// The loop below makes power the bit length of val1; the start guess shifts
					// val1 right by half of that, rounded up. For 100 (7 bits) the shift is 4,
					// giving 6, then the steps go 11, 10, 10.
					BigInteger vn = val1;
					int antilp_count = 0;
					int power = 1;

					while (vn / 2 != 0)
					{
						vn /= 2;
						power++;
					}
					power = (power + 1) / 2;
					vn = val1 >> power;

					BigInteger vn_last = BigInteger.Zero;
					BigInteger diff;
					do
					{
						// Near a non-square the steps alternate between two neighbours, e.g. for 8
						// they cycle 3, 2, 3, 2. Each downward step counts, and after about a
						// thousand the loop leaves with vn at the lower value, here 2, the floor
						// of the square root.
						if (vn_last > vn)
						{
							if (antilp_count++ > 1000)
							{
								val_result = vn;
								break;
							}
						}
						vn_last = vn;
						vn = (BigInteger.Divide(val1, vn) + vn) >> 1;
						// XOR of equal values is zero, so the loop ends once a step leaves vn
						// unchanged.
						diff = vn ^ vn_last;
					} while (diff.ToString() != "0");

					val_result = vn;
				}
				else if (this.radioButton19.Checked == true) //べき剰余
				{
					// The exponent is parsed from textBox5 as decimal and must be positive; the
					// modulus is operand 2 and must be non-zero.
					BigInteger vs = 0;
					if (BigInteger.TryParse(this.textBox5.Text, out vs))
					{
						if (vs <= 0)
						{
							MessageBox.Show("累乗の入力値が負かゼロです\n\n正の整数を10進数で入力してください",
								"エラー",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error
								);
							return;
						}

						if (val2 == 0)
						{
							MessageBox.Show("入力値2がゼロのためゼロ除算が発生しました",
								"エラー",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error
								);
							return;
						}

						val_result = BigInteger.ModPow(val1, vs, val2);
					}
					else
					{
						MessageBox.Show("累乗の入力値が不正です\n\n正の整数を10進数で入力してください",
							"エラー",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
						return;
					}
				}
				else //既定は和
				{
					val_result = val1 + val2;
				}
				if (this.radioButton1.Checked == true) //10進数
				{
					if (this.checkBox2.Checked == true)
					{
						// Walks the digits from the right and puts a comma before every fourth
						// one, but never before a minus sign: -1234567 becomes -1,234,567 and -123
						// stays -123.
						string str10 = val_result.ToString();

						int n_maxchar = str10.Length;
						StringBuilder sbuilder = new StringBuilder();
						sbuilder.Capacity = 1024 * 1024;

						int n_count = 0;
						int n_count_all = 0;
						foreach (char c in str10.Reverse())
						{
							if (n_count == 3 && n_count_all < n_maxchar && c != '-')
							{
								sbuilder.Insert(0, ",");
								n_count = 0;
							}
							n_count_all = n_count_all + 1;

							n_count = n_count + 1;
							sbuilder.Insert(0, c);
						}

						this.textBox3.Text = sbuilder.ToString();
					}
					else
					{
						this.textBox3.Text = val_result.ToString();
					}
				}
				else if (this.radioButton2.Checked == true) //16進数
				{
					// Hex of the two's complement value with at least two digits; a positive value
					// whose top digit is 8 or more gets a leading 0, so 255 shows as 0FF, 10 as 0A
					// and -1 as FF.
					this.textBox3.Text = val_result.ToString("X2");
				}
				else if (this.radioButton3.Checked == true) //16進数(LE)
				{
					// ToByteArray gives the minimal two's complement bytes lowest first, each
					// printed as two digits: 258 shows as 0201 and 255 as FF00.
					byte[] bytes = val_result.ToByteArray();
					StringBuilder sbuilder = new StringBuilder();
					sbuilder.Capacity = 1024 * 1024;
					foreach (byte b1 in bytes)
					{
						sbuilder.Append(b1.ToString("X2"));
					}
					this.textBox3.Text = sbuilder.ToString();
				}
				else if (this.radioButton14.Checked == true) //2進数
				{
					// Bytes are printed highest first, 8 bits each; with separators on, an
					// underscore goes between bytes but not after the last, so 258 shows as
					// 00000001_00000010.
					byte[] bytes = val_result.ToByteArray();
					string str2 = "";
					StringBuilder sbuilder = new StringBuilder();
					sbuilder.Capacity = 1024 * 1024;
					long num_count = 0;
					bool kugiri = false;
					if (this.checkBox2.Checked == true)
					{
						kugiri = true;
					}
					foreach (byte b1 in bytes.Reverse())
					{
						str2 = System.Convert.ToString((long)b1, 2);
						str2 = str2.PadLeft(8, '0');
						sbuilder.Append(str2);
						if (kugiri == true)
						{
							if (num_count != (bytes.Length - 1))
							{
								sbuilder.Append("_");
							}
						}
						++num_count;
					}
					this.textBox3.Text = sbuilder.ToString();
				}
				else if (this.radioButton17.Checked == true) //C言語配列(LE)
				{
					// The header gives the byte count in hex and decimal; entries are printed
					// lowest byte first, 16 per row, with no comma after the last.
					byte[] bytes = val_result.ToByteArray();
					StringBuilder sbuilder = new StringBuilder();
					sbuilder.Capacity = 1024 * 1024;
					sbuilder.AppendFormat("//0x{0:X} ({1:d}) bytes\r\n", bytes.Length, bytes.Length);
					sbuilder.Append("unsigned char aData[] = {\r\n\t");
					int n_column = 0;
					int n_index = 0;
					foreach (byte b1 in bytes)
					{
						if (n_index == (bytes.Length - 1))
						{
							sbuilder.AppendFormat("0x{0:X2}", b1);
						}
						else
						{
							sbuilder.AppendFormat("0x{0:X2},", b1);
						}
						++n_index;
						++n_column;
						if (n_column == 16)
						{
							sbuilder.Append("\r\n\t");
							n_column = 0;
						}
						else
						{
							sbuilder.Append(" ");
						}
					}
					sbuilder.Append("\r\n};");
					this.textBox3.Text = sbuilder.ToString();
				}
				else if (this.radioButton18.Checked == true) //C言語配列(BE)
				{
					// Same layout as the little-endian array, with bytes in reverse order so the
					// most significant comes first.
					byte[] bytes = val_result.ToByteArray();
					StringBuilder sbuilder = new StringBuilder();
					sbuilder.Capacity = 1024 * 1024;
					sbuilder.AppendFormat("//0x{0:X} ({1:d}) bytes\r\n", bytes.Length, bytes.Length);
					sbuilder.Append("unsigned char aData[] = {\r\n\t");
					int n_column = 0;
					int n_index = 0;
					foreach (byte b1 in bytes.Reverse())
					{
						if (n_index == (bytes.Length - 1))
						{
							sbuilder.AppendFormat("0x{0:X2}", b1);
						}
						else
						{
							sbuilder.AppendFormat("0x{0:X2},", b1);
						}
						++n_index;
						++n_column;
						if (n_column == 16)
						{
							sbuilder.Append("\r\n\t");
							n_column = 0;
						}
						else
						{
							sbuilder.Append(" ");
						}
					}
					sbuilder.Append("\r\n};");
					this.textBox3.Text = sbuilder.ToString();
				}
				else if (this.radioButton13.Checked == true) //ASCII文字
				{
					// Bytes go highest first; printable ASCII, tab, LF and CR are kept and
					// anything else becomes '?'. A positive value whose top byte is 0x80 or more
					// carries an extra zero byte, which shows as a leading '?'.
					byte[] bytes = val_result.ToByteArray();
					StringBuilder sbuilder = new StringBuilder();
					sbuilder.Capacity = 1024 * 1024;
					foreach (byte b1 in bytes.Reverse())
					{
						if ((b1 >= 32 && b1 <= 126) || b1 == 10 || b1 == 13 || b1 == 9)
						{
							sbuilder.Append((char)b1);
						}
						else
						{
							sbuilder.Append("?");
						}
					}
					this.textBox3.Text = sbuilder.ToString();
				}
				// Counts every character shown, including commas, underscores and line breaks, and
				// is formatted with thousands separators.
				this.textBox4.Text = this.textBox3.TextLength.ToString("#,0", CultureInfo.InvariantCulture) + "文字";
			}
			catch (OverflowException)
			{
				// The specific exception types must come before the general catch below, which
				// takes any other failure and shows its message.
				MessageBox.Show("数値の演算・表示過程でオーバーフローが発生しました",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
			}
			catch (ArgumentException)
			{
				MessageBox.Show("数値の演算・表示過程で入力内容不正による例外が発生しました",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
			}
			catch (Exception err)
			{
				MessageBox.Show("数値の演算・表示過程で例外が発生しました:\r\n" + err.Message + "\r\n\r\nCtrl＋Cキーでこのメッセージをコピーします",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
				return;
			}
		}

		//--------クリップボードにコピー
		private void button2_Click(object sender, System.EventArgs e)
		{
			// Clipboard.SetText throws on an empty string, so an empty result is rejected first.
			if (this.textBox3.Text.Length == 0)
			{
				MessageBox.Show("テキストが取得できません",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
				return;
			}
			Clipboard.SetText(this.textBox3.Text);
		}

		//--------クリップボードから貼り付け
		private void button3_Click(object sender, System.EventArgs e)
		{
			// Only text data is accepted; it replaces operand 1 entirely.
			IDataObject cpydata = Clipboard.GetDataObject();
			if (cpydata != null && cpydata.GetDataPresent(DataFormats.Text))
			{
				this.textBox1.Text = (string)cpydata.GetData(DataFormats.Text);
			}
			else
			{
				MessageBox.Show("クリップボードから文字列を取得できません",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
			}
		}

		//--------クリップボードから貼り付け
		private void button4_Click(object sender, System.EventArgs e)
		{
			// Same as the paste for operand 1, targeting operand 2.
			IDataObject cpydata = Clipboard.GetDataObject();
			if (cpydata != null && cpydata.GetDataPresent(DataFormats.Text))
			{
				this.textBox2.Text = (string)cpydata.GetData(DataFormats.Text);
			}
			else
			{
				MessageBox.Show("クリップボードから文字列を取得できません",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
			}
		}

		//--------
		private void textBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// Adds Ctrl+A select-all to the multiline input box.
			if (e.KeyCode == Keys.A && e.Control == true)
			{
				this.textBox1.SelectAll();
			}
		}

		//--------
		private void textBox2_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.A && e.Control == true)
			{
				this.textBox2.SelectAll();
			}
		}

		//--------
		private void textBox3_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.A && e.Control == true)
			{
				this.textBox3.SelectAll();
			}
		}

		//--------
		private void button5_Click(object sender, System.EventArgs e)
		{
			// Swaps only the texts; the base selections for the two operands stay where they are.
			string val1 = this.textBox1.Text;
			string val2 = this.textBox2.Text;
			this.textBox1.Text = val2;
			this.textBox2.Text = val1;
		}

		//--------
		private void button6_Click(object sender, System.EventArgs e)
		{
			// Clears both operands and leaves the result box untouched.
			this.textBox1.Text = "";
			this.textBox2.Text = "";
		}

		//--------
		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the window above other windows while the box is checked.
			if (this.checkBox1.Checked == true)
			{
				this.TopMost = true;
			}
			else
			{
				this.TopMost = false;
			}
		}

		//--------
		private void button7_Click(object sender, System.EventArgs e)
		{
			// Writes inputs, result, combo indexes, operation, output format, separator flag and
			// exponent as child elements of a Setting root.
			XmlDocument xd = new XmlDocument();
			XmlDeclaration xdec = xd.CreateXmlDeclaration("1.0", "UTF-8", null);
			xd.AppendChild(xdec);
			XmlElement xsetting = xd.CreateElement("Setting");
			xd.AppendChild(xsetting);

			XmlElement xe1 = xd.CreateElement("Input1");
			xe1.InnerText = this.textBox1.Text;
			xsetting.AppendChild(xe1);

			XmlElement xe2 = xd.CreateElement("Input2");
			xe2.InnerText = this.textBox2.Text;
			xsetting.AppendChild(xe2);

			XmlElement xe21 = xd.CreateElement("Result");
			xe21.InnerText = this.textBox3.Text;
			xsetting.AppendChild(xe21);

			XmlElement xe3 = xd.CreateElement("Base1");
			xe3.InnerText = this.comboBox2.SelectedIndex.ToString();
			xsetting.AppendChild(xe3);

			XmlElement xe4 = xd.CreateElement("Base2");
			xe4.InnerText = this.comboBox3.SelectedIndex.ToString();
			xsetting.AppendChild(xe4);

			XmlElement xe5 = xd.CreateElement("Fix10");
			xe5.InnerText = this.comboBox1.SelectedIndex.ToString();
			xsetting.AppendChild(xe5);

			// This numbering must match the Method switch in the load handler; if no operation is
			// checked the value is 0, which loads back as sum.
			int n_method = 0;
			if (this.radioButton4.Checked == true) //和
			{
				n_method = 0;
			}
			else if (this.radioButton5.Checked == true) //差
			{
				n_method = 1;
			}
			else if (this.radioButton6.Checked == true) //積
			{
				n_method = 2;
			}
			else if (this.radioButton7.Checked == true) //商
			{
				n_method = 3;
			}
			else if (this.radioButton8.Checked == true) //剰余
			{
				n_method = 4;
			}
			else if (this.radioButton9.Checked == true) //論理和
			{
				n_method = 5;
			}
			else if (this.radioButton10.Checked == true) //論理積
			{
				n_method = 6;
			}
			else if (this.radioButton11.Checked == true) //排他的論理和
			{
				n_method = 7;
			}
			else if (this.radioButton12.Checked == true) //累乗
			{
				n_method = 8;
			}
			else if (this.radioButton15.Checked == true) //最大公約数
			{
				n_method = 9;
			}
			else if (this.radioButton16.Checked == true) //平方根
			{
				n_method = 10;
			}
			else if (this.radioButton19.Checked == true) //べき剰余
			{
				n_method = 11;
			}
			XmlElement xe6 = xd.CreateElement("Method");
			xe6.InnerText = n_method.ToString();
			xsetting.AppendChild(xe6);

			// This numbering must match the Format switch in the load handler.
			int n_format = 0;
			if (this.radioButton1.Checked == true) //10進数
			{
				n_format = 0;
			}
			else if (this.radioButton2.Checked == true) //16進数
			{
				n_format = 1;
			}
			else if (this.radioButton3.Checked == true) //16進数(LE)
			{
				n_format = 2;
			}
			else if (this.radioButton14.Checked == true) //2進数
			{
				n_format = 3;
			}
			else if (this.radioButton17.Checked == true) //C言語配列(LE)
			{
				n_format = 4;
			}
			else if (this.radioButton18.Checked == true) //C言語配列(BE)
			{
				n_format = 5;
			}
			else if (this.radioButton13.Checked == true) //ASCII文字
			{
				n_format = 6;
			}
			XmlElement xe7 = xd.CreateElement("Format");
			xe7.InnerText = n_format.ToString();
			xsetting.AppendChild(xe7);

			XmlElement xe8 = xd.CreateElement("Separate");
			if (this.checkBox2.Checked == true)
			{
				xe8.InnerText = "1";
			}
			else
			{
				xe8.InnerText = "0";
			}
			xsetting.AppendChild(xe8);

			XmlElement xe9 = xd.CreateElement("ModPow");
			xe9.InnerText = this.textBox5.Text;
			xsetting.AppendChild(xe9);

			MemoryStream ms1 = new MemoryStream();
			XmlTextWriter xw = new XmlTextWriter(ms1, Encoding.UTF8);
			xw.Formatting = System.Xml.Formatting.Indented;
			xd.Save(xw);

			// The file sits beside the executable and each save replaces it; a write failure is
			// reported and nothing else changes.
			string ifilename = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			ifilename = Path.Combine(ifilename, "UMECappend.xml");

			try
			{
				xd.Save(ifilename);
			}
			catch (Exception err)
			{
				MessageBox.Show("セーブデータの書き込みで例外が発生しました:\r\n" + err.Message + "\r\n\r\nCtrl＋Cキーでこのメッセージをコピーします",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
			}
			ms1.Dispose();
		}

		//--------
		private void button8_Click(object sender, System.EventArgs e)
		{
			// Silently does nothing when no save file exists; any other failure, including a
			// malformed file, is reported by the catch below.
			try
			{
				XmlDocument xd = new XmlDocument();
				// A null resolver stops the load from fetching external DTDs or entities.
				xd.XmlResolver = null;

				string ifilename = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
				ifilename = Path.Combine(ifilename, "UMECappend.xml");

				if (File.Exists(ifilename) == false)
				{
					return;
				}

				xd.Load(ifilename);

				//XmlNodeからデータを取得
				foreach (XmlElement xe in xd.DocumentElement)
				{
					string name = xe.Name;
					string value = xe.InnerText;

					if (name == "Input1")
					{
						this.textBox1.Text = value;
					}
					else if (name == "Input2")
					{
						this.textBox2.Text = value;
					}
					else if (name == "Result")
					{
						this.textBox3.Text = value;
						this.textBox4.Text = this.textBox3.TextLength.ToString("#,0", CultureInfo.InvariantCulture) + "文字";
					}
					else if (name == "Base1")
					{
						int n1 = 0;
						if (int.TryParse(value, out n1) == false)
						{
							this.comboBox2.SelectedIndex = 0;
						}
						else
						{
							// Only the upper bound is checked: -1 clears the selection and lower
							// values throw and reach the catch.
							if (n1 >= this.comboBox2.Items.Count)
							{
								n1 = 0;
							}
							this.comboBox2.SelectedIndex = n1;
						}
					}
					else if (name == "Base2")
					{
						int n1 = 0;
						if (int.TryParse(value, out n1) == false)
						{
							this.comboBox3.SelectedIndex = 0;
						}
						else
						{
							if (n1 >= this.comboBox3.Items.Count)
							{
								n1 = 0;
							}
							this.comboBox3.SelectedIndex = n1;
						}
					}
					else if (name == "Fix10")
					{
						int n1 = 0;
						if (int.TryParse(value, out n1) == false)
						{
							this.comboBox1.SelectedIndex = 0;
						}
						else
						{
							if (n1 >= this.comboBox1.Items.Count)
							{
								n1 = 0;
							}
							this.comboBox1.SelectedIndex = n1;
						}
					}
					else if (name == "Method")
					{
						// Clearing every operation first means an unmatched value still leaves
						// just the default selected.
						this.radioButton4.Checked = false;
						this.radioButton5.Checked = false;
						this.radioButton6.Checked = false;
						this.radioButton7.Checked = false;
						this.radioButton8.Checked = false;
						this.radioButton9.Checked = false;
						this.radioButton10.Checked = false;
						this.radioButton11.Checked = false;
						this.radioButton12.Checked = false;
						this.radioButton15.Checked = false;
						this.radioButton16.Checked = false;
						this.radioButton19.Checked = false;

						int n1 = 0;
						if (int.TryParse(value, out n1) == false)
						{
							n1 = 0;
						}

						switch (n1)
						{
							// Unknown or unparsable values select sum, matching the compute
							// handler's fallback.
							default:
								this.radioButton4.Checked = true;
								break;
							case 0:
								this.radioButton4.Checked = true;
								break;
							case 1:
								this.radioButton5.Checked = true;
								break;
							case 2:
								this.radioButton6.Checked = true;
								break;
							case 3:
								this.radioButton7.Checked = true;
								break;
							case 4:
								this.radioButton8.Checked = true;
								break;
							case 5:
								this.radioButton9.Checked = true;
								break;
							case 6:
								this.radioButton10.Checked = true;
								break;
							case 7:
								this.radioButton11.Checked = true;
								break;
							case 8:
								this.radioButton12.Checked = true;
								break;
							case 9:
								this.radioButton15.Checked = true;
								break;
							case 10:
								this.radioButton16.Checked = true;
								break;
							case 11:
								this.radioButton19.Checked = true;
								break;
						}
					}
					else if (name == "Format")
					{
						// Same clearing and fallback for output formats; the default is decimal.
						this.radioButton1.Checked = false;
						this.radioButton2.Checked = false;
						this.radioButton3.Checked = false;
						this.radioButton14.Checked = false;
						this.radioButton17.Checked = false;
						this.radioButton18.Checked = false;
						this.radioButton13.Checked = false;
						int n1 = 0;
						if (int.TryParse(value, out n1) == false)
						{
							n1 = 0;
						}

						switch (n1)
						{
							default:
								this.radioButton1.Checked = true;
								break;
							case 0:
								this.radioButton1.Checked = true;
								break;
							case 1:
								this.radioButton2.Checked = true;
								break;
							case 2:
								this.radioButton3.Checked = true;
								break;
							case 3:
								this.radioButton14.Checked = true;
								break;
							case 4:
								this.radioButton17.Checked = true;
								break;
							case 5:
								this.radioButton18.Checked = true;
								break;
							case 6:
								this.radioButton13.Checked = true;
								break;
						}
					}
					else if (name == "Separate")
					{
						// Any non-zero integer turns separators on; text that does not parse turns
						// them off.
						int n1 = 0;
						if (int.TryParse(value, out n1) == false)
						{
							this.checkBox2.Checked = false;
						}
						else
						{
							if (n1 != 0)
							{
								this.checkBox2.Checked = true;
							}
							else
							{
								this.checkBox2.Checked = false;
							}
						}
					}
					else if (name == "ModPow")
					{
						this.textBox5.Text = value;
					}
				}
			}
			catch (Exception err)
			{
				MessageBox.Show("セーブデータの読み込みで例外が発生しました:\r\n" + err.Message + "\r\n\r\nCtrl＋Cキーでこのメッセージをコピーします",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
				return;
			}
		}

		//--------
		private void radioButton16_CheckedChanged(object sender, System.EventArgs e)
		{
			// Square root reads only operand 1; the disabled box's text is still parsed, but the
			// result ignores it.
			if (this.radioButton16.Checked == true)
			{
				this.textBox2.Enabled = false;
			}
			else
			{
				this.textBox2.Enabled = true;
			}
		}

		//--------
		private void button9_Click(object sender, System.EventArgs e)
		{
			// Starts the companion executable from the same folder as this one.
			string exe = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			exe = Path.Combine(exe, "UMEC.exe");

			System.Diagnostics.Process.Start(exe);
		}

		//--------
		private void button10_Click(object sender, System.EventArgs e)
		{
			// Rewrites operand 1 so that only characters valid for its base remain. Decimal keeps
			// digits only, so a minus sign is dropped too.
			StringBuilder sbuilder = new StringBuilder();
			sbuilder.Capacity = 1024 * 1024;

			switch (this.comboBox2.SelectedIndex)
			{
				case 0:
					{
						string work = this.textBox1.Text;
						foreach (char c in work)
						{
							if (c >= '0' && c <= '9')
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
				case 1:
					{
						// Upper-cases, removes every "0X" and "\U00", then keeps hex digits:
						// "0x1f, 0x2A" becomes "1F2A".
						string work = this.textBox1.Text.ToUpper().Replace("0X", "").Replace("\\U00", "");
						foreach (char c in work)
						{
							if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
				case 3:
					{
						// Keeps letters, digits and the Base64 symbols + / =.
						string work = this.textBox1.Text;
						foreach (char c in work)
						{
							if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '+' || c == '=' || c == '/')
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
				case 4:
					{
						// Keeps printable ASCII plus CR and LF for ROT13 input.
						string work = this.textBox1.Text;
						foreach (char c in work)
						{
							if ((c >= 32 && c <= 126) || c == '\n' || c == '\r')
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
				default:
					{
						// Binary and any other index: removes "0B" prefixes, then keeps only 0 and
						// 1.
						string work = this.textBox1.Text.ToUpper().Replace("0B", "");
						foreach (char c in work)
						{
							if (c >= '0' && c <= '1')
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
			}
			this.textBox1.Text = sbuilder.ToString();
		}

		//--------
		private void button11_Click(object sender, System.EventArgs e)
		{
			// Same cleanup for operand 2, limited to its three bases; binary uses the default
			// branch.
			StringBuilder sbuilder = new StringBuilder();
			sbuilder.Capacity = 1024 * 1024;

			switch (this.comboBox3.SelectedIndex)
			{
				case 0:
					{
						string work = this.textBox2.Text;
						foreach (char c in work)
						{
							if (c >= '0' && c <= '9')
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
				case 1:
					{
						string work = this.textBox2.Text.ToUpper().Replace("0X", "").Replace("\\U00", "");
						foreach (char c in work)
						{
							if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
				default:
					{
						string work = this.textBox2.Text.ToUpper().Replace("0B", "");
						foreach (char c in work)
						{
							if (c >= '0' && c <= '1')
							{
								sbuilder.Append(c);
							}
						}
					}
					break;
			}
			this.textBox2.Text = sbuilder.ToString();
		}

		//--------
		private void button12_Click(object sender, System.EventArgs e)
		{
			StringBuilder sbuilder = new StringBuilder();
			sbuilder.Capacity = 1024 * 1024;

			// Reverses character by character, so a line break "\r\n" becomes "\n\r".
			char[] chars = textBox3.Text.ToCharArray();
			foreach (char c in chars.Reverse())
			{
				sbuilder.Append(c);
			}
			this.textBox3.Text = sbuilder.ToString();
		}

		//--------　クリア
		private void button13_Click(object sender, System.EventArgs e)
		{
			this.textBox3.Text = "";
		}

		//--------
		private void radioButton19_CheckedChanged(object sender, System.EventArgs e)
		{
			// The exponent box is usable only while modular power is selected.
			if (this.radioButton19.Checked == true)
			{
				this.textBox5.Enabled = true;
			}
			else
			{
				this.textBox5.Enabled = false;
			}
		}

		//--------
		private void button14_Click(object sender, System.EventArgs e)
		{
			// A form shown with ShowDialog is not disposed when closed, so it is disposed here.
			Form2 form2 = new Form2();
			form2.ShowDialog(this);
			form2.Dispose();
		}

		//--------　
		private void button15_Click(object sender, System.EventArgs e)
		{
			if (this.textBox3.TextLength == 0)
			{
				MessageBox.Show("16進文字列が取得できません",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
				return;
			}

			StringBuilder buffer = new StringBuilder();
			// Keeps only hex digits after upper-casing, so the 0 of a "0x" prefix survives: "0x12"
			// becomes "012" and is then padded to "0012".
			foreach (char c in textBox3.Text.ToUpper())
			{
				if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
				{
					buffer.Append(c);
				}
			}

			if (buffer.Length == 0)
			{
				MessageBox.Show("16進文字列の字数がゼロです",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
				return;
			}

			// An odd digit count gets a leading zero so the digits split into whole bytes.
			if (buffer.Length % 2 != 0)
			{
				MessageBox.Show("16進文字列の字数が奇数のため先頭に0を追加します",
					"警告",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
					);
				buffer.Insert(0, "0");
			}

			// Parsed as two's complement hex, then written most significant byte first, one byte
			// per digit pair. ToByteArray drops leading sign bytes, so they are put back: "1234"
			// writes 12 34, "0001" writes 00 01 and "FFFF00" writes FF FF 00.
			BigInteger value = BigInteger.Parse(buffer.ToString(), NumberStyles.HexNumber);
			byte[] array = value.ToByteArray();
			int valueLength = array.Length;
			// Minimal two's complement never needs more bytes than there are digit pairs, so this
			// only grows the array or keeps its size.
			Array.Resize(ref array, buffer.Length / 2);
			for (int i = valueLength; i < array.Length; i++)
				array[i] = (byte)(value.Sign < 0 ? 0xFF : 0x00);

			SaveFileDialog saveFileDialog1 = new SaveFileDialog();

			saveFileDialog1.Filter = "バイナリファイル|*.bin|すべてのファイル|*.*";
			saveFileDialog1.Title = "保存先のバイナリファイルを指定してください";
			saveFileDialog1.FileName = "Hexfile.bin";
			saveFileDialog1.InitialDirectory = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			saveFileDialog1.RestoreDirectory = true;

			if (saveFileDialog1.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			// Cancelling already returned above; an empty name also stops before any file is
			// opened.
			if (saveFileDialog1.FileName == "")
			{
				return;
			}

			try
			{
				// OpenFile creates or overwrites the chosen file; bytes go out most significant
				// first because the little-endian array is reversed.
				FileStream writer = (FileStream)saveFileDialog1.OpenFile();
				foreach (byte write in array.Reverse())
				{
					writer.WriteByte(write);
				}
				writer.Close();
			}
			catch (Exception err)
			{
				MessageBox.Show("バイナリファイルの書き込みで例外が発生しました:\r\n" + err.Message + "\r\n\r\nCtrl＋Cキーでこのメッセージをコピーします",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error
					);
			}
		}

		//--------クリーンアップ
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose, not from the finalizer
			// path.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//--------
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
			this.textBox1 = new TextBox();
			this.textBox2 = new TextBox();
			this.button1 = new Button();
			this.textBox3 = new TextBox();
			this.button2 = new Button();
			this.radioButton1 = new RadioButton();
			this.radioButton2 = new RadioButton();
			this.radioButton3 = new RadioButton();
			this.radioButton9 = new RadioButton();
			this.radioButton10 = new RadioButton();
			this.radioButton11 = new RadioButton();
			this.button3 = new Button();
			this.button4 = new Button();
			this.radioButton12 = new RadioButton();
			this.groupBox1 = new GroupBox();
			this.checkBox2 = new CheckBox();
			this.radioButton18 = new RadioButton();
			this.radioButton17 = new RadioButton();
			this.radioButton14 = new RadioButton();
			this.radioButton13 = new RadioButton();
			this.radioButton15 = new RadioButton();
			this.button5 = new Button();
			this.radioButton16 = new RadioButton();
			this.comboBox1 = new ComboBox();
			this.comboBox2 = new ComboBox();
			this.comboBox3 = new ComboBox();
			this.radioButton4 = new RadioButton();
			this.radioButton5 = new RadioButton();
			this.radioButton6 = new RadioButton();
			this.radioButton7 = new RadioButton();
			this.radioButton8 = new RadioButton();
			this.checkBox1 = new CheckBox();
			this.button6 = new Button();
			this.button7 = new Button();
			this.button8 = new Button();
			this.groupBox2 = new GroupBox();
			this.button9 = new Button();
			this.textBox4 = new TextBox();
			this.button10 = new Button();
			this.button11 = new Button();
			this.groupBox3 = new GroupBox();
			this.textBox5 = new TextBox();
			this.radioButton19 = new RadioButton();
			this.button12 = new Button();
			this.button13 = new Button();
			this.button14 = new Button();
			this.button15 = new Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			//textBox1
			this.textBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.textBox1.Font = new Font("ＭＳ ゴシック", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.textBox1.HideSelection = false;
			this.textBox1.Location = new Point(134, 13);
			this.textBox1.Margin = new Padding(4, 3, 4, 3);
			this.textBox1.MaxLength = 1048576;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = ScrollBars.Vertical;
			this.textBox1.Size = new Size(915, 93);
			this.textBox1.TabIndex = 3;
			this.textBox1.KeyDown += new KeyEventHandler(this.textBox1_KeyDown);
			//textBox2
			this.textBox2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.textBox2.Font = new Font("ＭＳ ゴシック", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.textBox2.HideSelection = false;
			this.textBox2.Location = new Point(134, 205);
			this.textBox2.Margin = new Padding(4, 3, 4, 3);
			this.textBox2.MaxLength = 1048576;
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ScrollBars = ScrollBars.Vertical;
			this.textBox2.Size = new Size(915, 93);
			this.textBox2.TabIndex = 11;
			this.textBox2.KeyDown += new KeyEventHandler(this.textBox2_KeyDown);
			//button1
			this.button1.Location = new Point(785, 317);
			this.button1.Margin = new Padding(4, 3, 4, 3);
			this.button1.Name = "button1";
			this.button1.Size = new Size(264, 46);
			this.button1.TabIndex = 13;
			this.button1.Text = "演算・変換実行";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//textBox3
			this.textBox3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			this.textBox3.Font = new Font("ＭＳ ゴシック", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.textBox3.HideSelection = false;
			this.textBox3.Location = new Point(134, 397);
			this.textBox3.Margin = new Padding(4, 3, 4, 3);
			this.textBox3.MaxLength = 104857600;
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.ScrollBars = ScrollBars.Vertical;
			this.textBox3.Size = new Size(915, 321);
			this.textBox3.TabIndex = 21;
			this.textBox3.KeyDown += new KeyEventHandler(this.textBox3_KeyDown);
			//button2
			this.button2.Location = new Point(9, 396);
			this.button2.Margin = new Padding(4, 3, 4, 3);
			this.button2.Name = "button2";
			this.button2.Size = new Size(118, 29);
			this.button2.TabIndex = 15;
			this.button2.Text = "コピー";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			//radioButton1
			this.radioButton1.AutoSize = true;
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new Point(11, 23);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new Size(81, 21);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "10進数";
			this.radioButton1.UseVisualStyleBackColor = true;
			//radioButton2
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new Point(11, 47);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new Size(81, 21);
			this.radioButton2.TabIndex = 3;
			this.radioButton2.Text = "16進数";
			this.radioButton2.UseVisualStyleBackColor = true;
			//radioButton3
			this.radioButton3.AutoSize = true;
			this.radioButton3.Location = new Point(100, 47);
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.Size = new Size(110, 21);
			this.radioButton3.TabIndex = 4;
			this.radioButton3.Text = "16進数(LE)";
			this.radioButton3.UseVisualStyleBackColor = true;
			//radioButton9
			this.radioButton9.AutoSize = true;
			this.radioButton9.Location = new Point(11, 46);
			this.radioButton9.Name = "radioButton9";
			this.radioButton9.Size = new Size(52, 21);
			this.radioButton9.TabIndex = 7;
			this.radioButton9.Text = "OR";
			this.radioButton9.UseVisualStyleBackColor = true;
			//radioButton10
			this.radioButton10.AutoSize = true;
			this.radioButton10.Location = new Point(91, 46);
			this.radioButton10.Name = "radioButton10";
			this.radioButton10.Size = new Size(62, 21);
			this.radioButton10.TabIndex = 8;
			this.radioButton10.Text = "AND";
			this.radioButton10.UseVisualStyleBackColor = true;
			//radioButton11
			this.radioButton11.AutoSize = true;
			this.radioButton11.Location = new Point(171, 46);
			this.radioButton11.Name = "radioButton11";
			this.radioButton11.Size = new Size(62, 21);
			this.radioButton11.TabIndex = 9;
			this.radioButton11.Text = "XOR";
			this.radioButton11.UseVisualStyleBackColor = true;
			//button3
			this.button3.Location = new Point(9, 43);
			this.button3.Name = "button3";
			this.button3.Size = new Size(118, 29);
			this.button3.TabIndex = 1;
			this.button3.Text = "貼り付け";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			//button4
			this.button4.Location = new Point(9, 234);
			this.button4.Name = "button4";
			this.button4.Size = new Size(118, 29);
			this.button4.TabIndex = 9;
			this.button4.Text = "貼り付け";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new System.EventHandler(this.button4_Click);
			//radioButton12
			this.radioButton12.AutoSize = true;
			this.radioButton12.Location = new Point(251, 46);
			this.radioButton12.Name = "radioButton12";
			this.radioButton12.Size = new Size(73, 21);
			this.radioButton12.TabIndex = 10;
			this.radioButton12.Text = "べき算";
			this.radioButton12.UseVisualStyleBackColor = true;
			//groupBox1
			this.groupBox1.Controls.Add(this.checkBox2);
			this.groupBox1.Controls.Add(this.radioButton18);
			this.groupBox1.Controls.Add(this.radioButton17);
			this.groupBox1.Controls.Add(this.radioButton14);
			this.groupBox1.Controls.Add(this.radioButton13);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.radioButton3);
			this.groupBox1.Location = new Point(136, 317);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(620, 74);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "演算・変換結果表示形式（LE：リトルエンディアン/BE：ビッグエンディアン）";
			//checkBox2
			this.checkBox2.AutoSize = true;
			this.checkBox2.BackColor = SystemColors.Control;
			this.checkBox2.Location = new Point(213, 23);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new Size(292, 21);
			this.checkBox2.TabIndex = 2;
			this.checkBox2.Text = "10進数と2進数表示に桁区切りを追加";
			this.checkBox2.UseVisualStyleBackColor = false;
			//radioButton18
			this.radioButton18.AutoSize = true;
			this.radioButton18.Location = new Point(355, 47);
			this.radioButton18.Name = "radioButton18";
			this.radioButton18.Size = new Size(139, 21);
			this.radioButton18.TabIndex = 6;
			this.radioButton18.TabStop = true;
			this.radioButton18.Text = "C言語配列(BE)";
			this.radioButton18.UseVisualStyleBackColor = true;
			//radioButton17
			this.radioButton17.AutoSize = true;
			this.radioButton17.Location = new Point(213, 47);
			this.radioButton17.Name = "radioButton17";
			this.radioButton17.Size = new Size(137, 21);
			this.radioButton17.TabIndex = 5;
			this.radioButton17.TabStop = true;
			this.radioButton17.Text = "C言語配列(LE)";
			this.radioButton17.UseVisualStyleBackColor = true;
			//radioButton14
			this.radioButton14.AutoSize = true;
			this.radioButton14.Location = new Point(100, 23);
			this.radioButton14.Name = "radioButton14";
			this.radioButton14.Size = new Size(72, 21);
			this.radioButton14.TabIndex = 1;
			this.radioButton14.TabStop = true;
			this.radioButton14.Text = "2進数";
			this.radioButton14.UseVisualStyleBackColor = true;
			//radioButton13
			this.radioButton13.AutoSize = true;
			this.radioButton13.Location = new Point(506, 47);
			this.radioButton13.Name = "radioButton13";
			this.radioButton13.Size = new Size(103, 21);
			this.radioButton13.TabIndex = 7;
			this.radioButton13.TabStop = true;
			this.radioButton13.Text = "ASCII文字";
			this.radioButton13.UseVisualStyleBackColor = true;
			//radioButton15
			this.radioButton15.AutoSize = true;
			this.radioButton15.Location = new Point(423, 45);
			this.radioButton15.Name = "radioButton15";
			this.radioButton15.Size = new Size(114, 21);
			this.radioButton15.TabIndex = 12;
			this.radioButton15.TabStop = true;
			this.radioButton15.Text = "最大公約数";
			this.radioButton15.UseVisualStyleBackColor = true;
			//button5
			this.button5.Location = new Point(8, 124);
			this.button5.Name = "button5";
			this.button5.Size = new Size(118, 29);
			this.button5.TabIndex = 4;
			this.button5.Text = "上下交換";
			this.button5.UseVisualStyleBackColor = true;
			this.button5.Click += new System.EventHandler(this.button5_Click);
			//radioButton16
			this.radioButton16.AutoSize = true;
			this.radioButton16.Location = new Point(334, 46);
			this.radioButton16.Name = "radioButton16";
			this.radioButton16.Size = new Size(80, 21);
			this.radioButton16.TabIndex = 11;
			this.radioButton16.TabStop = true;
			this.radioButton16.Text = "平方根";
			this.radioButton16.UseVisualStyleBackColor = true;
			this.radioButton16.CheckedChanged += new EventHandler(this.radioButton16_CheckedChanged);
			//comboBox1
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.Font = new Font("ＭＳ ゴシック", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new Point(15, 30);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(236, 27);
			this.comboBox1.TabIndex = 0;
			//comboBox2
			this.comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox2.Font = new Font("ＭＳ ゴシック", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.comboBox2.FormattingEnabled = true;
			this.comboBox2.Location = new Point(9, 14);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new Size(118, 27);
			this.comboBox2.TabIndex = 0;
			//comboBox3
			this.comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox3.Font = new Font("ＭＳ ゴシック", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.comboBox3.FormattingEnabled = true;
			this.comboBox3.Location = new Point(9, 205);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new Size(118, 27);
			this.comboBox3.TabIndex = 8;
			//radioButton4
			this.radioButton4.AutoSize = true;
			this.radioButton4.Checked = true;
			this.radioButton4.Location = new Point(11, 21);
			this.radioButton4.Name = "radioButton4";
			this.radioButton4.Size = new Size(46, 21);
			this.radioButton4.TabIndex = 0;
			this.radioButton4.TabStop = true;
			this.radioButton4.Text = "＋";
			this.radioButton4.UseVisualStyleBackColor = true;
			//radioButton5
			this.radioButton5.AutoSize = true;
			this.radioButton5.Location = new Point(91, 21);
			this.radioButton5.Name = "radioButton5";
			this.radioButton5.Size = new Size(46, 21);
			this.radioButton5.TabIndex = 1;
			this.radioButton5.Text = "－";
			this.radioButton5.UseVisualStyleBackColor = true;
			//radioButton6
			this.radioButton6.AutoSize = true;
			this.radioButton6.Location = new Point(171, 21);
			this.radioButton6.Name = "radioButton6";
			this.radioButton6.Size = new Size(46, 21);
			this.radioButton6.TabIndex = 2;
			this.radioButton6.Text = "×";
			this.radioButton6.UseVisualStyleBackColor = true;
			//radioButton7
			this.radioButton7.AutoSize = true;
			this.radioButton7.Location = new Point(251, 21);
			this.radioButton7.Name = "radioButton7";
			this.radioButton7.Size = new Size(46, 21);
			this.radioButton7.TabIndex = 3;
			this.radioButton7.Text = "÷";
			this.radioButton7.UseVisualStyleBackColor = true;
			//radioButton8
			this.radioButton8.AutoSize = true;
			this.radioButton8.Location = new Point(334, 21);
			this.radioButton8.Name = "radioButton8";
			this.radioButton8.Size = new Size(63, 21);
			this.radioButton8.TabIndex = 4;
			this.radioButton8.Text = "剰余";
			this.radioButton8.UseVisualStyleBackColor = true;
			//checkBox1
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(9, 702);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(81, 21);
			this.checkBox1.TabIndex = 23;
			this.checkBox1.Text = "最前面";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			//button6
			this.button6.Location = new Point(8, 160);
			this.button6.Name = "button6";
			this.button6.Size = new Size(118, 29);
			this.button6.TabIndex = 5;
			this.button6.Text = "上下クリア";
			this.button6.UseVisualStyleBackColor = true;
			this.button6.Click += new System.EventHandler(this.button6_Click);
			//button7
			this.button7.Location = new Point(8, 507);
			this.button7.Name = "button7";
			this.button7.Size = new Size(118, 29);
			this.button7.TabIndex = 18;
			this.button7.Text = "クイックセーブ";
			this.button7.UseVisualStyleBackColor = true;
			this.button7.Click += new System.EventHandler(this.button7_Click);
			//button8
			this.button8.Location = new Point(8, 544);
			this.button8.Name = "button8";
			this.button8.Size = new Size(118, 29);
			this.button8.TabIndex = 19;
			this.button8.Text = "クイックロード";
			this.button8.UseVisualStyleBackColor = true;
			this.button8.Click += new System.EventHandler(this.button8_Click);
			//groupBox2
			this.groupBox2.Controls.Add(this.comboBox1);
			this.groupBox2.Location = new Point(785, 119);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(264, 74);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "除算/平方根用 入力値補正";
			//button9
			this.button9.Location = new Point(8, 629);
			this.button9.Name = "button9";
			this.button9.Size = new Size(118, 29);
			this.button9.TabIndex = 21;
			this.button9.Text = "UMEC起動";
			this.button9.UseVisualStyleBackColor = true;
			this.button9.Click += new System.EventHandler(this.button9_Click);
			//textBox4
			this.textBox4.Font = new Font("ＭＳ ゴシック", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.textBox4.Location = new Point(785, 369);
			this.textBox4.Name = "textBox4";
			this.textBox4.ReadOnly = true;
			this.textBox4.Size = new Size(264, 26);
			this.textBox4.TabIndex = 14;
			this.textBox4.TextAlign = HorizontalAlignment.Right;
			//button10
			this.button10.Location = new Point(9, 77);
			this.button10.Name = "button10";
			this.button10.Size = new Size(118, 29);
			this.button10.TabIndex = 2;
			this.button10.Text = "入力整形";
			this.button10.UseVisualStyleBackColor = true;
			this.button10.Click += new System.EventHandler(this.button10_Click);
			//button11
			this.button11.Location = new Point(9, 268);
			this.button11.Name = "button11";
			this.button11.Size = new Size(118, 29);
			this.button11.TabIndex = 10;
			this.button11.Text = "入力整形";
			this.button11.UseVisualStyleBackColor = true;
			this.button11.Click += new System.EventHandler(this.button11_Click);
			//groupBox3
			this.groupBox3.Controls.Add(this.textBox5);
			this.groupBox3.Controls.Add(this.radioButton19);
			this.groupBox3.Controls.Add(this.radioButton16);
			this.groupBox3.Controls.Add(this.radioButton15);
			this.groupBox3.Controls.Add(this.radioButton12);
			this.groupBox3.Controls.Add(this.radioButton11);
			this.groupBox3.Controls.Add(this.radioButton10);
			this.groupBox3.Controls.Add(this.radioButton9);
			this.groupBox3.Controls.Add(this.radioButton8);
			this.groupBox3.Controls.Add(this.radioButton7);
			this.groupBox3.Controls.Add(this.radioButton6);
			this.groupBox3.Controls.Add(this.radioButton5);
			this.groupBox3.Controls.Add(this.radioButton4);
			this.groupBox3.Location = new Point(136, 119);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(619, 74);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "演算方式";
			//textBox5
			this.textBox5.Enabled = false;
			this.textBox5.Font = new Font("ＭＳ ゴシック", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.textBox5.Location = new Point(517, 19);
			this.textBox5.Name = "textBox5";
			this.textBox5.Size = new Size(82, 27);
			this.textBox5.TabIndex = 6;
			//radioButton19
			this.radioButton19.AutoSize = true;
			this.radioButton19.Location = new Point(423, 21);
			this.radioButton19.Name = "radioButton19";
			this.radioButton19.Size = new Size(90, 21);
			this.radioButton19.TabIndex = 5;
			this.radioButton19.TabStop = true;
			this.radioButton19.Text = "べき剰余";
			this.radioButton19.UseVisualStyleBackColor = true;
			this.radioButton19.CheckedChanged += new System.EventHandler(this.radioButton19_CheckedChanged);
			//button12
			this.button12.Location = new Point(9, 470);
			this.button12.Name = "button12";
			this.button12.Size = new Size(118, 29);
			this.button12.TabIndex = 17;
			this.button12.Text = "文字列逆転";
			this.button12.UseVisualStyleBackColor = true;
			this.button12.Click += new System.EventHandler(this.button12_Click);
			//button13
			this.button13.Location = new Point(9, 433);
			this.button13.Name = "button13";
			this.button13.Size = new Size(118, 29);
			this.button13.TabIndex = 16;
			this.button13.Text = "クリア";
			this.button13.UseVisualStyleBackColor = true;
			this.button13.Click += new System.EventHandler(this.button13_Click);
			//button14
			this.button14.Location = new Point(8, 664);
			this.button14.Name = "button14";
			this.button14.Size = new Size(118, 29);
			this.button14.TabIndex = 22;
			this.button14.Text = "バージョン情報";
			this.button14.UseVisualStyleBackColor = true;
			this.button14.Click += new System.EventHandler(this.button14_Click);
			//button15
			this.button15.Location = new Point(8, 581);
			this.button15.Name = "button15";
			this.button15.Size = new Size(118, 29);
			this.button15.TabIndex = 20;
			this.button15.Text = "16進保存";
			this.button15.UseVisualStyleBackColor = true;
			this.button15.Click += new System.EventHandler(this.button15_Click);
			//Form1
			this.AutoScaleDimensions = new SizeF(9F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1059, 730);
			this.Controls.Add(this.button15);
			this.Controls.Add(this.button14);
			this.Controls.Add(this.button13);
			this.Controls.Add(this.button12);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.button11);
			this.Controls.Add(this.button10);
			this.Controls.Add(this.textBox4);
			this.Controls.Add(this.button9);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.button8);
			this.Controls.Add(this.button7);
			this.Controls.Add(this.button6);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.comboBox3);
			this.Controls.Add(this.comboBox2);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.textBox3);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.textBox1);
			this.Font = new Font("MS UI Gothic", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new Padding(4, 3, 4, 3);
			this.Name = "Form1";
			this.SizeGripStyle = SizeGripStyle.Show;
			this.Text = "すっごく大きな整数の四則演算と論理演算と進数変換 UMECappend   for うさみみハリケーン";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
