using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LordeNor
{
    /// <summary>
    /// 範囲キャプチャ (copy mode 7 of the grab hotkey): the whole screen is taken when the window
    /// opens and shown under a dimmed layer; the rectangle dragged with the left button is copied
    /// to the clipboard as an image. Esc or the right button closes it without copying.
    /// </summary>
    public partial class Window2 : Window
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private readonly BitmapSource screen;
        private System.Windows.Point start;
        private bool dragging;

        public Window2()
        {
            InitializeComponent();

            // The virtual screen spans every monitor, in pixels.
            System.Drawing.Rectangle vs = System.Windows.Forms.SystemInformation.VirtualScreen;
            using (Bitmap bmp = new Bitmap(vs.Width, vs.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(vs.X, vs.Y, 0, 0, bmp.Size);
                }
                IntPtr hBitmap = bmp.GetHbitmap();
                try
                {
                    screen = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
            screen.Freeze();
            screenImage.Source = screen;

            // The same area in WPF units.
            Left = SystemParameters.VirtualScreenLeft;
            Top = SystemParameters.VirtualScreenTop;
            Width = SystemParameters.VirtualScreenWidth;
            Height = SystemParameters.VirtualScreenHeight;
        }

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            start = e.GetPosition(canvas);
            dragging = true;
            canvas.CaptureMouse();
            ShowSelection(start);
            selection.Visibility = Visibility.Visible;
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                ShowSelection(e.GetPosition(canvas));
            }
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!dragging)
            {
                return;
            }
            dragging = false;
            canvas.ReleaseMouseCapture();

            Rect sel = new Rect(start, e.GetPosition(canvas));
            // WPF units to screen pixels.
            double sx = screen.PixelWidth / canvas.ActualWidth;
            double sy = screen.PixelHeight / canvas.ActualHeight;
            int x = Math.Max(0, (int)Math.Round(sel.X * sx));
            int y = Math.Max(0, (int)Math.Round(sel.Y * sy));
            int w = Math.Min(screen.PixelWidth - x, (int)Math.Round(sel.Width * sx));
            int h = Math.Min(screen.PixelHeight - y, (int)Math.Round(sel.Height * sy));
            if (w > 0 && h > 0)
            {
                Clipboard.SetImage(new CroppedBitmap(screen, new Int32Rect(x, y, w, h)));
            }
            Close();
        }

        private void ShowSelection(System.Windows.Point p)
        {
            Canvas.SetLeft(selection, Math.Min(start.X, p.X));
            Canvas.SetTop(selection, Math.Min(start.Y, p.Y));
            selection.Width = Math.Abs(p.X - start.X);
            selection.Height = Math.Abs(p.Y - start.Y);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Window_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
