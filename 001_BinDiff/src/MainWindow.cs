using System;
using System.Windows.Forms;

namespace BinDiff
{
    /// <summary>
    /// 2 つのファイルを比較し、差分を保存ファイル (または textBox1) に書き出すメインフォーム
    /// </summary>
    public partial class MainWindow : Form
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void buttonFile1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                textBoxFile1.Text = openFileDialog1.FileName;
        }

        private void buttonFile2_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                textBoxFile2.Text = openFileDialog1.FileName;
        }

        private void buttonDiffFile_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                textBoxDiffFile.Text = saveFileDialog1.FileName;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            string strError;
            DiffWriter.form = this;
            DiffWriter.BlockSpan = (int)numericUpDownBlockSpan.Value;
            // Start stays disabled until the worker ends: a second run would share its stop flag.
            buttonStart.Enabled = false;
            DiffWriter.ThreadEnded += DiffWriter_ThreadEnded;
            if (!DiffWriter.StartWriteDiff(textBoxFile1.Text, textBoxFile2.Text, textBoxDiffFile.Text, out strError))
            {
                DiffWriter.ThreadEnded -= DiffWriter_ThreadEnded;
                buttonStart.Enabled = true;
                MessageBox.Show(this, strError, "エラーが発生しました", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            DiffWriter.Stop();
        }

        /// <summary>
        /// Raised on the worker thread; Start is re-enabled on the form's own thread.
        /// </summary>
        private void DiffWriter_ThreadEnded()
        {
            DiffWriter.ThreadEnded -= DiffWriter_ThreadEnded;
            // The handle can be destroyed between the check and BeginInvoke when the window closes
            // during a run: a window that is gone is not updated.
            try
            {
                if (IsHandleCreated && !IsDisposed)
                    BeginInvoke(new MethodInvoker(delegate { buttonStart.Enabled = true; }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker is a foreground thread: a running diff is stopped so the process can end,
            // without first showing its partial report in this closing window.
            if (!buttonStart.Enabled)
            {
                checkBox1.Checked = false;
                DiffWriter.Stop();
            }
        }
    }
}
