using System;
using System.Drawing;
using System.Windows.Forms;

namespace LordeNor
{
    /// <summary>
    /// アイコン一覧: shows every icon held in a file (exe, dll, cpl, ico, ...) with its number.
    /// OK or a double click closes it with DialogResult.OK and MyProp set to the chosen number.
    /// </summary>
    public class IconListForm : Form
    {
        private readonly ListView listView1 = new ListView();
        private readonly ImageList imageList1 = new ImageList();

        /// <summary>
        /// The chosen icon number as text; "" when none is selected.
        /// </summary>
        public string MyProp { get; private set; } = "";

        public IconListForm(string filePath)
        {
            Text = "アイコン一覧 - " + System.IO.Path.GetFileName(filePath);
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            ShowInTaskbar = false;

            imageList1.ImageSize = new Size(32, 32);
            imageList1.ColorDepth = ColorDepth.Depth32Bit;
            listView1.Dock = DockStyle.Fill;
            listView1.MultiSelect = false;
            listView1.HideSelection = false;
            listView1.View = View.LargeIcon;
            listView1.LargeImageList = imageList1;
            listView1.DoubleClick += (s, e) => Choose();

            Button btnOk = new Button { Text = "OK", Width = 80 };
            Button btnCancel = new Button { Text = "キャンセル", Width = 80, DialogResult = DialogResult.Cancel };
            btnOk.Click += (s, e) => Choose();
            FlowLayoutPanel buttons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
                Padding = new Padding(4)
            };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            Controls.Add(listView1);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            LoadIcons(filePath);
        }

        private void LoadIcons(string filePath)
        {
            // An index of -1 with no arrays asks for the number of icons in the file.
            int count = GetIcon.ExtractIconEx(filePath, -1, null, null, 0);
            IntPtr[] hIcon = new IntPtr[1];
            for (int i = 0; i < count; i++)
            {
                if (GetIcon.ExtractIconEx(filePath, i, hIcon, null, 1) == 0 || hIcon[0] == IntPtr.Zero)
                {
                    continue;
                }
                try
                {
                    imageList1.Images.Add(Icon.FromHandle(hIcon[0]).ToBitmap());
                }
                finally
                {
                    GetIcon.DestroyIcon(hIcon[0]);
                }
                listView1.Items.Add(new ListViewItem(i.ToString(), imageList1.Images.Count - 1));
            }
            if (listView1.Items.Count != 0)
            {
                listView1.Items[0].Selected = true;
            }
        }

        private void Choose()
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }
            MyProp = listView1.SelectedItems[0].Text;
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                imageList1.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
