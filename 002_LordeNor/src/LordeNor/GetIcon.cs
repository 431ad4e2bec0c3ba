/*
 * Produces a small or large icon for a launcher entry, which may be a file, a folder, a shortcut,
 * a URL or a reserved name. GetIconFromPath and GetIconFromPathBig run the same chain of checks.
 * Reserved names and URL or UWP prefixes map to fixed icon indexes in system DLLs. Anything else
 * is checked as a folder, then resolved through GetRealPath, then tried in turn as a missing
 * target, a .lnk shortcut (through GetLNKicon), the file's own first icon, the shell's file-info
 * icon, the associated icon and a generic shell32 icon. Each native handle is copied into a
 * managed Icon with Clone and then freed with DestroyIcon, and GetRealPath changes the process
 * current directory as a side effect.
 */
using Microsoft.Win32;
using System;
using System.Timers;
using System.IO;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Reflection;
using static LordeNor.GetIcon;

namespace LordeNor
{
    partial class GetIcon
    {
        //获取大图标要用到的API 函数
        [DllImport("Shell32.dll")]
        public static extern int ExtractIconEx(
            string libName,
            int iconIndex,
            IntPtr[] largeIcon,
            IntPtr[] smallIcon,
            int nIcons);

        /// <summary>
        /// Frees a native icon handle; needed because Icon.FromHandle does not take ownership of
        /// the handle it wraps.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Fills an SHFILEINFO for a path; when SHGFI_ICON is in the flags, its handle field
        /// receives an icon handle that the caller must free with DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string path, uint fattrs, ref SHFILEINFO sfi, uint size, uint flags);
        public const UInt32 SHGFI_ICON = 0x000000100;    // get icon
        /// <summary>
        /// Zero, so it is the default size: passing SHGFI_ICON alone yields the large icon, as
        /// GetIconFromPathBig does.
        /// </summary>
        public const UInt32 SHGFI_LARGEICON = 0x000000000;    // get large icon
        public const UInt32 SHGFI_SMALLICON = 0x000000001;    // get small icon

        #region 获取文件关联的小图标

        /// <summary>
        /// パスからS_icoを取る
        /// 获取文件関連付けアイコン,如果失败则返回空
        /// </summary>
        /// <param name="filePath">取りたいアイコンのパス</param>
        /// <returns>S_ico</returns>
        public static System.Drawing.Icon GetIconFromPath(string filePath)
        {
            // One icon is requested per call, so only hIcon[0] is ever filled; here the array is
            // passed as the small-icon argument of ExtractIconEx, with null for the large one.
            int MaxIconCount = 1;//获取图标数量
            IntPtr[] hIcon = new IntPtr[MaxIconCount];
            System.Drawing.Icon hresult = null;

            // Reserved entry names are matched exactly and case-sensitively before any file-system
            // lookup, so they never reach GetRealPath; each maps to a fixed icon index in
            // shell32.dll or imageres.dll.
            if (filePath == "SolsavikLaunchSetting")
            {
                ExtractIconEx("shell32.dll", 71, null, hIcon, MaxIconCount);//获取图标
                // Clone makes a managed copy, so the native handle can be destroyed right after
                // without invalidating the returned Icon.
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath == "SolsavikLaunch_Sleep")
            {
                ExtractIconEx("shell32.dll", 265, null, hIcon, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath == "SolsavikLaunch_MonitorOff")
            {
                ExtractIconEx("imageres.dll", 96, null, hIcon, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            // Both desktop entries share one icon.
            if (filePath == "SolsavikLaunch_HideDesktop" || filePath == "SolsavikLaunch_ShowDesktop")
            {
                ExtractIconEx("shell32.dll", 34, null, hIcon, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath.ToLower().StartsWith("http:") || filePath.ToLower().StartsWith("https:"))
            {
                ExtractIconEx("shell32.dll", 13, null, hIcon, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            // Entries with this prefix are not file paths, so they get a fixed icon instead of
            // going through path resolution.
            if (filePath.StartsWith("UWP:"))
            {
                ExtractIconEx("shell32.dll", 2, null, hIcon, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            // Compared as a literal, unexpanded string: only this exact spelling takes the special
            // case, and an already expanded path to the same program falls through to the general
            // lookup.
            if (filePath == @"%SystemRoot%\System32\shutdown.exe")
            {
                ExtractIconEx("shell32.dll", 27, null, hIcon, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }

            // Any exception from here on is swallowed, so the method returns whatever hresult
            // holds at that moment, which is null if nothing was produced yet.
            try
            {
                // The raw path is tried as a folder first; this branch does not return early, but
                // nothing follows it except the final return.
                if (Directory.Exists(filePath))
                {
                    //文件夹 用文件夹图标
                    ExtractIconEx("shell32.dll", 4, null, hIcon, MaxIconCount);//获取图标
                    hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                    try
                    {
                        DestroyIcon(hIcon[0]);//释放句柄
                    }
                    catch
                    {
                    }
                }
                else
                {
                    string pathvar = filePath;
                    // Relative paths, %VAR% tokens and bare program names are turned into a full
                    // path before the existence checks; a folder found only after resolution still
                    // gets the folder icon.
                    pathvar = GetRealPath(pathvar);
                    if (System.IO.Directory.Exists(pathvar))
                    {
                        //文件夹 用文件夹图标
                        ExtractIconEx("shell32.dll", 4, null, hIcon, MaxIconCount);//获取图标
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄

                        }
                        catch
                        {
                        }
                        return hresult;
                    }
                    // A path that resolves to neither a folder nor a file gets the fixed
                    // missing-target icon and stops here, so the extraction steps below only ever
                    // see existing files.
                    if (!System.IO.File.Exists(pathvar))
                    {
                        //链接文件不存在 用错误图标
                        ExtractIconEx("shell32.dll", 77, null, hIcon, MaxIconCount);//获取图标
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄

                        }
                        catch
                        {
                        }
                        return hresult;
                    }
                    // A shortcut is asked for its own configured icon first; a null from
                    // GetLNKicon (no target path, or an error) falls through, and the .lnk file
                    // itself is then treated like any other file.
                    if (System.IO.Path.GetExtension(pathvar).ToLower() == ".lnk")
                    {
                        hresult = GetLNKicon(pathvar, true);
                        if (hresult != null)
                            return hresult;
                    }
                    // ExtractIconEx returns the number of icons it extracted; 0 means the file has
                    // no embedded icon at index 0 (for example a plain text file), so the shell's
                    // per-type icon is fetched instead.
                    int a = ExtractIconEx(pathvar, 0, null, hIcon, MaxIconCount);//获取图标
                    if (a != 0)
                    {
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        SHFILEINFO fileinfo = new SHFILEINFO();
                        // SHGFI_SMALLICON selects the small size, and the handle comes back in
                        // fileinfo.handle.
                        SHGetFileInfo(pathvar, 0, ref fileinfo,
                                                (uint)Marshal.SizeOf(fileinfo),
                                                GetIcon.SHGFI_ICON | GetIcon.SHGFI_SMALLICON);
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(fileinfo.handle).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(fileinfo.handle);//释放句柄
                        }
                        catch
                        {
                        }
                    }
                    // If hresult is still null, ExtractAssociatedIcon is tried next, and the
                    // generic icon at shell32.dll index 0 is the last resort.
                    if (hresult == null)
                    {
                        hresult = System.Drawing.Icon.ExtractAssociatedIcon(pathvar);
                    }
                    if (hresult == null)
                    {
                        ExtractIconEx("shell32.dll", 0, null, hIcon, MaxIconCount);//获取图标
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄
                        }
                        catch
                        {
                        }
                    }
                }

            }
            catch (System.Exception)
            {
            }
            return hresult;

        }



        /// <summary>
        /// Searches each directory in the process Path variable, in list order, for cmdpath and
        /// returns the first combination that exists as a file; if none matches, cmdpath comes back
        /// unchanged. Example: with Path "C:\A;C:\B" and tool.exe present only in C:\B, the result
        /// is "C:\B\tool.exe".
        /// </summary>
        private static string getEnvPath(string cmdpath)
        {
            string curenv = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Process);
            // Empty entries from doubled or trailing semicolons combine to just cmdpath, so a file
            // relative to the current directory can also match.
            String[] curlibpaths = curenv.Split(';');
            foreach (string circlepath in curlibpaths)
            {
                if (System.IO.File.Exists(System.IO.Path.Combine(circlepath, cmdpath)))
                {
                    return System.IO.Path.Combine(circlepath, cmdpath);
                }
            }
            return cmdpath;
        }
        /// <summary>
        /// Turns a stored entry path into an absolute path. It first sets the process current
        /// directory to the folder of the executing assembly, so every later relative resolution,
        /// here and elsewhere in the process, is based on the program folder.
        /// </summary>
        private static string GetRealPath(string tmppath)
        {

            //设置当前目录为程序所在文件夹
            Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Rooted paths are only normalised by GetFullPath, so "C:\x\..\y.exe" becomes
            // "C:\y.exe"; any %VAR% tokens in them are not expanded.
            if (System.IO.Path.IsPathRooted(tmppath))
            {
                tmppath = System.IO.Path.GetFullPath(tmppath);
            }
            else
            {

                // Each %NAME% token is replaced by its expansion; ExpandEnvironmentVariables
                // leaves an unknown variable as written, so such a token stays in the path.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(%[^%]+%)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                System.Text.RegularExpressions.MatchCollection mc = r.Matches(tmppath);
                foreach (System.Text.RegularExpressions.Match match in mc)
                {
                    tmppath = tmppath.Replace(match.Groups[1].Value, Environment.ExpandEnvironmentVariables(match.Groups[1].Value));
                }
                // After expansion the path is looked up in the Path directories and only then made
                // absolute; a name found nowhere resolves against the program folder set above.
                tmppath = getEnvPath(tmppath);
                tmppath = System.IO.Path.GetFullPath(tmppath);
            }
            return tmppath;
        }

        #endregion



        #region 获取文件关联的大图标
        /// <summary>
        /// パスからL_icoを取る
        /// 获取文件関連付けアイコン,如果失败则返回空
        /// </summary>
        /// <param name="filePath">取りたいアイコンのパス</param>
        /// <returns>L_ico</returns>
        public static System.Drawing.Icon GetIconFromPathBig(string filePath)
        {
            // Mirrors GetIconFromPath step for step, but passes the handle array as the large-icon
            // argument of ExtractIconEx and calls GetLNKicon with IsSmall false; only hIcon[0] is
            // ever filled.
            int MaxIconCount = 1;//获取图标数量
            IntPtr[] hIcon = new IntPtr[10];
            System.Drawing.Icon hresult = null;

            if (filePath == "SolsavikLaunchSetting")
            {
                ExtractIconEx("shell32.dll", 71, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath == "SolsavikLaunch_Sleep")
            {
                ExtractIconEx("shell32.dll", 265, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath == "SolsavikLaunch_MonitorOff")
            {
                ExtractIconEx("imageres.dll", 96, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath == "SolsavikLaunch_HideDesktop" || filePath == "SolsavikLaunch_ShowDesktop")
            {
                ExtractIconEx("shell32.dll", 34, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath.ToLower().StartsWith("http:") || filePath.ToLower().StartsWith("https:"))
            {
                ExtractIconEx("shell32.dll", 13, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath.StartsWith("UWP:"))
            {
                ExtractIconEx("shell32.dll", 2, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            if (filePath == @"%SystemRoot%\System32\shutdown.exe")
            {
                ExtractIconEx("shell32.dll", 27, hIcon, null, MaxIconCount);//获取图标
                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                try
                {
                    DestroyIcon(hIcon[0]);//释放句柄
                }
                catch
                {
                }
                return hresult;
            }
            try
            {
                if (Directory.Exists(filePath))
                {
                    //文件夹 用文件夹图标
                    ExtractIconEx("shell32.dll", 4, hIcon, null, MaxIconCount);//获取图标
                    hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                    try
                    {
                        DestroyIcon(hIcon[0]);//释放句柄
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Same order as the small variant: resolved folder, missing target, shortcut,
                    // embedded icon, shell icon, associated icon, then the generic icon.
                    string pathvar = filePath;
                    pathvar = GetRealPath(pathvar);
                    if (System.IO.Directory.Exists(pathvar))
                    {
                        //文件夹 用文件夹图标
                        ExtractIconEx("shell32.dll", 4, hIcon, null, MaxIconCount);//获取图标
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄

                        }
                        catch
                        {
                        }
                        return hresult;
                    }
                    if (!System.IO.File.Exists(pathvar))
                    {
                        //链接文件不存在 用错误图标
                        ExtractIconEx("shell32.dll", 77, hIcon, null, MaxIconCount);//获取图标
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄

                        }
                        catch
                        {
                        }
                        return hresult;
                    }
                    if (System.IO.Path.GetExtension(pathvar).ToLower() == ".lnk")
                    {
                        hresult = GetLNKicon(pathvar, false);
                        if (hresult != null)
                            return hresult;
                    }
                    int a = ExtractIconEx(pathvar, 0, hIcon, null, MaxIconCount);//获取图标
                    if (a != 0)
                    {
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        SHFILEINFO fileinfo = new SHFILEINFO();
                        // Without SHGFI_SMALLICON the flags select the large icon, because
                        // SHGFI_LARGEICON is zero.
                        SHGetFileInfo(pathvar, 0, ref fileinfo,
                                                (uint)Marshal.SizeOf(fileinfo),
                                                SHGFI_ICON);

                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(fileinfo.handle).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(fileinfo.handle);//释放句柄
                        }
                        catch
                        {
                        }
                    }
                    if (hresult == null)
                    {
                        hresult = System.Drawing.Icon.ExtractAssociatedIcon(pathvar);
                    }
                    if (hresult == null)
                    {
                        ExtractIconEx("shell32.dll", 0, hIcon, null, MaxIconCount);//获取图标
                        hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                        try
                        {
                            DestroyIcon(hIcon[0]);//释放句柄
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return hresult;

        }
        #endregion

        #region LNK图标
        /// <summary>
        /// Managed layout of the shell's file-information record; the two strings are fixed-size
        /// inline character buffers of 260 and 80 characters, and Marshal.SizeOf of this struct is
        /// passed to SHGetFileInfo as the record size.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr handle;
            public IntPtr index; // icon index
            public uint attr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string display;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string type;
        }
        /// <summary>
        /// Reads a .lnk file through the Windows Script Host COM object model and returns its icon
        /// in the requested size, or null when the shortcut has no target path or anything throws.
        /// IconLocation is split as "file,index": an empty file part means the target's first icon,
        /// two parts select that index in that file, and if neither yields an icon the fixed
        /// missing-target icon is used.
        /// </summary>
        public static Icon GetLNKicon(string lnkpath, bool IsSmall)
        {
            System.Drawing.Icon hresult = null;
            IntPtr[] hIcon = new IntPtr[1];
            IWshRuntimeLibrary.WshShell shell = null;
            IWshRuntimeLibrary.IWshShortcut shortcut = null;
            try
            {

                shell = new IWshRuntimeLibrary.WshShell();
                shortcut = (IWshRuntimeLibrary.IWshShortcut)(shell.CreateShortcut(lnkpath));

                // A shortcut without a target path returns null, so the caller falls back to the
                // icon of the .lnk file itself.
                if (string.IsNullOrEmpty(shortcut.TargetPath))
                {
                    return null;
                }
                else
                {
                    // Example: "C:\app\a.exe,2" splits into "C:\app\a.exe" and "2", so icon 2 of
                    // that file is extracted; ",0" gives an empty first part, so the target's own
                    // first icon is used.
                    string[] url = shortcut.IconLocation.Split(',');
                    if (IsSmall)
                    {

                        if (url[0].Length == 0)
                        {
                            if (ExtractIconEx(shortcut.TargetPath, 0, null, hIcon, 1) != 0)
                            {
                                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                                try
                                {
                                    DestroyIcon(hIcon[0]);//释放句柄
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (url.Length == 2)
                        {
                            // int.Parse throws on a non-numeric index; the catch below turns that
                            // into a null result.
                            ExtractIconEx(url[0], int.Parse(url[1]), null, hIcon, 1);
                            hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                            try
                            {
                                DestroyIcon(hIcon[0]);//释放句柄
                            }
                            catch
                            {
                            }

                        }
                        // Reached with hresult null when the location had another shape, such as a
                        // file without an index, or when the target had no icons.
                        if (hresult == null)
                        {
                            ExtractIconEx("shell32.dll", 77, null, hIcon, 1);
                            hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                            try
                            {
                                DestroyIcon(hIcon[0]);//释放句柄
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        if (url[0].Length == 0)
                        {
                            if (ExtractIconEx(shortcut.TargetPath, 0, hIcon, null, 1) != 0)
                            {
                                hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                                try
                                {
                                    DestroyIcon(hIcon[0]);//释放句柄
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (url.Length == 2)
                        {
                            ExtractIconEx(url[0], int.Parse(url[1]), hIcon, null, 1);
                            hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                            try
                            {
                                DestroyIcon(hIcon[0]);//释放句柄
                            }
                            catch
                            {
                            }

                        }
                        if (hresult == null)
                        {
                            ExtractIconEx("shell32.dll", 77, hIcon, null, 1);
                            hresult = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(hIcon[0]).Clone();//句柄转Icon
                            try
                            {
                                DestroyIcon(hIcon[0]);//释放句柄
                            }
                            catch
                            {
                            }
                        }
                    }


                }
            }
            catch
            {
                // Any COM or parsing failure yields null; the finally block still releases the COM
                // objects before this return takes effect.
                return null;


            }
            finally
            {
                // The COM wrappers are released explicitly, shortcut before shell, so the
                // underlying objects are freed now rather than at garbage collection.
                if (shortcut != null)
                    Marshal.ReleaseComObject(shortcut);
                if (shell != null)
                    Marshal.ReleaseComObject(shell);

            }
            return hresult;

        }
        #endregion
    }
}
