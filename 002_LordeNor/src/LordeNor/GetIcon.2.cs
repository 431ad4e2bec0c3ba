using System.Runtime.InteropServices;

namespace LordeNor
{
    public partial class GetIcon
    {
        /// <summary>
        /// パスからL_icoを取る
        /// </summary>
        /// <param name="strPath">取りたいアイコンのパス</param>
        /// <returns>L_ico</returns>
        public static System.Drawing.Icon GetIconFromPathBig(string strPath)
        {
            SHFILEINFO info = new SHFILEINFO();
            const uint SHGFI_ICON = 0x100;
            const uint SHGFI_LARGEICON = 0x0;    // 'Large icon

            uint flags = SHGFI_ICON | SHGFI_LARGEICON;
            
            // The return value is not checked. If SHGetFileInfo fails, hIcon stays zero and
            // Icon.FromHandle throws from System.Drawing, which the caller turns into a restart.
            SHGetFileInfo(strPath, 0, ref info, (uint)Marshal.SizeOf(info), flags);
            // The clone keeps the image after the shell-owned handle is destroyed on the next
            // line.
            System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(info.hIcon).Clone();
            try
            {
                DestroyIcon(info.hIcon);
            }
            catch { ;}
            return icon;
        }

        /// <summary>
        /// パスからS_icoを取る
        /// </summary>
        /// <param name="strPath">取りたいアイコンのパス</param>
        /// <returns>S_ico</returns>
        public static System.Drawing.Icon GetIconFromPath(string strPath)
        {
            SHFILEINFO info = new SHFILEINFO();
            const uint SHGFI_ICON = 0x100;
            // SHGFI_SMALLICON asks for the small icon size. It is otherwise identical to
            // GetIconFromPathBig.
            const uint SHGFI_SMALLICON = 0x1;    // 'Small icon

            uint flags = SHGFI_ICON | SHGFI_SMALLICON;
            SHGetFileInfo(strPath, 0, ref info, (uint)Marshal.SizeOf(info), flags);
            System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(info.hIcon).Clone();
            try
            {
                DestroyIcon(info.hIcon);
            }
            catch { ; }
            return icon;
        }
    }
}
