// Stand-in for Microsoft.WindowsAPICodePack.Dialogs' common file dialogs: the framework's open and
// save dialogs (WPF) and folder browser (Windows Forms) with the same settings and result.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public enum FileDialogAddPlaceLocation
    {
        Bottom = 0
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string name, string extensions)
        {
            this.DisplayName = name;
            // Extensions stays one string here, with commas turned to semicolons, unlike the
            // library, where Extensions is a collection of separate extensions.
            this.Extensions = extensions.Replace(',', ';');
        }

        public string DisplayName { get; private set; }
        public string Extensions { get; private set; }
    }

    public abstract class CommonFileDialog
    {
        private readonly Collection<string> places = new Collection<string>();

        public string Title { get; set; }
        public string DefaultDirectory { get; set; }
        public string InitialDirectory { get; set; }
        public string DefaultFileName { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();
        /// <summary>
        /// The chosen file or folder once ShowDialog has returned Ok.
        /// </summary>
        public string FileName { get; protected set; }

        /// <summary>
        /// Adds a folder to the places listed beside the dialog (after the usual ones).
        /// </summary>
        public void AddPlace(string path, FileDialogAddPlaceLocation location)
        {
            // The location argument is ignored in this stub; the library puts the folder at the
            // top or bottom of the places list as asked.
            this.places.Add(path);
        }

        public CommonFileDialogResult ShowDialog(Window window)
        {
            return this.Run(window) ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        protected abstract bool Run(Window owner);

        protected string StartDirectory
        {
            get { return string.IsNullOrEmpty(this.InitialDirectory) ? this.DefaultDirectory : this.InitialDirectory; }
        }

        /// <summary>
        /// Runs a WPF open or save dialog with this dialog's settings and keeps the chosen file.
        /// </summary>
        protected bool RunFileDialog(Microsoft.Win32.FileDialog dialog, Window owner)
        {
            dialog.Title = this.Title;
            dialog.InitialDirectory = this.StartDirectory;
            dialog.FileName = this.DefaultFileName ?? string.Empty;
            dialog.Filter = string.Join("|", this.Filters.Select(f => f.DisplayName + " (" + f.Extensions + ")|" + f.Extensions));
            foreach (string place in this.places)
            {
                dialog.CustomPlaces.Add(new Microsoft.Win32.FileDialogCustomPlace(place));
            }
            if (dialog.ShowDialog(owner) != true) return false;
            this.FileName = dialog.FileName;
            return true;
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool Multiselect { get; set; }
        public bool IsFolderPicker { get; set; }

        protected override bool Run(Window owner)
        {
            if (!this.IsFolderPicker)
            {
                return this.RunFileDialog(new Microsoft.Win32.OpenFileDialog { Multiselect = this.Multiselect }, owner);
            }
            // Folder picking uses the Windows Forms folder browser here, unlike the library, which
            // shows the common item dialog in folder mode.
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = this.Title;
                dialog.SelectedPath = this.StartDirectory ?? string.Empty;
                System.Windows.Forms.NativeWindow ownerWindow = new System.Windows.Forms.NativeWindow();
                ownerWindow.AssignHandle(new WindowInteropHelper(owner).Handle);
                try
                {
                    if (dialog.ShowDialog(ownerWindow) != System.Windows.Forms.DialogResult.OK) return false;
                }
                finally
                {
                    ownerWindow.ReleaseHandle();
                }
                this.FileName = dialog.SelectedPath;
                return true;
            }
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        public bool OverwritePrompt { get; set; }

        protected override bool Run(Window owner)
        {
            return this.RunFileDialog(new Microsoft.Win32.SaveFileDialog { OverwritePrompt = this.OverwritePrompt }, owner);
        }
    }
}
