/*
 * Serves as the application's hub. On load it raises process priority, hooks a global keyboard
 * listener, and subscribes handlers here to static events raised by the speech, email, music,
 * Twitter, alarm and welcome components. The alarm, Twitter and notification handlers go through
 * the Dispatcher before creating windows or balloons. A single hidden Windows Media Player
 * instance is shared by the song, play/pause, volume and Insert-key handlers. Speech recognition
 * is started from a background thread that invokes straight back onto the UI thread, then the
 * greeting runs on its own thread and the splash window hides itself.
 */
namespace ORIS2
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using Hardcodet.Wpf.TaskbarNotification;
    using Gma.UserActivityMonitor;

    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow
    {
        #region Fields
        /// <summary>
        /// Static flag set to true in Window_Loaded, before the event subscriptions are made.
        /// </summary>
        public static bool available;

        private SpeechRecognition _SpeechRecognition;
        private EmailClass _email;
        private WMPLib.WindowsMediaPlayer wplayer;
        private Alarm _alarm;
        /// <summary>
        /// Static event raised from keyboardHook_KeyDown each time the Insert key is seen by the
        /// global hook, after any playing music has been turned down.
        /// </summary>
        public static event insertKeyPressedHandler insertKeyPressed;
        private FancyBalloon fb;
        

        internal static string message = string.Empty;
        /// <summary>
        /// Created with the splash window itself; showCommandCenter replaces it with a new instance
        /// if showing the existing one throws.
        /// </summary>
        private MainWindow _mainWindow = new MainWindow();

        /// <summary>
        /// Global keyboard hook, so keys are seen even when no window of the application has focus;
        /// its KeyDown is subscribed in Window_Loaded.
        /// </summary>
        private GlobalEventProvider gep = new GlobalEventProvider();
        #endregion

        #region Handlers
        public delegate void startSpeechEngine();

        public delegate void showTwitterGUI(TwitterWindow.twitterDirect x);

        public delegate void insertKeyPressedHandler();

        public delegate void notifyIcon(string message);

        /// <summary>
        /// Signature matches showAlarm so the argument list given to Dispatcher.Invoke in
        /// Alarm_setOffAlarm lines up with it.
        /// </summary>
        public delegate void setOffAlarm(string data, string message, object repeat, string name);
        #endregion


        public SplashWindow()
        {
            InitializeComponent();
        }




        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _email = new EmailClass();

            Process currentProcess = Process.GetCurrentProcess();
            // Raises the whole process, not just this window, to High priority.
            currentProcess.PriorityClass = ProcessPriorityClass.High;
            gep.KeyDown += new System.Windows.Forms.KeyEventHandler(keyboardHook_KeyDown);
            
            available = true;
            Fuze.onSongStart += displayNotify;
            TwitterWindow.onUpdated += displayNotify;
            Twitter.updateTwitterStatusGUI += Twitter_updateTwitterStatusGUI;
            
            
            Fuze.playSong += Fuze_playSong;
            Alert.playSong += Fuze_playSong;

            ShowMessageCommand.showCommandCenter += showCommandCenter;
            SpeechRecognition.showCommandCenter += showCommandCenter;
            SpeechRecognition.showSearch += SpeechRecognition_showSearch;
            SpeechRecognition.checkEmail += SpeechRecognition_checkEmail;
            MainWindow.checkEmail += SpeechRecognition_checkEmail;
            EmailClass.emailNotify += displayNotify;
            SpeechSynthesis.checkEmail += SpeechRecognition_checkEmail;
            DataControl.showWelcome += DataControl_showWelcome;
            Welcome.showCommandCenter += showCommandCenter;
            SpeechRecognition.terminateApplication += TerminateApplication;
            SpeechRecognition.changeMusicStatus += SpeechRecognition_changeMusicStatus;
            Alert.changeMusicStatus += SpeechRecognition_changeMusicStatus;
            SpeechRecognition.turnMusicUp += SpeechRecognition_turnMusicUp;
            // All of these are static events, so these handlers stay attached for as long as the
            // process runs.
            Alarm.setOffAlarm += Alarm_setOffAlarm;

            
            //creates an invisible media player
            
            wplayer = new WMPLib.WindowsMediaPlayer();
            
            
            //Holds the Alarm functionality
            _alarm = new Alarm();
            // The alarm is started before the speech engine thread.
            _alarm.StartAlarm();


            
            //this uses a thread to start the voice rec-con engine while the rest of the application loads
            Thread speechEngineThread = new Thread(StartSRE);
            // StartSRE only marshals back to the UI thread, so the recognizer itself is still
            // created on the UI thread.
            speechEngineThread.Start();


        }
        #endregion
        void Alarm_setOffAlarm(string data, string message, object repeat, string name)
        {
            setOffAlarm alarm = new setOffAlarm(showAlarm);
            // Invoke is synchronous: the thread that raised the alarm waits until the Alert window
            // has been created and shown on the UI thread.
            this.Dispatcher.Invoke(alarm, data, message, repeat, name);
            
        }

        public void showAlarm(string data, string message, object repeat, string name)
        {
            Alert sample = new Alert(data,message, repeat, name);
            sample.Show();
        }


        private void SpeechRecognition_turnMusicUp()
        {
            // Restores full volume after the Insert key handler has dropped it to 10.
            wplayer.settings.volume = 100;
        }

        private void SpeechRecognition_changeMusicStatus(musicStatus x)
        {

            // Play only resumes paused media and pause only acts while playing; any other status
            // or player state is ignored.
            switch (x)
            {
                case musicStatus.play:
                    if (wplayer.playState == WMPLib.WMPPlayState.wmppsPaused)
                    {
                        wplayer.controls.play();
                    }
                    break;
                case musicStatus.pause:
                    if (wplayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
                    {
                        wplayer.controls.pause();

                    }
                    break;
            }


        }

        private void TerminateApplication()
        {
            // The tray icon is disposed first because the loop below also matches this process
            // when its name starts with ORIS2, ending it at once.
            taskbarICON.Dispose();
            Process[] processCollection = Process.GetProcesses();
            foreach (Process p in processCollection)
            {
                if (p.ProcessName.StartsWith("ORIS2"))
                {
                    p.Kill();
                }
            }

        }


        #region Flow Handling

        private void DataControl_showWelcome()
        {
            Welcome winWelcome = new Welcome();
            winWelcome.Show();
        }
        private void SpeechRecognition_checkEmail()
        {
            // Each request starts a new thread running Login, so the UI thread is not blocked
            // while mail is fetched.
            Thread newEmailThread = new Thread(_email.Login);
            newEmailThread.Name = "GetNewEmailThread";
            newEmailThread.Start();

        }
        private void SpeechRecognition_showSearch(searchType x)
        {
            SearchWindow winSearch = new SearchWindow(x);
            winSearch.Show();
        }

        private void Fuze_playSong(string location)
        {
            // Stopping first ends the current track before the URL is swapped and the new location
            // is played.
            wplayer.controls.stop();
            wplayer.URL = location;
            wplayer.controls.play();
        }
        //using a thread to initalise the voice rec-con engine
        private void StartSRE()
        {
            startSpeechEngine start = new startSpeechEngine(this.SRE);
            // Passes no arguments; the background thread just waits while SRE runs on the UI
            // thread.
            this.Dispatcher.Invoke(start, null);
            
        }
        private void SRE()
        {
            
            _SpeechRecognition = new SpeechRecognition();
            _SpeechRecognition.StartRecognition();
            
            Thread speechSynthThread;
            speechSynthThread = new Thread(SpeechSynthesis.GreetUser);
            speechSynthThread.Start();
            // Hidden only after recognition has started and the greeting thread is launched, so
            // the splash stays visible during engine start-up.
            this.Hide();
        }

        private void Twitter_updateTwitterStatusGUI(TwitterWindow.twitterDirect x)
        {
            showTwitterGUI t = new showTwitterGUI(showTwitterStatusGUI);
            // BeginInvoke queues the window creation and returns immediately, unlike the blocking
            // Invoke used for alarms.
            Dispatcher.BeginInvoke(t, x);
        }
        private void showTwitterStatusGUI(TwitterWindow.twitterDirect x)
        {
            TwitterWindow w = new TwitterWindow(x);
            w.Show();
        }
        #endregion


        #region Notifications

        // Manages the notifications to the user from hte clock and other programs through the taskbar notification
        private void displayNotify(string message)
        {
            notifyIcon n = new notifyIcon(showNotifyIcon);
            Dispatcher.BeginInvoke(n, message);

        }

        private void showNotifyIcon(string message)
        {
            // A new balloon is built for every message; fb holds only the most recent one.
            fb = new FancyBalloon();
            fb.BalloonText = message;
            // The balloon fades in and closes itself after 5000 milliseconds.
            taskbarICON.ShowCustomBalloon(fb, PopupAnimation.Fade, 5000);

        }
        #endregion


        #region Global Keyboard Hook
        //It captures any key events even when the application is not in focus
        private void keyboardHook_KeyDown(object sender,System.Windows.Forms.KeyEventArgs e)
        {
            

            // Compares the raw key value against Keys.Insert, ducking music to volume 10 only
            // while it is playing; the volume stays at 10 until turnMusicUp sets it back to 100.
            if(e.KeyValue == System.Convert.ToInt32(System.Windows.Forms.Keys.Insert)){
                if(wplayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
                {
                    wplayer.settings.volume = 10;
                }
                // Raised even when nothing is playing, so listeners are notified on every Insert
                // press.
                insertKeyPressed();
            }
            
        }

        #endregion

        private void menuClose(object sender, RoutedEventArgs e)
        {
            TerminateApplication();
            
            
        }

        private void menuCommandCenter(object sender, RoutedEventArgs e)
        {
           
            showCommandCenter();
        }

        private void menuPlayPause(object sender, RoutedEventArgs e)
        {
            // If the song is paused...
            if (wplayer.playState == WMPLib.WMPPlayState.wmppsPaused)
            {
                wplayer.controls.play(); // Resume it.
            }
            else if (wplayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                wplayer.controls.pause(); // Otherwise pause it
            }
            else
            {
                MessageBox.Show("No music is selected at this time!");
            }
        }

        //shows the command center window, if closed, it will create a new instance of it
        private void showCommandCenter()
        {
            // Showing a WPF window that has already been closed throws, so the catch builds a
            // fresh MainWindow and shows that one instead.
            try
            {
                _mainWindow.Show();
            }
            catch
            {
                _mainWindow = new MainWindow();
                _mainWindow.Show();
            }
        }
    }
}
