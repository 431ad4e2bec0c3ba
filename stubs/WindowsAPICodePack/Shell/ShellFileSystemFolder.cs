// Stand-in for Microsoft.WindowsAPICodePack.Shell's file-system folder: the entries directly in a
// folder, read through System.IO, with their path and name.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public enum DisplayNameType
    {
        Default,
        FileSystemPath
    }

    public class ShellObject
    {
        internal ShellObject(string path)
        {
            this.ParsingName = path;
        }

        /// <summary>
        /// The full path.
        /// </summary>
        public string ParsingName { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(this.ParsingName); }
        }

        /// <summary>
        /// FileSystemPath gives the full path; Default gives the name.
        /// </summary>
        public string GetDisplayName(DisplayNameType type)
        {
            return type == DisplayNameType.FileSystemPath ? this.ParsingName : this.Name;
        }
    }

    /// <summary>
    /// The files and subfolders directly in a folder, read when enumerated.
    /// </summary>
    public class ShellFileSystemFolder : IEnumerable<ShellObject>
    {
        private readonly string path;

        private ShellFileSystemFolder(string path)
        {
            this.path = path;
        }

        public static ShellFileSystemFolder FromFolderPath(string path)
        {
            return new ShellFileSystemFolder(Path.GetFullPath(path));
        }

        public IEnumerator<ShellObject> GetEnumerator()
        {
            foreach (string entry in Directory.EnumerateFileSystemEntries(this.path))
            {
                yield return new ShellObject(entry);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
