// The tray icon itself is Window1's notifyIcon (a System.Windows.Forms.NotifyIcon). Window1.cs and
// HotKey.cs name this namespace in their using lines and use no type of it.
namespace NotificationIcon
{
}
