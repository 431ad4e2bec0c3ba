/*
 * Compares two files block by block and writes a line-based hex report of equal, removed and added
 * bytes on a background thread. StartWriteDiff opens all three files on the calling thread and
 * hands them to WriteDiffThread, which reads both inputs whole. It walks the first file in 16-byte
 * blocks, uses FindBlock to locate each block in the second file, and passes every outcome to one
 * of the three line writers. The static fields form, BlockSpan and m_bStop are shared between the
 * caller and that thread, and ThreadEnded signals when the work has finished.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace BinDiff
{
    internal class DiffWriter
    {
        /// <summary>
        /// Bundles the three open streams into one value, because the thread start method takes a
        /// single object argument; it is boxed when passed and unboxed in WriteDiffThread.
        /// </summary>
        private struct WriteDiffParams
        {
            private FileStream m_fs1;
            private FileStream m_fs2;
            private FileStream m_fsDiff;

            public WriteDiffParams(FileStream fs1, FileStream fs2, FileStream fsDiff)
            {
                this.m_fs1 = fs1;
                this.m_fs2 = fs2;
                this.m_fsDiff = fsDiff;
            }

            public FileStream Fs1
            {
                get { return m_fs1; }
            }

            public FileStream Fs2
            {
                get { return m_fs2; }
            }

            public FileStream FsDiff
            {
                get { return m_fsDiff; }
            }
        }

        /// <summary>
        /// Raised from the worker thread, not the UI thread, after the report is done; this also
        /// happens after a stop or an error.
        /// </summary>
        public delegate void ThreadEndedEventHandler();
        public static event ThreadEndedEventHandler ThreadEnded;

        /// <summary>
        /// The window whose check box decides whether the report is shown and whose text box
        /// receives it; it must be set before a worker thread reaches its end.
        /// </summary>
        public static MainWindow form;
        /// <summary>
        /// Once a first equal block has been found, FindBlock tries at most BlockSpan + 1 start
        /// offsets past the current position in the second file before giving up.
        /// </summary>
        public static int BlockSpan;

        /// <summary>
        /// Checked once per block by the worker loops; setting it stops the comparison early but
        /// still leaves a partial report.
        /// </summary>
        private static bool m_bStop;

        /// <summary>
        /// Returns false with the exception message in strError if any file cannot be opened,
        /// closing the streams already opened; on true the work has only started, and the thread
        /// owns and closes all three streams.
        /// </summary>
        public static bool StartWriteDiff(string strFile1Path, string strFile2Path, string strDiffFilePath, out string strError)
        {
            bool bRet = true;
            strError = "";
            FileStream fs1 = null;
            FileStream fs2 = null;
            FileStream fsDiff = null;

            try
            {
                fs1 = new FileStream(strFile1Path, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex)
            {
                bRet = false;
                strError = ex.Message;
            }

            if (bRet)
            {
                try
                {
                    fs2 = new FileStream(strFile2Path, FileMode.Open, FileAccess.Read);
                }
                catch (Exception ex)
                {
                    if (fs1 != null)
                        fs1.Close();
                    bRet = false;
                    strError = ex.Message;
                }
            }

            if (bRet)
            {
                try
                {
                    // Any existing report file is removed first, so a failed create leaves no old
                    // report behind.
                    if (File.Exists(strDiffFilePath))
                        File.Delete(strDiffFilePath);
                    fsDiff = new FileStream(strDiffFilePath, FileMode.Create, FileAccess.Write);
                }
                catch (Exception ex)
                {
                    if (fs1 != null)
                        fs1.Close();
                    if (fs2 != null)
                        fs2.Close();
                    bRet = false;
                    strError = ex.Message;
                }
            }

            if (bRet)
            {
                // Reset before each start so that a Stop from an earlier run does not end the new
                // one at once.
                m_bStop = false;
                Thread thread = new Thread(WriteDiffThread);
                thread.Start(new WriteDiffParams(fs1, fs2, fsDiff));
            }

            return bRet;
        }

        /// <summary>
        /// Only raises the flag; the worker notices it at its next block, so output may continue
        /// for one more line.
        /// </summary>
        public static void Stop()
        {
            m_bStop = true;
        }

        /// <summary>
        /// Runs the whole comparison on its own thread, then closes the files, optionally shows the
        /// report, and raises ThreadEnded.
        /// </summary>
        private static void WriteDiffThread(object obj)
        {
            int i;
            WriteDiffParams writeParams = (WriteDiffParams)obj;
            StreamWriter swDiff = new StreamWriter(writeParams.FsDiff);
            try
            {
                // Both files are read whole into byte arrays, which cannot hold more than int.MaxValue
                // bytes; a larger file, or a read returning fewer bytes than the length, leaves the
                // report empty.
                if (writeParams.Fs1.Length <= int.MaxValue)
                {
                    byte[] buf1 = new byte[writeParams.Fs1.Length];
                    if (writeParams.Fs1.Read(buf1, 0, buf1.Length) == buf1.Length)
                    {
                        if (writeParams.Fs2.Length <= int.MaxValue)
                        {
                            byte[] buf2 = new byte[writeParams.Fs2.Length];
                            if (writeParams.Fs2.Read(buf2, 0, buf2.Length) == buf2.Length)
                            {
                                // Next unmatched offset in the second file; bytes before it are
                                // already accounted for, and every search starts here.
                                int nPos2 = 0;
                                bool bFoundFirstEqual = false;

                                for (int nPos1 = 0; nPos1 < buf1.Length; nPos1 += 16)
                                {
                                    if (m_bStop)
                                        break;

                                    // Every block is 16 bytes except a shorter tail; for a 40-byte
                                    // file the blocks start at 0, 16 and 32, and the last compares
                                    // 8 bytes.
                                    int nBytesToCompare = buf1.Length - nPos1;
                                    if (nBytesToCompare > 16)
                                        nBytesToCompare = 16;

                                    int nResult = FindBlock(nPos1, nPos2, buf1, buf2, nBytesToCompare, bFoundFirstEqual);
                                    if (nResult >= 0)
                                    {
                                        // Bytes skipped over to reach the match are reported as
                                        // added in lines of up to 16. Example: file 2 is 8 new
                                        // bytes followed by all 32 bytes of file 1. Block 0 is
                                        // found at 8, so one added line covers bytes 0–7, an equal
                                        // line pairs offsets 0 and 8, and nPos2 becomes 24.
                                        for (i = nPos2; i < nResult; i += 16)
                                        {
                                            WriteBlockAdded(i, buf2, nResult - i > 16 ? 16 : nResult - i, swDiff);
                                        }

                                        WriteBlockEqual(nPos1, nResult, buf1, nBytesToCompare, swDiff);
                                        bFoundFirstEqual = true;
                                        // Moving past the matched bytes means a region of the
                                        // second file is never matched twice, and searches only
                                        // move forward.
                                        nPos2 = nResult + nBytesToCompare;
                                    }
                                    else
                                    {
                                        // A block with no match leaves nPos2 unchanged, so the
                                        // next block is searched from the same place.
                                        WriteBlockRemoved(nPos1, buf1, nBytesToCompare, swDiff);
                                    }
                                }

                                // Whatever is left of the second file after the last match is
                                // reported as added; an empty first file makes all of the second
                                // file added.
                                for (i = nPos2; i < buf2.Length; i += 16)
                                {
                                    if (m_bStop)
                                        break;

                                    WriteBlockAdded(i, buf2, (buf2.Length - i) > 16 ? 16 : buf2.Length - i, swDiff);
                                }
                            }
                        }
                    }

                }
                // Closing the writer also closes the report stream beneath it.
                swDiff.Close();
            }
            catch (Exception ex)
            {
                // The error is shown from the worker thread, and the finally block below still
                // closes the files.
                MessageBox.Show(ex.Message + Environment.NewLine + Environment.NewLine + "差分の作成を中断します", "エラーが発生しました", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // A report that could not be written still holds the unwritten bytes, so closing it
                // fails again with the error shown above; the file is closed all the same.
                try { writeParams.FsDiff.Close(); } catch (IOException) { }
                writeParams.Fs2.Close();
                writeParams.Fs1.Close();
            }

            // This runs on the worker thread: the report is read here and put into the window on
            // the form's own thread.
            if (form.checkBox1.Checked)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(writeParams.FsDiff.Name))
                    {
                        string str = sr.ReadToEnd();
                        // The text box may only be changed on the form's thread, so the assignment
                        // is marshalled there; the file was read first on this thread.
                        form.Invoke(new MethodInvoker(delegate
                        {
                            form.textBox1.Text = str;
                            form.textBox1.Select(0, 0);
                        }));
                    }
                    // The file is deleted once the report is shown in the window; if reading or
                    // showing it failed, it is kept for the editor that the message names.
                    File.Delete(writeParams.FsDiff.Name);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + Environment.NewLine + "テキスト表示処理を中断します" + Environment.NewLine + "差分保存ファイルを別途テキストエディタで開いてください", "エラーが発生しました", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (ThreadEnded != null)
                ThreadEnded();
        }

        /// <summary>
        /// Returns the start offset in pFile2, at or after nPos2, where all nBytesToCompare bytes
        /// from nPos1 in pFile1 match, or -1. Before any equal block is found, the search runs to
        /// the end of pFile2.
        /// </summary>
        private static int FindBlock(int nPos1, int nPos2, byte[] pFile1, byte[] pFile2, int nBytesToCompare, bool bFoundFirstEqual)
        {
            int nRet = -1;
            bool bIsBlockFound = false;
            for (int i = nPos2; i < pFile2.Length; i++)
            {
                int n2;
                int n1 = 0;
                for (n2 = i; n2 < (i + nBytesToCompare); n2++)
                {
                    // A candidate that would run past the end of pFile2 fails here instead of
                    // reading out of range.
                    if ((n2 >= pFile2.Length) || pFile2[n2] != pFile1[nPos1 + n1])
                        break;

                    n1++;
                    if (n1 == nBytesToCompare)
                    {
                        bIsBlockFound = true;
                        break;
                    }
                }

                if (bIsBlockFound)
                {
                    nRet = i;
                    break;
                }

                // Only applied after a candidate has failed. With nPos2 = 24 and BlockSpan = 32,
                // offsets 24 to 56 are tried before -1 is returned.
                if (bFoundFirstEqual && i >= nPos2 + BlockSpan)
                    break;
            }
            return nRet;
        }

        /// <summary>
        /// Writes one equal line: the first-file offset and bytes on the left, then the second-file
        /// offset and the same bytes on the right, since both hold identical data.
        /// </summary>
        private static void WriteBlockEqual(int nPos1, int nPos2, byte[] pFile1, int nBytesEqual, StreamWriter swDiff)
        {
            swDiff.Write("   {0:X8}  ", nPos1);
            // The opening three spaces, eight hex digits and two spaces make 13 characters.
            int nBytesWritten = 13;
            for (int i = 0; i < nBytesEqual; i++)
            {
                // Bytes are separated by one space, with wider gaps before bytes 4, 8 and 12. A
                // full block takes 32 digits plus 19 separator characters, so it reaches column
                // 64.
                switch (i)
                {
                    case 4:
                        swDiff.Write("  ");
                        nBytesWritten += 2;
                        break;
                    case 8:
                        swDiff.Write("   ");
                        nBytesWritten += 3;
                        break;
                    case 12:
                        swDiff.Write("  ");
                        nBytesWritten += 2;
                        break;
                    default:
                        if (i > 0)
                        {
                            swDiff.Write(" ");
                            nBytesWritten++;
                        }
                        break;
                }

                swDiff.Write("{0:X2}", pFile1[nPos1 + i]);
                nBytesWritten += 2;
            }

            // Pads to column 70 so the second column starts at the same place whatever the block
            // length.
            for (; nBytesWritten < 70; nBytesWritten++)
                swDiff.Write(" ");

            swDiff.Write("{0:X8}  ", nPos2);

            for (int i = 0; i < nBytesEqual; i++)
            {
                switch (i)
                {
                    case 4:
                        swDiff.Write("  ");
                        break;
                    case 8:
                        swDiff.Write("   ");
                        break;
                    case 12:
                        swDiff.Write("  ");
                        break;
                    default:
                        if (i > 0)
                            swDiff.Write(" ");
                        break;
                }
                swDiff.Write("{0:X2}", pFile1[nPos1 + i]);
            }
            swDiff.Write(Environment.NewLine);
            swDiff.Flush();
        }

        /// <summary>
        /// Writes one added line: a plus sign and blank padding in place of the left column, then
        /// the second-file offset and its bytes.
        /// </summary>
        private static void WriteBlockAdded(int nPos2, byte[] pFile2, int nBytesAdded, StreamWriter swDiff)
        {
            swDiff.Write("+                                                                     {0:X8}  ", nPos2);
            for (int i = 0; i < nBytesAdded; i++)
            {
                switch (i)
                {
                    case 4:
                        swDiff.Write("  ");
                        break;
                    case 8:
                        swDiff.Write("   ");
                        break;
                    case 12:
                        swDiff.Write("  ");
                        break;
                    default:
                        if (i > 0)
                            swDiff.Write(" ");
                        break;
                }
                swDiff.Write("{0:X2}", pFile2[nPos2 + i]);
            }
            swDiff.Write(Environment.NewLine);
            swDiff.Flush();
        }

        /// <summary>
        /// Writes one removed line with only the left column; the minus sign and two spaces take
        /// the same three characters as the equal line's indent, so offsets line up.
        /// </summary>
        private static void WriteBlockRemoved(int nPos1, byte[] pFile1, int nBytesRemoved, StreamWriter swDiff)
        {
            swDiff.Write("-  {0:X8}  ", nPos1);
            for (int i = 0; i < nBytesRemoved; i++)
            {
                switch (i)
                {
                    case 4:
                        swDiff.Write("  ");
                        break;
                    case 8:
                        swDiff.Write("   ");
                        break;
                    case 12:
                        swDiff.Write("  ");
                        break;
                    default:
                        if (i > 0)
                            swDiff.Write(" ");
                        break;
                }
                swDiff.Write("{0:X2}", pFile1[nPos1 + i]);
            }
            swDiff.Write(Environment.NewLine);
            swDiff.Flush();
        }
    }
}
