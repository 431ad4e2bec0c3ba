/*
 * Lets the user manage the background files: it shows thumbnails for eight image slots and eight
 * video slots stored beside the executable, copies a chosen or dropped file into one slot, and
 * saves the selected background index to SolsavikLaunch.xml. On load it reads the stored index
 * into comboBox1 and fills all sixteen previews through MakeThubnail. After each copy,
 * MakeThubnailEach redraws only the slot that changed. Both preview paths get their bitmaps from
 * GetThumbnail, which asks the Windows shell for a thumbnail through IShellItemImageFactory. The
 * outcome leaves the window through the public fields RetVal, PngNum and BGexpandTimes, and RetVal
 * is set to 42 only when the setting was written.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Xml;
using Microsoft.Win32;



namespace LordeNor
{
    /// <summary>
    /// BGmanager.xaml の相互作用ロジック
    /// </summary>
    public partial class BGmanager : Window
    {
        #region インポート
        /// <summary>
        /// Creates a shell item for a file path and returns it as the COM interface named by riid.
        /// GetThumbnail passes the IShellItemImageFactory GUID here so it can cast the result
        /// straight to that interface. The declaration returns void, so the HRESULT from the call
        /// is not examined.
        /// </summary>
        [DllImport("shell32")]
        private static extern void SHCreateItemFromParsingName(
                    [In][MarshalAs(UnmanagedType.LPWStr)] string pszPath,
                    [In] IntPtr pbc,
                    [In] ref Guid riid,
                    [MarshalAs(UnmanagedType.IUnknown)] out object iunk);

        /// <summary>
        /// Frees a GDI object. GetThumbnail calls it on the HBITMAP it receives from the shell,
        /// because that handle belongs to the caller and CreateBitmapSourceFromHBitmap copies the
        /// pixels without taking ownership of the handle.
        /// </summary>
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr hObject);
		/// <summary>
		/// The 32-bit form of the window-style read. Window_ContentRendered uses it only when
		/// IntPtr.Size is 4.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern int GetWindowLong( IntPtr hWnd, int nIndex );
		/// <summary>
		/// The 32-bit form of the window-style write. It is paired with GetWindowLong to clear one
		/// style bit.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SetWindowLong( IntPtr hWnd, int nIndex, int dwNewLong );
		/// <summary>
		/// The pointer-sized form of the window-style read, used in 64-bit processes. 64-bit user32
		/// exports it by this name; in 32-bit user32 it exists only as a header macro, which is why
		/// the 32-bit path uses GetWindowLong instead.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindowLongPtr( IntPtr hWnd, int nIndex );
		/// <summary>
		/// The pointer-sized form of the style write. It is used together with GetWindowLongPtr
		/// when IntPtr.Size is 8.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLongPtr( IntPtr hWnd, int nIndex, IntPtr dwNewLong );
		/// <summary>
		/// Index passed to Get/SetWindowLong(Ptr) to read or replace the window's style bits.
		/// </summary>
		private const int GWL_STYLE = -16;
		/// <summary>
		/// The style bit that gives a window its title-bar system menu and its close button.
		/// Clearing this bit hides both.
		/// </summary>
		private const int WS_SYSMENU = 0x00080000;
        /// <summary>
        /// Flags that choose what GetThumbnail may return. Any is the bitwise OR of the other two
        /// values and is what every caller in this class passes.
        /// </summary>
        [Flags]
        public enum ThumbnailType
        {
            /// <summary>
            /// Value 0x1. GetThumbnail maps it to SIIGBF.ICONONLY, so the shell returns only the
            /// file's icon.
            /// </summary>
            Icon = 0x1,
            /// <summary>
            /// Value 0x2. GetThumbnail maps it to SIIGBF.THUMBNAILONLY, so the shell returns only a
            /// real content thumbnail.
            /// </summary>
            Thumbnail = 0x2,
            /// <summary>
            /// Value 0x3. It equals neither 0x1 nor 0x2, so GetThumbnail adds neither flag and the
            /// shell may return either a thumbnail or an icon.
            /// </summary>
            Any = Icon | Thumbnail
        }
        #endregion
        /// <summary>
        /// The window is used only after construction; all file and settings work is deferred to
        /// Window_Loaded.
        /// </summary>
        public BGmanager()
		{
            // Builds the XAML controls (comboBoxes, textBox1 and image1 to image16) that every
            // other method touches.
            InitializeComponent();
			// Stores the executable's folder with a trailing backslash. That way, appending a bare
			// slot name such as "SolsavikLaunchBGI1.png" gives a full path no matter what the
			// current directory is.
			MyFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";
		}
        /// <summary>
        /// Absolute folder prefix for every slot file that this window reads, copies or deletes.
        /// </summary>
        string MyFolder;
        /// <summary>
        /// Selected index of comboBox1. It is set on load from the XML file and set again in
        /// ChangeSettingAndClose.
        /// </summary>
        public int PngNum;
		/// <summary>
		/// Result code for whoever opened the window. It is 0 unless ChangeSettingAndClose saved
		/// the XML, which sets it to 42.
		/// </summary>
		public int RetVal;
		/// <summary>
		/// Selected index of comboBox3, recorded only when ChangeSettingAndClose runs. It is not
		/// written to the XML file.
		/// </summary>
		public int BGexpandTimes;
		///////////////////////////////////////////////////////////////////////////////////
		#region 設定ファイル読込
		private void Window_Loaded(object sender , RoutedEventArgs e)
		{
			// Reset on every load, not only at construction, so a value of 42 left from an earlier
			// save cannot carry into this showing.
			RetVal = 0;  //ここで0で初期化しないと、トピックタブ連打したらフリーズ

			//カレントディレクトリを規定に
			Environment.CurrentDirectory = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );

			//設定ファイル読込
			if( System.IO.File.Exists( "SolsavikLaunch.xml" ) == true )
			{
				//PNG の個数は単純な comboBox（index でしかないもの）なので、ただ値を出して見せればよい
				XmlDocument rdoc = new XmlDocument();
				// With no resolver, loading does not fetch external DTDs or entities named in the
				// file. Only the file's own text is parsed.
				rdoc.XmlResolver = null;
				// The relative name resolves against the current directory, which was set to the
				// executable's folder just above.
				rdoc.Load( "SolsavikLaunch.xml" );
				// The root element is the starting point for the XPath query on the next line.
				XmlNode xmlroot = rdoc.DocumentElement;
				// The query "//Setting/BackgroundPNG" matches the first BackgroundPNG child of any
				// Setting element at any depth. SelectSingleNode returns null when there is no
				// match.
				XmlNode xmlimagenumber = xmlroot.SelectSingleNode( "//" + "Setting" + "/" + "BackgroundPNG" );
				// The stored value is the index into comboBox1, as the main window reads it: 0 is
				// "なし", 1-8 the images, 9 the current page's image, 10-17 the videos and 18 the
				// videos in turn; a non-numeric value makes int.Parse throw.
				comboBox1.SelectedIndex = int.Parse( xmlimagenumber.InnerText );
				// Recorded after the assignment, so PngNum equals the stored value as comboBox1
				// accepted it.
				PngNum = comboBox1.SelectedIndex;
			}
			else
			{
				// Without the settings file there is nothing to show or save. The error is
				// reported and the window closes at once.
				MessageBox.Show( "設定ファイル「SolsavikLaunch.xml」が見つかりません" , "エラー" , MessageBoxButton.OK , MessageBoxImage.Hand );
				// Closing from inside Loaded ends this showing. The return on the next line keeps
				// MakeThubnail from running on a window that is shutting down.
				Close();
				return;
			}

            #region 背景画像サムネイル生成


            // Runs only after the XML file was found. It fills all sixteen previews from whatever
            // slot files exist now.
            MakeThubnail();

            #endregion

        }
		#endregion
		///////////////////////////////////////////////////////////////////////////////////
		private void ChangeSettingAndClose(object sender, RoutedEventArgs e)
        {
			// Both selections are copied to the public fields first, so they are available even if
			// the save below does not happen.
			BGexpandTimes = comboBox3.SelectedIndex;
			// Only comboBox1's index is persisted below. comboBox3's choice reaches callers only
			// through BGexpandTimes.
			PngNum = comboBox1.SelectedIndex;
			//保存
			Environment.CurrentDirectory = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );
			// The file is reloaded instead of kept from Window_Loaded, so any other settings in it
			// are preserved as they are on disk at save time.
			if( System.IO.File.Exists( "SolsavikLaunch.xml" ) == true )
			{
				//PNG の個数は単純な comboBox（index でしかないもの）なので、ただ値を出して見せればよい
				XmlDocument rdoc = new XmlDocument();
				// As on load, external DTDs or entities are not resolved while the file is
				// reopened for writing.
				rdoc.XmlResolver = null;
				rdoc.Load( "SolsavikLaunch.xml" );
				XmlNode xmlroot = rdoc.DocumentElement;
				// Uses the same node lookup as Window_Loaded, so the value written here is the one
				// read back on the next load.
				XmlNode xmlimagenumber = xmlroot.SelectSingleNode( "//" + "Setting" + "/" + "BackgroundPNG" );

					// Writes the index as decimal text. For example, selecting the fourth entry
					// stores "3", which int.Parse reads back on load.
					xmlimagenumber.InnerText = comboBox1.SelectedIndex.ToString();
					// Saves over the original file in place. Everything else loaded from it is
					// written back unchanged.
					rdoc.Save( "SolsavikLaunch.xml" );

				// 42 tells the caller that the setting was written. Every path that skips this
				// line leaves RetVal at the 0 set on load.
				RetVal = 42;
				// The window closes only after a successful save. When the file is missing, the
				// window stays open so the user can see the error.
				Close();
			}
			else
			{
				// The selections were already copied to PngNum and BGexpandTimes above, but RetVal
				// stays 0 to show that nothing was saved.
				MessageBox.Show( "設定ファイル「SolsavikLaunch.xml」が見つかりません" , "エラー" , MessageBoxButton.OK , MessageBoxImage.Hand );
			}

		}
        /// <summary>
        /// Only fills textBox1. Nothing is copied until the user presses the button handled by
        /// btnSetBGIBGV_Click.
        /// </summary>
        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            // The filter offers images, videos or any file. The extension is checked again later
            // against the slot type.
            OpenFileDialog dlg = new OpenFileDialog();
			// The dialog title asks the user to pick the source file for the background.
			dlg.Title = "背景に設定する元ファイルを選択してください";
            // The third filter entry allows any file, so a wrong type can still be chosen here and
            // is rejected only when copying.
            dlg.Filter = "画像ファイル|*.png;*.jpg;*.jpeg;*.bmp;*.gif|動画ファイル|*.mp4;*.wmv;*.mpg;*.avi;*.mkv;*.webm|全てのファイル|*.*";
            // ShowDialog returns a nullable bool; comparing with true treats both Cancel and null
            // as "no choice".
            if (dlg.ShowDialog() == true)
            {
                // Holds the full path of the source file that btnSetBGIBGV_Click will read.
                textBox1.Text = dlg.FileName;
            }
        }
        /// <summary>
        /// Copies the file in textBox1 into the slot named by comboBox2, then redraws that slot's
        /// preview. The finally block does this redraw on every path, including the early returns
        /// and the catch.
        /// </summary>
        private void btnSetBGIBGV_Click(object sender, RoutedEventArgs e)
        {
			// True only for a .wmv source. It decides whether the slot file gets a .wmv name and
			// whether the .mp4 of the same slot is deleted afterwards.
			bool isWmv = false;

            // Any exception from the file checks, attribute changes, copy or delete falls into the
            // single catch below and produces one generic message.
            try
            {
                // The path comes straight from the text box, so it may have been typed, picked in
                // the dialog or dropped.
                string FileFullPath = textBox1.Text;
                // A missing file or a directory path fails this check. Because the return happens
                // inside try, the finally still refreshes the slot.
                if (File.Exists(FileFullPath) == false)
                {
                    MessageBox.Show("指定されたファイルパスが無効です", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // GetExtension includes the dot, for example ".JPG". Each comparison below
                // lowercases it first, so case does not matter.
                string Extension = System.IO.Path.GetExtension(FileFullPath);
                // comboBox2 indexes 0 to 7 are the image slots and 8 and above are video slots.
                // This must match the switch below and MakeThubnailEach, which map index+1 values
                // 1-8 to images and 9-16 to videos.
                if (comboBox2.SelectedIndex < 8)//画像
                {
                    // An image slot accepts only .png, .jpg, .jpeg, .bmp and .gif. Any other
                    // extension stops the copy.
                    if (Extension.ToLower() != ".png" && Extension.ToLower() != ".jpg" && Extension.ToLower() != ".bmp" && Extension.ToLower() != ".gif" && Extension.ToLower() != ".jpeg")
                    {
                        // The message says the chosen file is not a supported image, and the slot
                        // is left unchanged.
                        MessageBox.Show("指定されたファイル（拡張子）は対応画像ファイルではありません", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                else
                {
                    // A video slot accepts .mp4, .wmv, .mpg, .mpeg, .mkv, .avi and .webm. Any
                    // other extension stops the copy.
                    if (Extension.ToLower() != ".mp4" && Extension.ToLower() != ".wmv" && Extension.ToLower() != ".mpg" && Extension.ToLower() != ".mpeg" && Extension.ToLower() != ".mkv" && Extension.ToLower() != ".avi" && Extension.ToLower() != ".webm")
                    {
                        // The message says the chosen file is not a supported video, and the slot
                        // is left unchanged.
                        MessageBox.Show("指定されたファイル（拡張子）は対応動画ファイルではありません", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
					// Only .wmv changes the target name. Every other accepted video is copied
					// under the slot's own name from comboBox2.
					if( Extension.ToLower() == ".wmv" )
					{
						isWmv = true;
					}
                }

                // comboBox2.Text supplies the target file name. The file is copied as-is under
                // that name, without any format conversion.
                string SolsavikLaunchImageFileFullPath = MyFolder + comboBox2.Text;
				// A .wmv source keeps its own extension in the slot name, so the thumbnail code
				// looks for both .mp4 and .wmv per video slot. An existing .mp4 of the same slot
				// is removed after the copy, since MakeThubnail and the loaders check .mp4 first.
				if (isWmv == true )//変換すればいけまーす
				{
					// Replaces ".mp4" with ".wmv" in the slot name. For example,
					// "SolsavikLaunchBGV2.mp4" becomes "SolsavikLaunchBGV2.wmv".
					SolsavikLaunchImageFileFullPath = SolsavikLaunchImageFileFullPath.Replace( ".mp4" , ".wmv" );
				}

                // These steps are needed only when the target file already exists and is about to
                // be overwritten.
                if( File.Exists( SolsavikLaunchImageFileFullPath ) == true )
                {
                    // Adding 1 gives the same 1-16 numbering as MakeThubnailEach, so that index 0
                    // clears image1 and index 15 clears image16. An index of -1 gives 0 and
                    // matches no case.
                    switch( comboBox2.SelectedIndex + 1 )
                    {
                    // Each case clears the preview of the slot about to be overwritten. The
                    // finally block redraws it from the new file.
                    case  1: image1 .Source = null;break;
                    case  2: image2 .Source = null;break;
                    case  3: image3 .Source = null;break;
                    case  4: image4 .Source = null;break;
                    case  5: image5 .Source = null;break;
                    case  6: image6 .Source = null;break;
                    case  7: image7 .Source = null;break;
                    case  8: image8 .Source = null;break;
                    case  9: image9 .Source = null;break;
                    case 10: image10.Source = null;break;
                    case 11: image11.Source = null;break;
                    case 12: image12.Source = null;break;
                    case 13: image13.Source = null;break;
                    case 14: image14.Source = null;break;
                    case 15: image15.Source = null;break;
                    case 16: image16.Source = null;break;
                    }
                    // Reads the current attributes so the read-only bit can be tested and removed
                    // without touching any other bit.
                    FileAttributes attr = File.GetAttributes( SolsavikLaunchImageFileFullPath );
                    // File.Copy with overwrite fails when the destination is read-only, so this
                    // bit must be cleared first.
                    if( (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
                    {
                        // XOR removes the bit here because the test above proved it was set. For
                        // example, ReadOnly|Archive becomes Archive.
                        File.SetAttributes( SolsavikLaunchImageFileFullPath, attr ^ FileAttributes.ReadOnly );
                    }
                }

                // Overwrite is true, so an existing slot file is replaced. A destination that
                // another process has open makes this throw into the catch below.
                File.Copy( FileFullPath, SolsavikLaunchImageFileFullPath, true );
                // Runs only after a successful copy. With a .wmv source it removes the slot's
                // original name (the .mp4 form), so only the new .wmv file is left for that slot.
                if (isWmv == true) File.Delete(MyFolder + comboBox2.Text);

            }
            catch
            {
                // Every failure shows this one message. It says that background files in use
                // cannot be overwritten and advises switching the background to "なし" and
                // restarting, or deleting the file by hand.
                MessageBox.Show("背景用ファイル作成時に例外が発生しました\n当ソフトウェアで使用中の背景用ファイルは上書きできません\n\n背景設定を「なし」に変更して当ソフトウェアを再起動してから\n再度対象の背景ファイル作成を行ってください\n\nいったん当ソフトウェアを終了させてから\n上書きしたい既存の背景用ファイルを削除するのが最も確実です", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                // Uses the same index+1 mapping as the switch above. It runs whether the copy
                // succeeded, failed or was never attempted, so the preview always shows what is on
                // disk now.
                MakeThubnailEach(comboBox2.SelectedIndex+1);
            }
        }
        /// <summary>
        /// Only the first dropped path is used, and only if it names an existing file. Directories
        /// and extra files are ignored.
        /// </summary>
        private void Window_Drop(object sender, DragEventArgs e)
        {
            // Any exception while reading the drop data is swallowed, which leaves textBox1
            // unchanged.
            try
            {
                // The second argument allows converted formats, so file lists offered in other
                // compatible formats are accepted as well.
                if (e.Data.GetDataPresent(DataFormats.FileDrop, true) == true)
                {
                    // The as-cast gives null if the data is not a string array. The later index
                    // access then throws into the empty catch.
                    string[] str = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                    // Checks that the dropped path is an existing file before using it.
                    if (File.Exists(str[0]) == true)
                    {
                        // Only fills the path box. The user still picks a slot and presses the set
                        // button to copy it.
                        textBox1.Text = str[0];
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs in the tunnelling phase, before child controls such as textBox1 can react, so the
        /// whole window accepts drops.
        /// </summary>
        private void Window_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Checks whether the dragged data contains files.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true) == true)
            {
                // The copy effect shows the copy cursor while files are dragged over the window.
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                // The effect is Copy in this branch too.
                e.Effects = DragDropEffects.Copy;
            }
            // Marking the event handled stops child controls from replacing the effect with their
            // own drag handling.
            e.Handled = true;
        }
        /// <summary>
        /// Refreshes all sixteen previews at once. Each slot is in its own try block, so a missing
        /// or unreadable file clears only that preview. Slots 1-8 read SolsavikLaunchBGI1-8.png
        /// into image1-8. Slots 9-16 read SolsavikLaunchBGV1-8 into image9-16, using the .mp4 file
        /// if present and the .wmv file otherwise.
        /// </summary>
        private void MakeThubnail()
        {
            // Slot 1 covers the image file SolsavikLaunchBGI1.png and shows it in image1.
            try
            {
                // When the file is absent, the preview is cleared so it does not keep a stale
                // picture.
                if (File.Exists(MyFolder+"SolsavikLaunchBGI1.png") == true)
                {
                    // Every slot, in this method and in MakeThubnailEach, requests its thumbnail
                    // at image1's size. The (int) casts drop any fractional part of the WPF size.
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI1.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					// A second reference to the same bitmap. It is the one cloned into the control
					// and then dropped.
					BitmapSource cc = source;
										// The existing comment says that clearing Source before
										// setting it fixed a display problem that sometimes
										// occurred.
										image1.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										// Uniform scales the thumbnail to fit the control and
										// keeps its aspect ratio, so non-matching shapes are
										// letterboxed, not stretched.
										image1.Stretch = System.Windows.Media.Stretch.Uniform;
					// Clone gives the control its own copy of the bitmap.
					image1.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					// Drops the local reference. The control keeps only its own clone.
					cc=null;
                }
                else
                {
                    // No file means no preview for this slot.
                    image1.Source = null;
                }
            }
            catch
            {
                // Any failure from the shell or bitmap conversion leaves this slot empty, and the
                // remaining slots are still processed.
                image1.Source = null;
            }
            // Slot 2 covers SolsavikLaunchBGI2.png and image2. The steps are the same as slot 1.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI2.png") == true)
                {
                    // Like slot 1, this slot is sized from image1, not image2.
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI2.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
					image2.Source = null;	//おかしい時がある、nullしてからだと直った、けど
					image2.Stretch = System.Windows.Media.Stretch.Uniform;
					image2.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image2.Source = null;
                }
            }
            catch
            {
                image2.Source = null;
            }
            // Slot 3 covers SolsavikLaunchBGI3.png and image3.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI3.png") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI3.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
					image3.Source = null;	//おかしい時がある、nullしてからだと直った、けど
					image3.Stretch = System.Windows.Media.Stretch.Uniform;
					image3.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image3.Source = null;
                }
            }
            catch
            {
                image3.Source = null;
            }
            // Slot 4 covers SolsavikLaunchBGI4.png and image4.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI4.png") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI4.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image4.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image4.Stretch = System.Windows.Media.Stretch.Uniform;
					image4.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image4.Source = null;
                }
            }
            catch
            {
                image4.Source = null;
            }
            // Slot 5 covers SolsavikLaunchBGI5.png and image5.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI5.png") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI5.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image5.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image5.Stretch = System.Windows.Media.Stretch.Uniform;
					image5.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image5.Source = null;
                }
            }
            catch
            {
                image5.Source = null;
            }
            // Slot 6 covers SolsavikLaunchBGI6.png and image6.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI6.png") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI6.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image6.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image6.Stretch = System.Windows.Media.Stretch.Uniform;
					image6.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image6.Source = null;
                }
            }
            catch
            {
                image6.Source = null;
            }
            // Slot 7 covers SolsavikLaunchBGI7.png and image7.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI7.png") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI7.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image7.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image7.Stretch = System.Windows.Media.Stretch.Uniform;
										image7.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image7.Source = null;
                }
            }
            catch
            {
                image7.Source = null;
            }
            // Slot 8 is the last image slot. It covers SolsavikLaunchBGI8.png and image8.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGI8.png") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI8.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image8.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image8.Stretch = System.Windows.Media.Stretch.Uniform;
										image8.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image8.Source = null;
                }
            }
            catch
            {
                image8.Source = null;
            }
            // Slot 9 is the first video slot. The shell thumbnail of the video file is shown in
            // image9.
            try
            {
                // .mp4 is checked first, so if both forms exist for one video slot, the .wmv file
                // is never previewed.
                if (File.Exists(MyFolder+"SolsavikLaunchBGV1.mp4") == true)
                {
                    // For a video, the shell usually supplies a frame from the file. Because type
                    // Any is passed, it may fall back to the file type's icon.
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV1.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image9.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image9.Stretch = System.Windows.Media.Stretch.Uniform;
										image9.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV1.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV1.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image9.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image9.Stretch = System.Windows.Media.Stretch.Uniform;
										image9.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    // Neither video form exists, so the preview is cleared.
                    image9.Source = null;
                }
            }
            catch
            {
                image9.Source = null;
            }
            // Slot 10 covers SolsavikLaunchBGV2.mp4, or .wmv if there is no .mp4, and image10.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV2.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV2.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image10.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image10.Stretch = System.Windows.Media.Stretch.Uniform;
										image10.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV2.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV2.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image10.Source = null;	//おかしい時がある、nullしてからだと直った、けど
					image10.Stretch = System.Windows.Media.Stretch.Uniform;
										image10.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image10.Source = null;
                }
            }
            catch
            {
                image10.Source = null;
            }
            // Slot 11 covers SolsavikLaunchBGV3 and image11, with .mp4 checked before .wmv.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV3.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV3.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image11.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image11.Stretch = System.Windows.Media.Stretch.Uniform;
										image11.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV3.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV3.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image11.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image11.Stretch = System.Windows.Media.Stretch.Uniform;
										image11.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image11.Source = null;
                }
            }
            catch
            {
                image11.Source = null;
            }
            // Slot 12 covers SolsavikLaunchBGV4 and image12, with .mp4 checked before .wmv.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV4.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV4.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image12.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image12.Stretch = System.Windows.Media.Stretch.Uniform;
										image12.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV4.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV4.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image12.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image12.Stretch = System.Windows.Media.Stretch.Uniform;
					image12.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image12.Source = null;
                }
            }
            catch
            {
                image12.Source = null;
            }
            // Slot 13 covers SolsavikLaunchBGV5 and image13, with .mp4 checked before .wmv.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV5.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV5.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
					image13.Source = null;	//おかしい時がある、nullしてからだと直った、けど
					image13.Stretch = System.Windows.Media.Stretch.Uniform;
					image13.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV5.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV5.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image13.Source = null;	//おかしい時がある、nullしてからだと直った、けど
					image13.Stretch = System.Windows.Media.Stretch.Uniform;
					image13.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image13.Source = null;
                }
            }
            catch
            {
                image13.Source = null;
            }
            // Slot 14 covers SolsavikLaunchBGV6 and image14, with .mp4 checked before .wmv.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV6.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV6.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
															image14.Source = null;	//おかしい時がある、nullしてからだと直った、けど
															image14.Stretch = System.Windows.Media.Stretch.Uniform;
															image14.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV6.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV6.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image14.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image14.Stretch = System.Windows.Media.Stretch.Uniform;
										image14.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image14.Source = null;
                }
            }
            catch
            {
                image14.Source = null;
            }
            // Slot 15 covers SolsavikLaunchBGV7 and image15, with .mp4 checked before .wmv.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV7.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV7.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image15.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image15.Stretch = System.Windows.Media.Stretch.Uniform;
										image15.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV7.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV7.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image15.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image15.Stretch = System.Windows.Media.Stretch.Uniform;
										image15.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image15.Source = null;
                }
            }
            catch
            {
                image15.Source = null;
            }
            // Slot 16 is the last video slot. It covers SolsavikLaunchBGV8 and image16.
            try
            {
                if (File.Exists(MyFolder+"SolsavikLaunchBGV8.mp4") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV8.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image16.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image16.Stretch = System.Windows.Media.Stretch.Uniform;
										image16.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else if (File.Exists(MyFolder+"SolsavikLaunchBGV8.wmv") == true)
                {
                    BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV8.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
					BitmapSource cc = source;
										image16.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image16.Stretch = System.Windows.Media.Stretch.Uniform;
										image16.Source = cc.Clone();	//クローンしないとうまくいかない時がある
					cc=null;
                }
                else
                {
                    image16.Source = null;
                }
            }
            catch
            {
                image16.Source = null;
            }
        }
        /// <summary>
        /// Redraws one preview. num uses the same 1-16 numbering as MakeThubnail, and each case
        /// repeats that method's block for the slot. For example, num 11 reads
        /// SolsavikLaunchBGV3.mp4 or .wmv into image11. Values outside 1-16, including the 0 that
        /// comes from comboBox2 index -1, match no case and change nothing.
        /// </summary>
        private void MakeThubnailEach(int num)
        {
            // Each case ends in break, so exactly one preview is touched per call.
            switch (num)
            {
                // Image slot 1: SolsavikLaunchBGI1.png into image1.
                case 1:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI1.png") == true)
                            {
                                // Sized from image1, like every slot in MakeThubnail, so a redrawn
                                // preview matches the one drawn on load.
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI1.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image1.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image1.Stretch = System.Windows.Media.Stretch.Uniform;
								image1.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image1.Source = null;
                            }
                        }
                        catch
                        {
                            // A failure clears only this preview. The exception does not reach
                            // btnSetBGIBGV_Click's finally block.
                            image1.Source = null;
                        }
                        break;
                    }
                // Image slot 2: SolsavikLaunchBGI2.png into image2.
                case 2:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI2.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI2.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image2.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image2.Stretch = System.Windows.Media.Stretch.Uniform;
								image2.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image2.Source = null;
                            }
                        }
                        catch
                        {
                            image2.Source = null;
                        }
                        break;
                    }
                // Image slot 3: SolsavikLaunchBGI3.png into image3.
                case 3:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI3.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI3.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image3.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image3.Stretch = System.Windows.Media.Stretch.Uniform;
								image3.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image3.Source = null;
                            }
                        }
                        catch
                        {
                            image3.Source = null;
                        }
                        break;
                    }
                // Image slot 4: SolsavikLaunchBGI4.png into image4.
                case 4:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI4.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI4.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image4.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image4.Stretch = System.Windows.Media.Stretch.Uniform;
								image4.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image4.Source = null;
                            }
                        }
                        catch
                        {
                            image4.Source = null;
                        }
                        break;
                    }
                // Image slot 5: SolsavikLaunchBGI5.png into image5.
                case 5:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI5.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI5.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image5.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image5.Stretch = System.Windows.Media.Stretch.Uniform;
								image5.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image5.Source = null;
                            }
                        }
                        catch
                        {
                            image5.Source = null;
                        }
                        break;
                    }
                // Image slot 6: SolsavikLaunchBGI6.png into image6.
                case 6:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI6.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI6.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image6.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image6.Stretch = System.Windows.Media.Stretch.Uniform;
								image6.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image6.Source = null;
                            }
                        }
                        catch
                        {
                            image6.Source = null;
                        }
                        break;
                    }
                // Image slot 7: SolsavikLaunchBGI7.png into image7.
                case 7:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI7.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI7.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image7.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image7.Stretch = System.Windows.Media.Stretch.Uniform;
								image7.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image7.Source = null;
                            }
                        }
                        catch
                        {
                            image7.Source = null;
                        }
                        break;
                    }
                // Image slot 8: SolsavikLaunchBGI8.png into image8.
                case 8:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGI8.png") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGI8.png", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image8.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image8.Stretch = System.Windows.Media.Stretch.Uniform;
								image8.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image8.Source = null;
                            }
                        }
                        catch
                        {
                            image8.Source = null;
                        }
                        break;
                    }
                // Video slot 1 (comboBox2 index 8): SolsavikLaunchBGV1 into image9.
                case 9:
                    {
                        try
                        {
                            // As in MakeThubnail, the .mp4 file takes precedence over a .wmv file
                            // for the same slot.
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV1.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV1.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image9.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image9.Stretch = System.Windows.Media.Stretch.Uniform;
										image9.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
							}
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV1.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV1.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image9.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image9.Stretch = System.Windows.Media.Stretch.Uniform;
										image9.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image9.Source = null;
                            }
                        }
                        catch
                        {
                            image9.Source = null;
                        }
                        break;
                    }
                // Video slot 2: SolsavikLaunchBGV2 into image10.
                case 10:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV2.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV2.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image10.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image10.Stretch = System.Windows.Media.Stretch.Uniform;
										image10.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV2.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV2.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image10.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image10.Stretch = System.Windows.Media.Stretch.Uniform;
								image10.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image10.Source = null;
                            }
                        }
                        catch
                        {
                            image10.Source = null;
                        }
                        break;
                    }
                // Video slot 3: SolsavikLaunchBGV3 into image11.
                case 11:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV3.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV3.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image11.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image11.Stretch = System.Windows.Media.Stretch.Uniform;
										image11.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV3.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV3.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image11.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image11.Stretch = System.Windows.Media.Stretch.Uniform;
										image11.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image11.Source = null;
                            }
                        }
                        catch
                        {
                            image11.Source = null;
                        }
                        break;
                    }
                // Video slot 4: SolsavikLaunchBGV4 into image12.
                case 12:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV4.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV4.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image12.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image12.Stretch = System.Windows.Media.Stretch.Uniform;
										image12.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV4.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV4.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image12.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image12.Stretch = System.Windows.Media.Stretch.Uniform;
								image12.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image12.Source = null;
                            }
                        }
                        catch
                        {
                            image12.Source = null;
                        }
                        break;
                    }
                // Video slot 5: SolsavikLaunchBGV5 into image13.
                case 13:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV5.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV5.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image13.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image13.Stretch = System.Windows.Media.Stretch.Uniform;
										image13.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV5.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV5.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image13.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image13.Stretch = System.Windows.Media.Stretch.Uniform;
								image13.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image13.Source = null;
                            }
                        }
                        catch
                        {
                            image13.Source = null;
                        }
                        break;
                    }
                // Video slot 6: SolsavikLaunchBGV6 into image14.
                case 14:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV6.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV6.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image14.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image14.Stretch = System.Windows.Media.Stretch.Uniform;
										image14.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV6.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV6.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
								image14.Source = null;	//おかしい時がある、nullしてからだと直った、けど
								image14.Stretch = System.Windows.Media.Stretch.Uniform;
								image14.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image14.Source = null;
                            }
                        }
                        catch
                        {
                            image14.Source = null;
                        }
                        break;
                    }
                // Video slot 7: SolsavikLaunchBGV7 into image15.
                case 15:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV7.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV7.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image15.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image15.Stretch = System.Windows.Media.Stretch.Uniform;
										image15.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV7.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV7.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image15.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image15.Stretch = System.Windows.Media.Stretch.Uniform;
										image15.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image15.Source = null;
                            }
                        }
                        catch
                        {
                            image15.Source = null;
                        }
                        break;
                    }
                // Video slot 8 (comboBox2 index 15): SolsavikLaunchBGV8 into image16.
                case 16:
                    {
                        try
                        {
                            if (File.Exists(MyFolder + "SolsavikLaunchBGV8.mp4") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV8.mp4", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image16.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image16.Stretch = System.Windows.Media.Stretch.Uniform;
										image16.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else if (File.Exists(MyFolder + "SolsavikLaunchBGV8.wmv") == true)
                            {
                                BitmapSource source = GetThumbnail(MyFolder + "SolsavikLaunchBGV8.wmv", (int)image1.Width, (int)image1.Height, ThumbnailType.Any);
								BitmapSource cc = source;
										image16.Source = null;	//おかしい時がある、nullしてからだと直った、けど
										image16.Stretch = System.Windows.Media.Stretch.Uniform;
										image16.Source = cc.Clone();	//クローンしないとうまくいかない時がある
								cc=null;
                            }
                            else
                            {
                                image16.Source = null;
                            }
                        }
                        catch
                        {
                            image16.Source = null;
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Asks the Windows shell for a file's image, the same one Explorer would show, and
        /// converts it to a WPF bitmap. It creates a shell item that exposes
        /// IShellItemImageFactory, requests an HBITMAP of about the given size, and copies it into
        /// a BitmapSource. The finally block frees both native resources. Exceptions are not caught
        /// here; the callers in this class catch them per slot.
        /// </summary>
        public static BitmapSource GetThumbnail(string fileName, int desiredWidth, int desiredHeight, ThumbnailType type)
        {
            // Set before try so the finally block can see it.
            object shellItem = null;
            // Zero until GetImage fills it, so the finally block has a defined handle to pass even
            // if an earlier step throws.
            IntPtr hBitmap = IntPtr.Zero;
            try
            {
                // This GUID is the same as the one in the IShellItemImageFactory declaration
                // below. Asking for it makes the returned object castable to that interface.
                Guid shellItem2Guid = new Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b");
                // The null bind context means default parsing of the path. The object comes back
                // through the out parameter as IUnknown.
                SHCreateItemFromParsingName(fileName, System.IntPtr.Zero, ref shellItem2Guid, out shellItem);
                // The cast goes through the COM runtime callable wrapper. It works because the
                // interface requested above is the one cast to here.
                var imageFactory = (IShellItemImageFactory)shellItem;
                // BIGGERSIZEOK lets the shell return a larger cached image instead of scaling to
                // the exact size. The image control's Uniform stretch then fits it.
                var options = SIIGBF.BIGGERSIZEOK;
                // The equality tests mean only the exact values Icon or Thumbnail add a flag. Any
                // (0x3) matches neither, so options stays 0x01.
                if (type == BGmanager.ThumbnailType.Icon)
                {
                    // Restricts the result to the file's icon.
                    options |= SIIGBF.ICONONLY;
                }
                else if (type == BGmanager.ThumbnailType.Thumbnail)
                {
                    // Restricts the result to a real thumbnail, with no icon fallback.
                    options |= SIIGBF.THUMBNAILONLY;
                }
                // The requested size is passed by value as a SIZE struct. For a 160x90 control it
                // would be cx=160, cy=90. The HBITMAP is written through the out parameter.
                imageFactory.GetImage(new SIZE() { cx = desiredWidth, cy = desiredHeight }, options, out hBitmap);
                // Copies the GDI bitmap's pixels into a new WPF bitmap. Passing IntPtr.Zero as the
                // palette and Int32Rect.Empty takes the whole bitmap, and FromEmptyOptions keeps
                // its size.
                var source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // A frozen bitmap is read-only and can be used from any thread.
                source.Freeze();
                // Cloning a frozen Freezable gives a modifiable copy, and that copy is what
                // callers receive.
                return source.Clone();
            }
            finally
            {
                // Runs after the pixels were copied or after a failure, and releases the GDI
                // handle that the shell gave to the caller.
                DeleteObject(hBitmap);
                // Releases the COM reference held through shellItem's wrapper once the image is
                // taken.
                Marshal.ReleaseComObject(shellItem);
            }
        }
		/// <summary>
		/// A minimal COM declaration of the shell interface. Since GetImage is its only method, the
		/// single entry matches the native vtable slot after IUnknown.
		/// </summary>
		[ComImportAttribute()]
		[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
		[GuidAttribute("BCC18B79-BA16-442F-80C4-8A59C30C463B")]
		interface IShellItemImageFactory
		{
			/// <summary>
			/// PreserveSig keeps the native signature, so the runtime does not convert a returned
			/// HRESULT into an exception. Because the return type is void, that HRESULT is not seen
			/// here.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void GetImage([In] SIZE size, [In] SIIGBF flags, [Out] out IntPtr phbm);
		}

		/// <summary>
		/// Mirrors the native option flags of IShellItemImageFactory::GetImage. Values can be
		/// combined with |, and GetThumbnail uses only BIGGERSIZEOK, ICONONLY and THUMBNAILONLY.
		/// </summary>
		[Flags]
		internal enum SIIGBF
		{
			/// <summary>
			/// Zero, the default: scale the image to fit the requested size.
			/// </summary>
			RESIZETOFIT = 0x00,
			/// <summary>
			/// Allow a larger image than requested. GetThumbnail always sets this.
			/// </summary>
			BIGGERSIZEOK = 0x01,
			/// <summary>
			/// Return an image only if it can be made without reading the file from disk.
			/// </summary>
			MEMORYONLY = 0x02,
			/// <summary>
			/// Return only the icon, never a content thumbnail.
			/// </summary>
			ICONONLY = 0x04,
			/// <summary>
			/// Return only a content thumbnail, never an icon.
			/// </summary>
			THUMBNAILONLY = 0x08,
			/// <summary>
			/// Return an image only if it is already in the thumbnail cache.
			/// </summary>
			INCACHEONLY = 0x10,
			/// <summary>
			/// Crop the image to a square.
			/// </summary>
			CROPTOSQUARE = 0x20,
			/// <summary>
			/// Allow wide thumbnails.
			/// </summary>
			WIDETHUMBNAILS = 0x40,
			/// <summary>
			/// Draw the icon on a background.
			/// </summary>
			ICONBACKGROUND = 0x80,
			/// <summary>
			/// Allow the image to be scaled above its stored size.
			/// </summary>
			SCALEUP = 0x100
		}

		/// <summary>
		/// Sequential layout gives two consecutive 32-bit fields, matching the Win32 SIZE that
		/// GetImage takes by value.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SIZE
		{
			/// <summary>
			/// Width in pixels.
			/// </summary>
			public int cx;
			/// <summary>
			/// Height in pixels.
			/// </summary>
			public int cy;
		}
		#region xamlから生成される書きたくない部分
		/// <summary>
		/// Runs after the first render, when the window already has a native handle.
		/// WindowInteropHelper.Handle is zero before the window's source is created, so the style
		/// change cannot be done in the constructor.
		/// </summary>
		private void Window_ContentRendered(object sender , EventArgs e)
		{
			// The flag becomes true for reported versions 6.2 and above. For example, 6.1 gives
			// Major 6 and Minor 1, fails the Minor >= 2 test, and leaves the flag false.
			bool IsAtLeastWin81 = false;
			// OSVersion reports the version the process is allowed to see. Without a compatibility
			// manifest, newer systems report 6.2.
			OperatingSystem ope = System.Environment.OSVersion;
			// Non-NT platforms never set the flag, so they always go on to the .NET check.
			if (ope.Platform == System.PlatformID.Win32NT)
			{
				// Any major version of 10 or higher counts without a minor-version check.
				if (ope.Version.Major >= 10)
				{
					IsAtLeastWin81 = true;
				}
				else if (ope.Version.Major == 6)
				{
					// Within major 6, only minor 2 and above count.
					if (ope.Version.Minor >= 2)
				{
						IsAtLeastWin81 = true;
					}
				}
			}
			// On 6.2 and later nothing more happens, and the close button is left as it is.
			if ( ! IsAtLeastWin81 )
			{
				// Windows 8 より前の環境で .NET Framework 4.5 以降が入っていなければ×ボタンを伏せる
				#region .NET Framework 4.5 以降が入っているか調べる
				using( Microsoft.Win32.RegistryKey	key	=
				Microsoft.Win32.RegistryKey.OpenBaseKey( Microsoft.Win32.RegistryHive.LocalMachine ,Microsoft.Win32.RegistryView.Registry32 ).OpenSubKey( @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\" ))
				{
					// The Release value under NDP\v4\Full exists only with .NET Framework 4.5 or
					// later. Either a missing key or a missing value is treated as "not
					// installed", and then the close button is hidden.
					if( key == null || key.GetValue( "Release" ) == null )
					{
						// The native handle of this WPF window, needed by the Win32 style calls.
						IntPtr hwnd = new WindowInteropHelper( this ).Handle;
						// 4 means a 32-bit process, where only GetWindowLong and SetWindowLong are
						// exported. Otherwise the Ptr forms are used.
						if( IntPtr.Size == 4 )
						{
							// Reads the style and clears only WS_SYSMENU. For example, 0x00CF0000
							// becomes 0x00C70000, and the title bar loses its system menu and
							// close button.
							SetWindowLong( hwnd , GWL_STYLE , GetWindowLong( hwnd , GWL_STYLE ) & ~WS_SYSMENU);
						}
						else
						{
							// Same bit clear on a 64-bit value. The style is read as a pointer,
							// widened with ToInt64, masked and wrapped back into an IntPtr for the
							// write.
							SetWindowLongPtr( hwnd , GWL_STYLE , new IntPtr( GetWindowLongPtr( hwnd , GWL_STYLE ).ToInt64() & ~WS_SYSMENU ) );
						}
					}
				}
				#endregion
			}
		}
		#endregion
	}
}
