namespace BinDiff
{
    partial class MainWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFile1 = new System.Windows.Forms.TextBox();
            this.buttonFile1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxFile2 = new System.Windows.Forms.TextBox();
            this.buttonFile2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxDiffFile = new System.Windows.Forms.TextBox();
            this.buttonDiffFile = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownBlockSpan = new System.Windows.Forms.NumericUpDown();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBlockSpan)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "比較元ファイル";
            // 
            // textBoxFile1
            // 
            this.textBoxFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFile1.Location = new System.Drawing.Point(130, 12);
            this.textBoxFile1.Name = "textBoxFile1";
            this.textBoxFile1.Size = new System.Drawing.Size(650, 19);
            this.textBoxFile1.TabIndex = 1;
            // 
            // buttonFile1
            // 
            this.buttonFile1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFile1.Location = new System.Drawing.Point(790, 10);
            this.buttonFile1.Name = "buttonFile1";
            this.buttonFile1.Size = new System.Drawing.Size(78, 23);
            this.buttonFile1.TabIndex = 2;
            this.buttonFile1.Text = "参照";
            this.buttonFile1.UseVisualStyleBackColor = true;
            this.buttonFile1.Click += new System.EventHandler(this.buttonFile1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "比較先ファイル";
            // 
            // textBoxFile2
            // 
            this.textBoxFile2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFile2.Location = new System.Drawing.Point(130, 41);
            this.textBoxFile2.Name = "textBoxFile2";
            this.textBoxFile2.Size = new System.Drawing.Size(650, 19);
            this.textBoxFile2.TabIndex = 4;
            // 
            // buttonFile2
            // 
            this.buttonFile2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFile2.Location = new System.Drawing.Point(790, 39);
            this.buttonFile2.Name = "buttonFile2";
            this.buttonFile2.Size = new System.Drawing.Size(78, 23);
            this.buttonFile2.TabIndex = 5;
            this.buttonFile2.Text = "参照";
            this.buttonFile2.UseVisualStyleBackColor = true;
            this.buttonFile2.Click += new System.EventHandler(this.buttonFile2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "差分保存ファイル";
            // 
            // textBoxDiffFile
            // 
            this.textBoxDiffFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDiffFile.Location = new System.Drawing.Point(130, 70);
            this.textBoxDiffFile.Name = "textBoxDiffFile";
            this.textBoxDiffFile.Size = new System.Drawing.Size(650, 19);
            this.textBoxDiffFile.TabIndex = 7;
            // 
            // buttonDiffFile
            // 
            this.buttonDiffFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDiffFile.Location = new System.Drawing.Point(790, 68);
            this.buttonDiffFile.Name = "buttonDiffFile";
            this.buttonDiffFile.Size = new System.Drawing.Size(78, 23);
            this.buttonDiffFile.TabIndex = 8;
            this.buttonDiffFile.Text = "参照";
            this.buttonDiffFile.UseVisualStyleBackColor = true;
            this.buttonDiffFile.Click += new System.EventHandler(this.buttonDiffFile_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "検索範囲 (バイト)";
            // 
            // numericUpDownBlockSpan
            // 
            // The upper bound keeps nPos2 + BlockSpan in DiffWriter.FindBlock far from int.MaxValue.
            this.numericUpDownBlockSpan.Location = new System.Drawing.Point(130, 101);
            this.numericUpDownBlockSpan.Maximum = new decimal(new int[] {
            1048576,
            0,
            0,
            0});
            this.numericUpDownBlockSpan.Name = "numericUpDownBlockSpan";
            this.numericUpDownBlockSpan.Size = new System.Drawing.Size(100, 19);
            this.numericUpDownBlockSpan.TabIndex = 10;
            this.numericUpDownBlockSpan.Value = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(250, 102);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(132, 16);
            this.checkBox1.TabIndex = 11;
            this.checkBox1.Text = "差分をここに表示する";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.Location = new System.Drawing.Point(706, 97);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(78, 27);
            this.buttonStart.TabIndex = 12;
            this.buttonStart.Text = "開始";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStop.Location = new System.Drawing.Point(790, 97);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(78, 27);
            this.buttonStop.TabIndex = 13;
            this.buttonStop.Text = "停止";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.textBox1.Location = new System.Drawing.Point(12, 132);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(856, 418);
            this.textBox1.TabIndex = 14;
            this.textBox1.WordWrap = false;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(880, 562);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxFile1);
            this.Controls.Add(this.buttonFile1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxFile2);
            this.Controls.Add(this.buttonFile2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxDiffFile);
            this.Controls.Add(this.buttonDiffFile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numericUpDownBlockSpan);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.textBox1);
            this.Name = "MainWindow";
            this.Text = "BinDiff";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBlockSpan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxFile1;
        private System.Windows.Forms.Button buttonFile1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxFile2;
        private System.Windows.Forms.Button buttonFile2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxDiffFile;
        private System.Windows.Forms.Button buttonDiffFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownBlockSpan;
        // DiffWriter reads checkBox1 and writes textBox1 from its worker thread.
        internal System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        internal System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
