/*
 * Public fields that hold settings with default values: window state, position and size, last
 * path, window title, the filter button label, an extension list for the text-only filter, a
 * compare-tool path and a thumbnail flag.
 */
namespace ExplorerNet
{
    /// <summary>
    /// XmlData.xml の各属性ごとに値を格納するためのクラスです
    /// </summary>
    public class XmlData
    {
        /// <summary>
        /// Has no initializer, so it defaults to WindowState.Normal.
        /// </summary>
        public System.Windows.WindowState WindowState;
        public int Left = 200;
        public int Top = 200;
        public int Width = 1186;
        public int Height = 734;
        public string LastPath = string.Empty;
        public string WinTitle = "Portable Explorer";
        public string FilterButton = "テキストファイルのみ表示";
        /// <summary>
        /// Each extension keeps its own leading dot and none has a separator, for example
        /// ".txt.ini".
        /// </summary>
        public string FilterExt = ".txt.ini.inf.reg.html.htm.css.xml.md.cpp.c.h.hpp.cs.xaml.rc.cmake.mac.config.bat.vbs.ps1.csv.log";
        public string CompareToolPath = string.Empty;
        public int ShowThumbnail = 1;
    }
}
