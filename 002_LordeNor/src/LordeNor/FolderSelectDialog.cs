using System.Windows.Forms;

namespace LordeNor
{
    /// <summary>
    /// フォルダー選択ダイアログ: Title is shown above the folder tree, Path is the folder shown
    /// first and, after OK, the chosen folder.
    /// </summary>
    public class FolderSelectDialog
    {
        public string Title { get; set; } = "";

        public string Path { get; set; } = "";

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = Title;
                dlg.ShowNewFolderButton = true;
                if (!string.IsNullOrEmpty(Path) && System.IO.Directory.Exists(Path))
                {
                    dlg.SelectedPath = Path;
                }
                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Path = dlg.SelectedPath;
                }
                return result;
            }
        }
    }
}
