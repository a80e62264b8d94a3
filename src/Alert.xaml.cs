/*
 * Shows an alert window whose message pulses until it is dismissed, and acts on its data string
 * when it loads. A path containing a backslash goes to whatever subscribes to the static playSong
 * event, "alarm1" to "alarm3" play bundled sounds, and a unit:state code switches an X10 device.
 * Dismissing stops the sounds and, for path alerts, asks subscribers to pause music. Unless the
 * alert repeats, dismissing also deletes the stored alarm by name.
 */
using Vallelunga;
using Vallelunga.HomeAutomation;
using Vallelunga.HomeAutomation.X10;
using System;
using System.IO.MemoryMappedFiles;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;

namespace ORIS2
{
    public partial class Alert : Window
    {
        /// <summary>
        /// Raised with the file path when the alert's data holds a backslash; the window does not
        /// play the file itself.
        /// </summary>
        public delegate void playSongHandler(string location);
        public static event playSongHandler playSong;

        public delegate void changeMusicStatusHandler(musicStatus x);
        public static event changeMusicStatusHandler changeMusicStatus;

        private string data;
        private string message;
        private Storyboard _pulse;
        private bool repeat;
        private string name;
        /// <summary>
        /// Each player wraps one embedded sound. Play starts it once in the background, and
        /// dismissing stops all three.
        /// </summary>
        System.Media.SoundPlayer _a1 = new System.Media.SoundPlayer(global::ORIS2.Properties.Resources.alarms1);
        System.Media.SoundPlayer _a2 = new System.Media.SoundPlayer(global::ORIS2.Properties.Resources.alarms2);
        System.Media.SoundPlayer _a3 = new System.Media.SoundPlayer(global::ORIS2.Properties.Resources.alarms3);


        public Alert(string _data, string _message, object _repeat, string _name)
        {
            // Convert.ToBoolean accepts a bool, a string such as "True", or null, which gives
            // false.
            repeat = Convert.ToBoolean(_repeat);
            data = _data;
            message = _message;
            name = _name;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtMessage.Content = message;

            _pulse = (Storyboard)FindResource("Pulse");
            _pulse.RepeatBehavior = RepeatBehavior.Forever;
            _pulse.Begin();

            //Play sounds
            if (data.Contains("\\"))
                playSong(data);
            else
            {
                // This check runs before the colon case, so a value holding both "alarm" and a
                // colon is treated as an alarm. Alarm names other than the three below play
                // nothing.
                if (data.Contains("alarm"))
                {
                    switch (data)
                    {
                        case "alarm1":
                            _a1.Play();
                            break;
                        case "alarm2":
                            _a2.Play();
                            break;
                        case "alarm3":
                            _a3.Play();
                            break;
                    }
                }
                else if (data.Contains(":"))
                {
                    // Device codes have the form "<unit>:<state>" with unit 1 to 16. X10command
                    // takes a zero-based device index and sends index + 1, so "5:1" switches unit
                    // 5 on. A state other than ":0" or ":1", or a value with no colon, does nothing.
                    int colon = data.IndexOf(":");
                    switch (data.Substring(colon))
                    {
                        case ":0":
                            X10.X10command(0, Convert.ToInt32(data.Substring(0, colon)) - 1, X10Command.Off);
                            break;
                        case ":1":
                            X10.X10command(0, Convert.ToInt32(data.Substring(0, colon)) - 1, X10Command.On);
                            break;
                    }
                }
            }
        }

        private void btnDimiss_Click(object sender, RoutedEventArgs e)
        {
            _a1.Stop();
            _a2.Stop();
            _a3.Stop();

            // An exception from raising the event, such as when nothing subscribes, is swallowed
            // so that dismissal still goes on.
            try
            {
                if (data.Contains("\\"))
                    changeMusicStatus(musicStatus.pause);
            }
            catch { }

            // A one-shot alarm is removed from storage by name and the change is committed before
            // the window closes.
            if (!repeat)
            {
                DataControl DC = new DataControl();
                DataStorage DS = DC.LoadData();
                DS.RemoveAlarm(name);
                DC.CommitData(DS);
            }

            this.Close();
        }
    }
}
