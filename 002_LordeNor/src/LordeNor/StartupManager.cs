/*
 * Turns launch-at-logon on and off for the current user through a named value under the per-user
 * Windows Run registry key. The three static methods share the same key path and value name.
 * IsStartupEnabled reads that value, EnableStartup writes the running assembly's path into it, and
 * DisableStartup deletes it. Each method opens its own key handle and closes it in a finally
 * block.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Reflection;


namespace LordeNor
{
    public class StartupManager
    {
        //スタートアップ登録されているか？　登録されている場合はtrue
        public static bool IsStartupEnabled()
        {
            // The Run key sits under HKEY_CURRENT_USER, so the setting affects only the signed-in
            // user and needs no elevation.
            const string keyName = @"Software\Microsoft\Windows\CurrentVersion\Run";
            const string valueName = @"ZippyWheel";

            RegistryKey regKey = null;
            try
            {
                // Opened read-only. A missing key counts as "not registered" instead of raising an
                // error.
                regKey = Registry.CurrentUser.OpenSubKey(keyName);
                if (regKey == null)
                {
                    return false;
                }

                // Only the value's presence is tested; a value holding some other executable path
                // still yields true.
                return regKey.GetValue(valueName) != null;
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }
        //スタートアップに登録する
        public static void EnableStartup()
        {
            const string keyName = @"Software\Microsoft\Windows\CurrentVersion\Run";
            const string valueName = @"ZippyWheel";//アプリ名
            // Location is the full path of the assembly file currently executing. Windows launches
            // that path at logon.
            string value = Assembly.GetExecutingAssembly().Location;//実行ファイルのパス

            RegistryKey regKey = null;
            try
            {
                // The second argument opens the key writable; without it, SetValue would be
                // refused.
                regKey = Registry.CurrentUser.OpenSubKey(
                    keyName, true);
                // An existing value of the same name is overwritten, so calling this twice leaves
                // a single entry.
                regKey.SetValue(valueName, value);
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        //スタートアップの登録を解除する
        public static void DisableStartup()
        {
            const string keyName = @"Software\Microsoft\Windows\CurrentVersion\Run";
            const string valueName = @"ZippyWheel";

            RegistryKey regKey = null;
            try
            {
                regKey = Registry.CurrentUser.OpenSubKey(
                    keyName, true);
                // DeleteValue without a throwOnMissing argument throws when the value is absent,
                // so this call belongs after IsStartupEnabled has returned true.
                regKey.DeleteValue(valueName);
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }
    }
}
