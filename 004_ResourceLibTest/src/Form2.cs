using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ResourceLibTest
{
    /// <summary>
    /// バージョン情報フォーム
    /// </summary>
    public class Form2 : Form
    {
        private Label label1;
        private Button button1;

        public Form2()
        {
            InitializeComponent();
            this.label1.Text = Application.ProductName + Environment.NewLine
                + "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(260, 40);
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new Point(197, 60);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 25);
            this.button1.Text = "OK";
            this.AcceptButton = this.button1;
            this.CancelButton = this.button1;
            this.ClientSize = new Size(284, 97);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "バージョン情報";
            this.ResumeLayout(false);
        }
    }
}
