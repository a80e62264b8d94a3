/*
 * Carries out spoken system commands: locking, suspending, switching the monitor off, telling the
 * time, date and battery state, and opening the user's folders. Each spoken reply goes through
 * SpeechSynthesis.Speak, and the Win32 calls go through the user32 imports declared here. The
 * folder methods are static and hand a path to the shell. BatteryInfo reads the power status
 * object captured when the instance is built.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ORIS2
{
    class SystemCommands
    {

        /// <summary>
        /// Broadcast handle, so the message goes to every top-level window rather than one.
        /// </summary>
        private int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Used with WM_SYSCOMMAND, where the lParam picks the monitor state: -1 on, 1 low power, 2
        /// off.
        /// </summary>
        private const int SC_MONITORPOWER = 0xF170;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int MONITOR_ON = -1;
        private const int MONITOR_OFF = 2;
        private const int MONITOR_STANBY = 1;

        [DllImport("user32.dll")]
        public static extern void LockWorkStation();
        [DllImport("user32.dll")]
        public static extern int ExitWindowsEx(int uFlags, int dwReason);
        [DllImport("user32.dll")]
        private static extern int SendMessage(int hWnd, int hMsg, int wParam, int lParam);

        /// <summary>
        /// Taken once when the object is created, and read by BatteryInfo.
        /// </summary>
        PowerStatus _PowerStatus = SystemInformation.PowerStatus;

        public void SecureStation()
        {
            SystemCommands.LockWorkStation();
            SpeechSynthesis.Speak("Your computer is now secure.");
        }

        public void SleepStation()
        {
            // The reply is requested before suspending, because once the call below takes effect
            // the machine stops running.
            SpeechSynthesis.Speak("Your computer is about to sleep. Good Bye.");
            // Suspend rather than hibernate; the two true arguments force the suspend and disable
            // wake events.
            Application.SetSuspendState(PowerState.Suspend, true, true);
        }

        public void SleepMonitor()
        {
            SpeechSynthesis.Speak("I am now shutting off your monitor.");
            // Sends MONITOR_OFF as the lParam to all windows through the broadcast handle.
            SendMessage(HWND_BROADCAST, WM_SYSCOMMAND, SC_MONITORPOWER, MONITOR_OFF);
        }

        public void CurrentTime()
        {
            // "hh:mm tt" gives 12-hour time with a two-digit hour and AM or PM, so 14:05 is read
            // as "02:05 PM".
            SpeechSynthesis.Speak(@"The current time is " + DateTime.Now.ToString("hh:mm tt"));
        }

        public void CurrentDate()
        {
            // Gives the weekday name, month name, two-digit day and four-digit year.
            SpeechSynthesis.Speak(@"The current date is " + DateTime.Now.ToString("dddd MMMM dd yyyy"));
        }

        public void BatteryInfo()
        {
            BatteryChargeStatus charging = _PowerStatus.BatteryChargeStatus;
            // BatteryLifePercent is a fraction from 0 to 1, so 0.57 becomes 57. Convert rounds to
            // the nearest whole number rather than truncating.
            int percent = Convert.ToInt16(Convert.ToDouble(_PowerStatus.BatteryLifePercent) * 100);
            // BatteryChargeStatus is a flags enum, so each case matches only that exact
            // combination. A charging battery is reported through the High, Low or Critical pairs,
            // and any unlisted combination, such as Charging alone, falls to the default reply.
            switch (charging)
            {
                case BatteryChargeStatus.High | BatteryChargeStatus.Charging:
                {
                    SpeechSynthesis.Speak(@"Your battery is currently charging and is at " + percent + " percent.");
                    break;
                }
                case BatteryChargeStatus.Critical | BatteryChargeStatus.Charging:
                {
                    SpeechSynthesis.Speak(@"Your battery is currently charging and is at " + percent + " percent.");
                    break;
                }
                case BatteryChargeStatus.Low | BatteryChargeStatus.Charging:
                {
                    SpeechSynthesis.Speak(@"Your battery is currently charging and is at " + percent + " percent.");
                    break;
                }
                case BatteryChargeStatus.Critical:
                {
                    SpeechSynthesis.Speak(@"Your battery level is critical at " + percent + " percent.");
                    break;
                }
                case BatteryChargeStatus.High:
                {
                    // This case alone waits one second before speaking.
                    Thread.Sleep(1000);
                    SpeechSynthesis.Speak(@"Your battery level is high at " + percent + " percent.");
                    break;
                }
                case BatteryChargeStatus.Low:
                {
                    SpeechSynthesis.Speak(@"Your battery level is low at " + percent + " percent.");
                    break;
                }
                case BatteryChargeStatus.NoSystemBattery:
                {
                    SpeechSynthesis.Speak(@"Your system does not have a battery to report about.");
                    break;
                }
                case BatteryChargeStatus.Unknown:
                {
                    SpeechSynthesis.Speak(@"Your status is currently unknown.");
                    break;
                }
                default:
                    SpeechSynthesis.Speak(@"Your battery is at " + percent + " percent.");
                    break;
            }
        }

        public static void MyDocuments()
        {
            // SpecialFolder.Personal is the user's Documents folder, and starting a folder path
            // opens it in the shell.
            System.Diagnostics.Process.Start(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
        }

        public static void MyMusic()
        {
            System.Diagnostics.Process.Start(Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic));
        }

        public static void MyVideos()
        {
            System.Diagnostics.Process.Start(Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos));
        }

        public static void MyPictures()
        {
            System.Diagnostics.Process.Start(Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures));
        }

        public static void MyHome()
        {
            System.Diagnostics.Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }

        public static void MyComputer()
        {
            // MyComputer is a virtual folder with no path, so the shell opens it by its class id.
            System.Diagnostics.Process.Start("explorer.exe", "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
        }
        [DllImport("winmm.dll")]
        private static extern int mciSendString(string command, StringBuilder buffer, int bufferSize, IntPtr hwndCallback);
    }

}
