/*
 * Holds one process-wide modifier mask for a global hotkey. Each SetKeyFlags_ method overwrites
 * keyFlgs with a fixed combination of KeyFlags bits, so only the last call counts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


using Microsoft.Win32;

using NotificationIcon;

using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Forms;

using ns = System.Windows.Navigation;

using Keys = System.Windows.Input.Key;


namespace LordeNor
{
    public class HotKey
    {
        /// <summary>
        /// The bit values match the Win32 RegisterHotKey modifier flags and are ORed together; for
        /// example, Shift+Alt gives 0x0004 | 0x0001 = 0x0005.
        /// </summary>
        public enum KeyFlags
        {
            MOD_ALT = 0x0001,
            MOD_CONTROL = 0x0002,
            MOD_SHIFT = 0x0004,
            MOD_WIN = 0x0008
        }

        /// <summary>
        /// Starts at 0, meaning no modifier, until one of the setters runs.
        /// </summary>
        public static int keyFlgs = 0;

        public static void SetKeyFlags_ShiftAlt()
        {
            keyFlgs = (int)KeyFlags.MOD_SHIFT | (int)KeyFlags.MOD_ALT;
        }

        public static void SetKeyFlags_CtrlAlt()
        {
            keyFlgs = (int)KeyFlags.MOD_CONTROL | (int)KeyFlags.MOD_ALT;
        }

        public static void SetKeyFlags_Shift()
        {
            keyFlgs = (int)KeyFlags.MOD_SHIFT;
        }

        public static void SetKeyFlags_Ctrl()
        {
            keyFlgs = (int)KeyFlags.MOD_CONTROL;
        }

        public static void SetKeyFlags_Alt()
        {
            keyFlgs = (int)KeyFlags.MOD_ALT;
        }
    }
}
