// Stand-in for the Hardcodet.Wpf.TaskbarNotification library: its tray icon, handed on to the
// TaskbarIcon of the served package H.NotifyIcon.Wpf, which has the members SplashWindow uses.
namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : H.NotifyIcon.TaskbarIcon
    {
    }
}
