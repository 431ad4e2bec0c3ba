/*
 * Keeps a grid of launcher entries, indexed by page, row and column, in memory and in
 * SolsavikLaunch.xml in the executable's folder. The constructor must run first: it creates every
 * Info cell, and Read and Add then change those cells in place. Read loads the window size, the
 * wheel flag and each page's EXE elements into the grid in row-major order. Add replaces one EXE
 * element in the file, saves the file, and copies the same values into the matching cell. Swap and
 * Copy are built from Add calls, so each of them reloads and rewrites the file.
 */
namespace LordeNor
{
    /// <summary>
    /// 実行するプログラムの設定データ
    /// </summary>
    public class SettingData
    {
        /// <summary>
        /// パス他設定プロパティ
        /// </summary>
        private Info[,,] pathInformation;

        /// <summary>
        /// 最大行数
        /// </summary>
        private int maxRow;

        /// <summary>
        /// 最大桁数
        /// </summary>
        private int maxCol;

        /// <summary>
        /// 最大ページ数
        /// </summary>
        private int maxPage;

        /// <summary>
        /// ウィンドウの表示行数
        /// </summary>
        private int curRow = 4;

        /// <summary>
        /// ウィンドウの表示列数
        /// </summary>
        private int curCol = 4;

        /// <summary>
        /// ウィンドウの表示ページ
        /// </summary>
        private int curPage = 1;

        /// <summary>
        /// ホイール接続可否
        /// </summary>
        private bool wheelPresent = true;

        /// <summary>
        /// ホイール接続済みか否か
        /// </summary>
        public bool WheelPresent
        {
            // Read-only from outside. Only Read changes it, from the Wheel element, and it stays
            // true when that element is absent.
            get { return this.wheelPresent; }

        }

        /// <summary>
        /// ランチャウィンドウ表示行数
        /// </summary>
        public int Row
        {
            // The setter does no range check. Only Read limits the value, resetting anything
            // outside 1 to 6 to 4.
            get { return this.curRow; }
            set { this.curRow = value; }
        }

        /// <summary>
        /// ランチャウィンドウ表示列数
        /// </summary>
        public int Col
        {
            get { return this.curCol; }
            set { this.curCol = value; }
        }

        /// <summary>
        /// ランチャウィンドウ表示ページ
        /// </summary>
        public int PageNo
        {
            // Page number counted from 1. The Add overload without a page argument subtracts 1 to
            // get the 0-based array and XML page id.
            get { return this.curPage; }
            set { this.curPage = value; }
        }

        /// <summary>
        /// コンストラクタです
        /// こちらがメインとなる
        /// </summary>
        public SettingData(int page, int row, int col)
        {
            // Every cell gets its own empty Info up front, so Read, Add, Swap and Copy can set
            // properties without null checks. For example, (2, 6, 6) creates 72 Info objects. The
            // three maxima are kept so the indexer can bound-check.
            this.pathInformation = new Info[page, row, col];
            this.maxPage = page;
            this.maxRow = row;
            this.maxCol = col;
            for (int p = 0; p < page; p++)
            {
                for (int m = 0; m < row; m++)
                {
                    for (int n = 0; n < col; n++)
                    {
                        this.pathInformation[p, m, n] = new Info();
                    }
                }
            }
        }

        /// <summary>
        /// Indexerです
        /// 設定例：value = p[else_page, row, col];
        /// </summary>
        public Info this[int page, int row, int col]
        {
            // Returns the stored Info itself, not a copy, so a caller changing its properties
            // changes the grid. Each index is checked against its stored maximum first, and
            // ArgumentOutOfRangeException names the bad one. Add, Swap and Copy index the array
            // directly and get IndexOutOfRangeException instead.
            get
            {
                // 入力チェック
                #region エラーチェック
                if (page < 0 || page >= this.maxPage)
                {
                    throw new System.ArgumentOutOfRangeException("page", page,
                        "不正なページインデックス");
                }

                if (row < 0 || row >= this.maxRow)
                {
                    throw new System.ArgumentOutOfRangeException("row", row,
                        "不正な行インデックス");
                }

                if (col < 0 || col >= this.maxCol)
                {
                    throw new System.ArgumentOutOfRangeException("col", col,
                        "不正な列インデックス");
                }
                #endregion
                return this.pathInformation[page, row, col];
            }
        }

        /// <summary>
        /// データを取り込み変数に展開します
        /// </summary>
        public void Read()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, Load does not fetch external resources referenced by the document.
            doc.XmlResolver = null;
            // The current directory is set process-wide to the assembly's folder, so the relative
            // file name below resolves next to the executable.
            System.Environment.CurrentDirectory
                = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // When the file is missing, the method returns without a message, and the grid keeps
            // empty entries with the 4 x 4 default size.
            if (System.IO.File.Exists("SolsavikLaunch.xml"))
            {
                try
                {
                    doc.Load("SolsavikLaunch.xml");

                    // int.Parse throws on non-numeric text, which the catch below handles. Values
                    // outside 1 to 6 fall back to 4: "7" gives 4, "0" gives 4, "6" is kept.
                    System.Xml.XmlNode node = doc.SelectSingleNode("//Setting/Row");
                    if (node != null)
                    {
                        this.curRow = int.Parse(node.InnerText);
                        if (this.curRow <= 0 || this.curRow >= 7)
                        {
                            this.curRow = 4;
                        }
                    }

                    // Same rule as Row: a non-number throws, and a value outside 1 to 6 becomes 4.
                    node = doc.SelectSingleNode("//Setting/Col");
                    if (node != null)
                    {
                        this.curCol = int.Parse(node.InnerText);
                        if (this.curCol <= 0 || this.curCol >= 7)
                        {
                            this.curCol = 4;
                        }
                    }

                    node = doc.SelectSingleNode("//Setting/Wheel");
                    if (node != null)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case. Any other text
                        // throws into the catch, leaving later pages unread.
                        this.wheelPresent = bool.Parse(node.InnerText);
                    }

                    // Pages are matched by 0-based id attribute. A page element whose id is
                    // outside 0 to maxPage-1 is never read.
                    for (int k = 0; k < this.maxPage; k++)
                    {
                        string pageNo = k.ToString();
                        System.Xml.XmlNodeList nodes
                            = doc.SelectNodes("//Setting/page[@id='" + pageNo + "']/EXE");

                        // カウンター
                        int i = 0;
                        // The row (i) and column (j) counters restart on each page, so EXE
                        // elements fill the page row by row from the top left.
                        int j = 0;

                        // データ格納
                        foreach (System.Xml.XmlElement elements in nodes)
                        {
                            // The fourteen values are read by position, not by element name. Child
                            // order must match the order Add writes them. With fewer children,
                            // node becomes null and the NullReferenceException ends the load
                            // through the catch.
                            node = elements.FirstChild;
                            // Surrounding double quotes are stripped, so a quoted path is stored
                            // bare. Other fields keep their text as is.
                            this.pathInformation[k, i, j].Path = node.InnerText.Trim('"');
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].Arguments = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].Comment = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].WorkPath = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].IconPath = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].IconIndex = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].IsAdmin = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].WinSize = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].AddDebugPriv = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].SetPrio = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].UseCPU1 = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].LowMand = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].IOprio = node.InnerText;
                            node = node.NextSibling;
                            this.pathInformation[k, i, j].MEMprio = node.InnerText;

                            // The column advances after each EXE and wraps to the next row at
                            // maxCol. With maxCol 4, the fifth EXE lands at row 1, column 0. An
                            // EXE beyond row × col slots overruns the row index and throws into
                            // the catch, and earlier entries stay loaded.
                            j++;
                            if (j >= this.maxCol)
                            {
                                j = 0;
                                i++;
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any failure from load or parse ends here. Values already set before the
                    // failure are kept, so the grid can be partly loaded.
                    System.Windows.MessageBox.Show("設定読込時例外発生", "エラー"
                        , System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// 指定列にデータを追加します
        /// </summary>
        public void Add(string path
            , string argument
            , string comment
            , string workpath
            , string iconpath
            , string iconindex
            , string isadmin
            , string winsize
            , string adddebugpriv
            , string setprio
            , string usecpu1
            , string lowmand
            , string ioprio
            , string memprio
            , int rowNo
            , int colNo)
        {
            // 現在表示しているページ番号で追加する
            this.Add(path
                , argument
                , comment
                , workpath
                , iconpath
                , iconindex
                , isadmin
                , winsize
                , adddebugpriv
                , setprio
                , usecpu1
                , lowmand
                , ioprio
                , memprio
                , rowNo
                , colNo
                , this.PageNo - 1);
        }

        /// <summary>
        /// 指定列にデータを追加します
        /// </summary>
        public void Add(string path
            , string argument
            , string comment
            , string workpath
            , string iconpath
            , string iconindex
            , string isadmin
            , string winsize
            , string adddebugpriv
            , string setprio
            , string usecpu1
            , string lowmand
            , string ioprio
            , string memprio
            , int rowNo
            , int colNo
            , int pageNo)
        {
            // 書き込み用XMLドキュメント
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            // An absolute path built from the assembly folder, so this method does not depend on
            // the current directory that Read sets.
            string path3 = System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location
                ) + "\\SolsavikLaunch.xml";

            // ファイル存在チェック
            if (!System.IO.File.Exists(path3))
            {
                // Unlike Read, a missing file is an error here, because there is no EXE element to
                // replace.
                throw new System.IO.FileNotFoundException(
                    "SolsavikLaunch.xml が見つからず設定追加ができません");
            }

            // The file is reloaded on every call, so each Add is a full load, modify and save
            // cycle. Earlier saved Add calls are therefore included.
            doc.Load(path3);

            // <EXE>データ追加
            System.Xml.XmlElement element = doc.CreateElement("EXE");
            // パス追加
            System.Xml.XmlElement firstElement = doc.CreateElement("path");
            // CreateTextNode escapes markup characters when saved. The path is written exactly as
            // given, without quotes.
            System.Xml.XmlText firstText = doc.CreateTextNode(path);
            firstElement.AppendChild(firstText);
            element.AppendChild(firstElement);
            // 引数追加
            System.Xml.XmlElement argumentElement = doc.CreateElement("arguments");
            System.Xml.XmlText argumentText = doc.CreateTextNode(argument);
            argumentElement.AppendChild(argumentText);
            element.AppendChild(argumentElement);
            // コメント追加
            System.Xml.XmlElement secondElement = doc.CreateElement("comment");
            System.Xml.XmlText secondText;
            // An empty comment is replaced by the file name without extension: "C:\Tools\app.exe"
            // gives "app". A null comment throws NullReferenceException here. Info defaults and
            // XML InnerText supply "" rather than null.
            if (comment.Length != 0)
            {
                secondText = doc.CreateTextNode(comment);
            }
            else
            {
                secondText = doc.CreateTextNode(System.IO.Path.GetFileNameWithoutExtension(path));
            }
            secondElement.AppendChild(secondText);
            element.AppendChild(secondElement);
            // 作業フォルダ追加
            System.Xml.XmlElement workpathElement = doc.CreateElement("workpath");
            System.Xml.XmlText workpathText = doc.CreateTextNode(workpath);
            workpathElement.AppendChild(workpathText);
            element.AppendChild(workpathElement);
            // アイコンバス追加
            System.Xml.XmlElement iconpathElement = doc.CreateElement("iconpath");
            System.Xml.XmlText iconpathText = doc.CreateTextNode(iconpath);
            iconpathElement.AppendChild(iconpathText);
            element.AppendChild(iconpathElement);
            // アイコンインデックス追加
            System.Xml.XmlElement iconindexElement = doc.CreateElement("iconindex");
            System.Xml.XmlText iconindexText = doc.CreateTextNode(iconindex);
            iconindexElement.AppendChild(iconindexText);
            element.AppendChild(iconindexElement);
            // 管理者権限追加
            System.Xml.XmlElement isadminElement = doc.CreateElement("isadmin");
            System.Xml.XmlText isadminText = doc.CreateTextNode(isadmin);
            isadminElement.AppendChild(isadminText);
            element.AppendChild(isadminElement);
            // ウィンドウサイズ追加
            System.Xml.XmlElement winsizeElement = doc.CreateElement("winsize");
            System.Xml.XmlText winsizeText = doc.CreateTextNode(winsize);
            winsizeElement.AppendChild(winsizeText);
            element.AppendChild(winsizeElement);
            // デバッグ権限追加
            System.Xml.XmlElement adddebugprivElement = doc.CreateElement("adddebugpriv");
            System.Xml.XmlText adddebugprivText = doc.CreateTextNode(adddebugpriv);
            adddebugprivElement.AppendChild(adddebugprivText);
            element.AppendChild(adddebugprivElement);
            // 優先度追加
            System.Xml.XmlElement setprioElement = doc.CreateElement("setprio");
            System.Xml.XmlText setprioText = doc.CreateTextNode(setprio);
            setprioElement.AppendChild(setprioText);
            element.AppendChild(setprioElement);
            // CPU1追加
            System.Xml.XmlElement usecpu1Element = doc.CreateElement("usecpu1");
            System.Xml.XmlText usecpu1Text = doc.CreateTextNode(usecpu1);
            usecpu1Element.AppendChild(usecpu1Text);
            element.AppendChild(usecpu1Element);
            // Mandatory Low追加
            System.Xml.XmlElement lowmandElement = doc.CreateElement("lowmand");
            System.Xml.XmlText lowmandText = doc.CreateTextNode(lowmand);
            lowmandElement.AppendChild(lowmandText);
            element.AppendChild(lowmandElement);
            // IOプライオリティ追加
            System.Xml.XmlElement ioprioElement = doc.CreateElement("ioprio");
            System.Xml.XmlText ioprioText = doc.CreateTextNode(ioprio);
            ioprioElement.AppendChild(ioprioText);
            element.AppendChild(ioprioElement);
            // メモリプライオリティ
            System.Xml.XmlElement memprioElement = doc.CreateElement("memprio");
            System.Xml.XmlText memprioText = doc.CreateTextNode(memprio);
            memprioElement.AppendChild(memprioText);
            element.AppendChild(memprioElement);

            // 指定した箇所にデータを挿入
            int tmp = (6 * rowNo) + (colNo + 1);
            System.Xml.XmlNode insert, prevchild, parent;
            // pageNo is matched against the 0-based id attribute, the same numbering Read uses.
            insert = doc.SelectSingleNode("//Setting/page[@id='" + pageNo.ToString() + "']/EXE[" + tmp.ToString() + "]");
            if (insert != null)
            {
                // The old element is removed and the new one inserted after its former previous
                // sibling, keeping its place. If it was the first child, prevchild is null, and
                // InsertAfter with a null reference puts the new node first.
                prevchild = insert.PreviousSibling;
                parent = insert.ParentNode;
                parent.RemoveChild(insert);
                parent.InsertAfter(element, prevchild);
                // データを変数にも展開
                Info tmpinfo = this.pathInformation[pageNo, rowNo, colNo];
                tmpinfo.Path = path;
                tmpinfo.Arguments = argument;
                // Uses the same fallback as the XML comment, so the cell and the file hold the
                // same text.
                if (comment.Length != 0)
                {
                    tmpinfo.Comment = comment;
                }
                else
                {
                    tmpinfo.Comment = System.IO.Path.GetFileNameWithoutExtension(path);
                }
                tmpinfo.WorkPath = workpath;
                tmpinfo.IconPath = iconpath;
                tmpinfo.IconIndex = iconindex;
                tmpinfo.IsAdmin = isadmin;
                tmpinfo.WinSize = winsize;
                tmpinfo.AddDebugPriv = adddebugpriv;
                tmpinfo.SetPrio = setprio;
                tmpinfo.UseCPU1 = usecpu1;
                tmpinfo.LowMand = lowmand;
                tmpinfo.IOprio = ioprio;
                tmpinfo.MEMprio = memprio;
                // Saving comes after both the XML and the grid are updated, and it rewrites the
                // whole file.
                doc.Save(path3);
            }
            else
            {
                // The page or the target EXE position is missing, for example when the file holds
                // fewer EXE elements than the slot number. Neither the grid nor the file is
                // changed.
                throw new System.IO.FileFormatException(
                    "SolsavikLaunch.xml が壊れており修正が必要です");
            }
        }

        /// <summary>
        /// 同階層スワップ処理
        /// </summary>
        public void Swap(int prvRow, int prvCol, int newRow, int newCol, int prvPage, int newPage)
        {
            // Both cells are fetched by reference and indexed without checks. Page indices here
            // are 0-based, not PageNo.
            Info prvXmlInfo = this.pathInformation[prvPage, prvRow, prvCol];
            Info newXmlInfo = this.pathInformation[newPage, newRow, newCol];

            // The first Add overwrites the previous cell's Info in place. Copying its values first
            // keeps them for the second Add, which would otherwise write the new values back. Each
            // Add saves on its own, so if the second one throws, the file keeps a half-done swap.
            Info temp = new Info();
            temp.Path = prvXmlInfo.Path;
            temp.Comment = prvXmlInfo.Comment;
            temp.Arguments = prvXmlInfo.Arguments;
            temp.WorkPath = prvXmlInfo.WorkPath;
            temp.IconPath = prvXmlInfo.IconPath;
            temp.IconIndex = prvXmlInfo.IconIndex;
            temp.IsAdmin = prvXmlInfo.IsAdmin;
            temp.WinSize = prvXmlInfo.WinSize;
            temp.AddDebugPriv = prvXmlInfo.AddDebugPriv;
            temp.SetPrio = prvXmlInfo.SetPrio;
            temp.UseCPU1 = prvXmlInfo.UseCPU1;
            temp.LowMand = prvXmlInfo.LowMand;
            temp.IOprio = prvXmlInfo.IOprio;
            // Empty comments come back filled with the file name after the swap, because Add
            // applies that fallback.
            temp.MEMprio = prvXmlInfo.MEMprio;

            // 前の位置に新規情報を格納
            this.Add(
                newXmlInfo.Path
                , newXmlInfo.Arguments
                , newXmlInfo.Comment
                , newXmlInfo.WorkPath
                , newXmlInfo.IconPath
                , newXmlInfo.IconIndex
                , newXmlInfo.IsAdmin
                , newXmlInfo.WinSize
                , newXmlInfo.AddDebugPriv
                , newXmlInfo.SetPrio
                , newXmlInfo.UseCPU1
                , newXmlInfo.LowMand
                , newXmlInfo.IOprio
                , newXmlInfo.MEMprio
                , prvRow
                , prvCol
                , prvPage);
            // 新しい位置に以前の情報を格納
            this.Add(
                temp.Path
                , temp.Arguments
                , temp.Comment
                , temp.WorkPath
                , temp.IconPath
                , temp.IconIndex
                , temp.IsAdmin
                , temp.WinSize
                , temp.AddDebugPriv
                , temp.SetPrio
                , temp.UseCPU1
                , temp.LowMand
                , temp.IOprio
                , temp.MEMprio
                , newRow
                , newCol
                , newPage);
        }

        /// <summary>
        /// 同階層複製処理
        /// </summary>
        public void Copy(int prvRow, int prvCol, int newRow, int newCol, int prvPage, int newPage)
        {
            // Only the destination is written, and the source cell stays unchanged. If source and
            // destination are the same cell, the entry is written onto itself and the file is
            // still reloaded and saved.
            Info prvXmlInfo = this.pathInformation[prvPage, prvRow, prvCol];

            // Values are copied out before Add runs, so the arguments stay fixed even when the
            // destination is the source cell.
            Info temp = new Info();
            temp.Path = prvXmlInfo.Path;
            temp.Comment = prvXmlInfo.Comment;
            temp.Arguments = prvXmlInfo.Arguments;
            temp.WorkPath = prvXmlInfo.WorkPath;
            temp.IconPath = prvXmlInfo.IconPath;
            temp.IconIndex = prvXmlInfo.IconIndex;
            temp.IsAdmin = prvXmlInfo.IsAdmin;
            temp.WinSize = prvXmlInfo.WinSize;
            temp.AddDebugPriv = prvXmlInfo.AddDebugPriv;
            temp.SetPrio = prvXmlInfo.SetPrio;
            temp.UseCPU1 = prvXmlInfo.UseCPU1;
            temp.LowMand = prvXmlInfo.LowMand;
            temp.IOprio = prvXmlInfo.IOprio;
            temp.MEMprio = prvXmlInfo.MEMprio;

            // 以前の情報を複製格納
            this.Add(
                temp.Path
                , temp.Arguments
                , temp.Comment
                , temp.WorkPath
                , temp.IconPath
                , temp.IconIndex
                , temp.IsAdmin
                , temp.WinSize
                , temp.AddDebugPriv
                , temp.SetPrio
                , temp.UseCPU1
                , temp.LowMand
                , temp.IOprio
                , temp.MEMprio
                , newRow
                , newCol
                , newPage);
        }
    }

    /// <summary>
    /// XMLファイルから取り込むデータ構造を定義
    /// </summary>
    public class Info
    {
        /// <summary>
        /// 実行するファイルのフルパス
        /// Pathプロパティ
        /// </summary>
        private string path = "";

        /// <summary>
        /// コメント
        /// Commentプロパティ
        /// </summary>
        private string comment = "";

        /// <summary>
        /// 引数
        /// Argumentsプロパティ
        /// </summary>
        private string arguments = "";

        /// <summary>
        /// 作業フォルダー
        /// WorkPathプロパティ
        /// </summary>
        private string workpath = "";

        /// <summary>
        /// アイコンのパス
        /// IconPathプロパティ
        /// </summary>
        private string iconpath = "";

        /// <summary>
        /// アイコンのインデックス
        /// IconIndexプロパティ
        /// </summary>
        private string iconindex = "";

        /// <summary>
        /// 管理者権限
        /// IsAdminプロパティ
        /// </summary>
        private string isadmin = "";

        /// <summary>
        /// ウィンドウ形状
        /// WinSizeプロパティ
        /// </summary>
        private string winsize = "";

        /// <summary>
        /// Debug権限付与
        /// AddDebugPrivプロパティ
        /// </summary>
        private string adddebugpriv = "";

        /// <summary>
        /// 優先度設定
        /// SetPrioプロパティ
        /// </summary>
        private string setprio = "";

        /// <summary>
        /// CPU1個に減らす
        /// UseCPU1プロパティ
        /// </summary>
        private string usecpu1 = "";

        /// <summary>
        /// Mandatory Lowの付与
        /// LowMandプロパティ
        /// </summary>
        private string lowmand = "";

        /// <summary>
        /// I/Oプライオリティ
        /// IOprioプロパティ
        /// </summary>
        private string ioprio = "";

        /// <summary>
        /// メモリプライオリティ
        /// MEMprioプロパティ
        /// </summary>
        private string memprio = "";

        /// <summary>
        /// Pathプロパティ
        /// </summary>
        public string Path
        {
            // Every field starts as "", so an unfilled cell reads as empty strings rather than
            // null. Add's comment length check relies on this when Swap or Copy pass empty cells.
            get { return this.path; }
            set { this.path = value; }
        }

        /// <summary>
        /// Commentプロパティ
        /// </summary>
        public string Comment
        {
            // Read fills this from the third child of an EXE element. Add replaces an empty value
            // with the path's file name.
            get { return this.comment; }
            set { this.comment = value; }
        }

        /// <summary>
        /// Argumentsプロパティ
        /// </summary>
        public string Arguments
        {
            get { return this.arguments; }
            set { this.arguments = value; }
        }

        /// <summary>
        /// WorkPathプロパティ
        /// </summary>
        public string WorkPath
        {
            get { return this.workpath; }
            set { this.workpath = value; }
        }

        /// <summary>
        /// IconPathプロパティ
        /// </summary>
        public string IconPath
        {
            get { return this.iconpath; }
            set { this.iconpath = value; }
        }

        /// <summary>
        /// IconIndexプロパティ
        /// </summary>
        public string IconIndex
        {
            get { return this.iconindex; }
            set { this.iconindex = value; }
        }

        /// <summary>
        /// IsAdminプロパティ
        /// </summary>
        public string IsAdmin
        {
            // Kept as raw text from the XML, like every flag here. No parsing or validation
            // happens in this class.
            get { return this.isadmin; }
            set { this.isadmin = value; }
        }

        /// <summary>
        /// WinSizeプロパティ
        /// </summary>
        public string WinSize
        {
            get { return this.winsize; }
            set { this.winsize = value; }
        }

        /// <summary>
        /// AddDebugPrivプロパティ
        /// </summary>
        public string AddDebugPriv
        {
            // Stored as text only. Its meaning depends on code that launches the entry, which this
            // class does not contain.
            get { return this.adddebugpriv; }
            set { this.adddebugpriv = value; }
        }

        /// <summary>
        /// SetPrioプロパティ
        /// </summary>
        public string SetPrio
        {
            get { return this.setprio; }
            set { this.setprio = value; }
        }

        /// <summary>
        /// UseCPU1プロパティ
        /// </summary>
        public string UseCPU1
        {
            get { return this.usecpu1; }
            set { this.usecpu1 = value; }
        }

        /// <summary>
        /// LowMand
        /// </summary>
        public string LowMand
        {
            get { return this.lowmand; }
            set { this.lowmand = value; }
        }

        /// <summary>
        /// IOprioプロパティ
        /// </summary>
        public string IOprio
        {
            // Holds the thirteenth child, read by position, so its value follows the element order
            // Add writes.
            get { return this.ioprio; }
            set { this.ioprio = value; }
        }

        /// <summary>
        /// MEMprioプロパティ
        /// </summary>
        public string MEMprio
        {
            // Holds the last of the fourteen values. Read expects it as the final child of each
            // EXE element.
            get { return this.memprio; }
            set { this.memprio = value; }
        }
    }
}
