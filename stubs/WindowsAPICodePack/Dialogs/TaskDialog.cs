// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.TaskDialog: shows the same content as a Windows
// Forms message box, with the same buttons, icon, owner and result.
using System;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    [Flags]
    public enum TaskDialogStandardButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4
    }

    public enum TaskDialogStandardIcon
    {
        None = 0,
        Error,
        Warning,
        Information
    }

    public enum TaskDialogStartupLocation
    {
        CenterOwner
    }

    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4
    }

    public class TaskDialog : IDisposable
    {
        public TaskDialogStandardButtons StandardButtons { get; set; }
        public string InstructionText { get; set; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public IntPtr OwnerWindowHandle { get; set; }
        public TaskDialogStandardIcon Icon { get; set; }
        // A message box is always centred on its owner and can always be closed with Esc.
        public TaskDialogStartupLocation StartupLocation { get; set; }
        public bool Cancelable { get; set; }
        public TaskDialogStandardIcon FooterIcon { get; set; }
        public string FooterText { get; set; }

        /// <summary>
        /// Shows the dialog modally: the instruction, the text and the footer one below the other.
        /// </summary>
        public TaskDialogResult Show()
        {
            StringBuilder body = new StringBuilder();
            foreach (string part in new[] { this.InstructionText, this.Text, this.FooterText })
            {
                if (string.IsNullOrEmpty(part)) continue;
                if (body.Length > 0) body.Append("\n\n");
                body.Append(part);
            }

            MessageBoxButtons buttons = (this.StandardButtons & (TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No)) != 0
                ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon icon = this.Icon == TaskDialogStandardIcon.Error ? MessageBoxIcon.Error
                : this.Icon == TaskDialogStandardIcon.Warning ? MessageBoxIcon.Warning
                : this.Icon == TaskDialogStandardIcon.Information ? MessageBoxIcon.Information
                : MessageBoxIcon.None;
            IWin32Window owner = this.OwnerWindowHandle == IntPtr.Zero ? null : new OwnerHandle(this.OwnerWindowHandle);

            DialogResult result = MessageBox.Show(owner, body.ToString(), this.Caption ?? string.Empty, buttons, icon);
            return result == DialogResult.Yes ? TaskDialogResult.Yes
                : result == DialogResult.No ? TaskDialogResult.No
                : TaskDialogResult.Ok;
        }

        // The message box holds nothing once it has closed, so there is nothing to release.
        public void Dispose() { }

        private class OwnerHandle : IWin32Window
        {
            public OwnerHandle(IntPtr handle) { this.Handle = handle; }
            public IntPtr Handle { get; private set; }
        }
    }
}
