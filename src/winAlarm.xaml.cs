/*
 * Runs a wizard that builds one alarm: the start buttons record the alarm kind in at, the
 * name-and-time step leads to a kind-specific step, and each finish handler turns the hour, minute
 * and half-day pickers into a time of day. It then stores the alarm through AddAlarm and
 * CommitData, raises the static newAlarmData event and closes. location holds the chosen MP3 path,
 * and three SoundPlayers preview the built-in alarm sounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Media;
using Vallelunga.HomeAutomation.X10;
using System.Windows.Threading;
namespace ORIS2
{
    /// <summary>
    /// Interaction logic for winAlarm.xaml
    /// </summary>
    public partial class winAlarm : Window
    {
        /// <summary>
        /// Set by the three start buttons and read by btnNextONE_Click to pick the next grid.
        /// </summary>
        alarmType at;
        /// <summary>
        /// Path of the chosen MP3; it is empty until a file is picked, which btnFinishMusic_Click
        /// checks.
        /// </summary>
        string location;
        /// <summary>
        /// Static, so listeners subscribe on the class rather than on each window; it is raised
        /// after each successful commit.
        /// </summary>
        public static event newAlarmDataHandler newAlarmData;
        public delegate void newAlarmDataHandler();
        SoundPlayer _a1 = new SoundPlayer(global::ORIS2.Properties.Resources.alarms1);
        SoundPlayer _a2 = new SoundPlayer(global::ORIS2.Properties.Resources.alarms2);
        SoundPlayer _a3 = new SoundPlayer(global::ORIS2.Properties.Resources.alarms3);
        public winAlarm()
        {
            
            InitializeComponent();
        }

        
              private void btnAlarmMusic_Click(object sender, RoutedEventArgs e)
        {
            at = alarmType.Music;
            gridStart.Visibility = Visibility.Collapsed;
            gridNameTime.Visibility = Visibility.Visible;
            
        }
        private void btnAlarmX10_Click(object sender, RoutedEventArgs e)
        {
            at = alarmType.X10;
            gridStart.Visibility = Visibility.Collapsed;
            gridNameTime.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The noise button selects alarmType.Text, which leads to the alarm-sound grid in
        /// btnNextONE_Click.
        /// </summary>
        private void btnAlarmNoise_Click(object sender, RoutedEventArgs e)
        {
            at = alarmType.Text;
            gridStart.Visibility = Visibility.Collapsed;
            gridNameTime.Visibility = Visibility.Visible;
        }
        private void winAlarmStageONE_Loaded(object sender, RoutedEventArgs e)
        {
            location = "";
            
            DateTime d = DateTime.Now;
            // Hour items run from 1 to 12, minute items from 0 to 59 and device items from 1 to
            // 16, which the index arithmetic below relies on.
            for (int x = 1; x < 13; x++)
                this.AlarmHour.Items.Add(x);
            for (int x = 0; x < 60; x++)
                this.AlarmMinute.Items.Add(x);
            for (int x = 1; x < 17; x++)
                this.AlarmDeviceNum.Items.Add(x);
            // Minute items start at 0, so the current minute is also its index.
            this.AlarmMinute.SelectedIndex = d.Minute;
            this.AlarmDeviceNum.SelectedIndex = 0;
            string hi = d.ToString("hh");
            // Hour items start at 1, so the 12-hour value is shifted down by one; at 3 PM "hh"
            // gives "03", which is index 2, the item 3.
            this.AlarmHour.SelectedIndex = Convert.ToInt32(hi) - 1;
            this.AlarmPMAM.SelectedItem = d.ToString("tt");

        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnSelectMusic_Click(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "MP3 (.mp3)|*.mp3"; 

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                location = dlg.FileName;
                btnSelectMusic.Content = "Music Selected!";
            }
        }
        private void btnStartOver_Click(object sender, RoutedEventArgs e)
        {
            // Returns to the first step by hiding every later grid and putting the pickers, name,
            // repeat box, device fields and sound choice back to their starting values.
            gridNameTime.Visibility = Visibility.Collapsed;
            gridX10.Visibility = Visibility.Collapsed;
            gridAlarm.Visibility = Visibility.Collapsed;
            gridMusicText.Visibility = Visibility.Collapsed;
            gridStart.Visibility = Visibility.Visible;

            DateTime d = DateTime.Now;
             this.AlarmMinute.SelectedIndex = d.Minute;
             this.AlarmMinute.SelectedIndex = d.Minute;
            string hi = d.ToString("hh");
            this.AlarmHour.SelectedIndex = Convert.ToInt32(hi) - 1;
            this.AlarmPMAM.SelectedItem = d.ToString("tt");

            this.txtAlarmName.Text = "";
            chkAlarmRepeat.IsChecked = false;
            this.AlarmDeviceNum.SelectedIndex = 0;
            this.AlarmDeviceStatus.SelectedIndex = 0;
            optAlarm1.IsChecked = true;
            
        }
        private void btnFinishX10_Click(object sender, RoutedEventArgs e)
        {
            DataControl dc = new DataControl();
            DataStorage data = dc.LoadData();
            // Encodes the device as its number and the index of its status, joined by a colon;
            // device 3 with status index 1 gives "3:1".
            string x = (AlarmDeviceNum.SelectedValue.ToString());
            x = x + ":" + AlarmDeviceStatus.SelectedIndex.ToString();
            int hour = (int)AlarmHour.SelectedValue;
            // Converts the 12-hour picker to 0 to 23: 12 first becomes 0, then index 0 of
            // AlarmPMAM adds 12, so 7 with index 0 gives 19 and 12 with index 1 gives 0.
            if (hour == 12)
                hour = 0;
            if (AlarmPMAM.SelectedIndex == 0)
                hour += 12;
            // Only the time of day is built from the pickers; the date part is the minimum
            // DateTime date.
            DateTime time = new DateTime(1, 1, 1, hour, (int)AlarmMinute.SelectedValue, 00);
            // The arguments are the name, the repeat flag, the time, this step's text box and the
            // encoded device string.
            data.AddAlarm(txtAlarmName.Text, (bool)chkAlarmRepeat.IsChecked, time, txtX10Text.Text, x);
            dc.CommitData(data);
            // Raised after CommitData, so listeners that reload the stored data see the new alarm.
            newAlarmData();
            this.Close();
        }
        private void btnFinishMusic_Click(object sender, RoutedEventArgs e)
        {
            // A song must be chosen before the alarm is stored; otherwise the window stays open
            // with a prompt.
            if (location != "")
            {
                DataControl dc = new DataControl();
                DataStorage data = dc.LoadData();
                int hour = (int)AlarmHour.SelectedValue;
                if (hour == 12)
                    hour = 0;
                if (AlarmPMAM.SelectedIndex == 0)
                    hour += 12;
                DateTime time = new DateTime(1, 1, 1, hour, (int)AlarmMinute.SelectedValue, 00);
                // Here the last argument is the MP3 path in place of a device string.
                data.AddAlarm(txtAlarmName.Text, (bool)chkAlarmRepeat.IsChecked, time, txtMusicText.Text, location);
                dc.CommitData(data);
                newAlarmData();
                this.Close();
            }
            else
            {
                MessageBox.Show("Woops. It looks like you forgot to select a song!");
            }
        }
        private void btnFinishAlarmSound(object sender, RoutedEventArgs e)
        {
            // Stops any preview still playing before the window closes.
            _a2.Stop();
            _a1.Stop();
            _a3.Stop();
            DataControl dc = new DataControl();
            DataStorage data = dc.LoadData();
            string x = "";
            // The radio buttons are checked in order, so a later checked one would win; with none
            // checked, the sound key stays empty.
            if ((bool)optAlarm1.IsChecked)
                x = "alarm1";
            if ((bool)optAlarm2.IsChecked)
                x = "alarm2";
            if ((bool)optAlarm3.IsChecked)
                x = "alarm3";
            
            int hour = (int)AlarmHour.SelectedValue;
            if (hour == 12)
                hour = 0;
            if (AlarmPMAM.SelectedIndex == 0)
                hour += 12;
            DateTime time = new DateTime(1, 1, 1, hour, (int)AlarmMinute.SelectedValue, 00);
            data.AddAlarm(txtAlarmName.Text, (bool)chkAlarmRepeat.IsChecked, time, txtAlarmText.Text, x);
            dc.CommitData(data);
            newAlarmData();
          
            this.Close();
        }
        private void btnNextONE_Click(object sender, RoutedEventArgs e)
        {
            // An empty name keeps the user on this step.
            if (txtAlarmName.Text != "")
            {
                gridNameTime.Visibility = Visibility.Collapsed;

                switch (at)
                {
                    case alarmType.X10:
                        gridX10.Visibility = Visibility.Visible;
                        break;
                    case alarmType.Music:
                        gridMusicText.Visibility = Visibility.Visible;
                        break;
                    case alarmType.Text:
                        gridAlarm.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Please enter an alarm name!");
            }

        }
        /// <summary>
        /// Each sample button toggles its own player, where the label "|&gt;" means idle and "||"
        /// means playing; the other two labels are reset to "|&gt;".
        /// </summary>
        private void AlarmSample3_Click(object sender, RoutedEventArgs e)
        {
            AlarmSample2.Content = "|>";
            AlarmSample1.Content = "|>";
            if (AlarmSample3.Content.ToString() == "|>")
            {
                AlarmSample3.Content = "||";
                _a3.Play();
            }
            else
            {
                AlarmSample3.Content = "|>";
                _a3.Stop();
            }
        }

        /// <summary>
        /// Same toggle as AlarmSample3_Click, for the second sound.
        /// </summary>
        private void AlarmSample2_Click(object sender, RoutedEventArgs e)
        {
            AlarmSample1.Content = "|>";
            AlarmSample3.Content = "|>";
            if (AlarmSample2.Content.ToString() == "|>")
            {
                AlarmSample2.Content = "||";
                _a2.Play();
            }
            else
            {
                AlarmSample2.Content = "|>";
                _a2.Stop();
            }
        }

        /// <summary>
        /// Same toggle, for the first sound.
        /// </summary>
        private void AlarmSample1_Click(object sender, RoutedEventArgs e)
        {
            AlarmSample2.Content = "|>";
            AlarmSample3.Content = "|>";
            if (AlarmSample1.Content.ToString() == "|>")
            {
                AlarmSample1.Content = "||";
                _a1.Play();
            }
            else
            {
                AlarmSample1.Content = "|>";
                _a1.Stop();
            }
        }




       
    }
}
