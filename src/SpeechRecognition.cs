/*
 * Turns spoken phrases into program actions by building a speech grammar from fixed commands plus
 * stored programs, websites, X10 devices and songs, and then acting on each recognized phrase. The
 * constructor subscribes to window events so that grammar rebuilds and the insert key reach this
 * class. StartRecognition must run first: it binds the default microphone, loads the grammar and
 * attaches the recognition handler. After that, StartListening opens a listening window of five
 * seconds. The totalCommands and defaultCommands arrays are shared state, and the recognition
 * handler maps a phrase's position in totalCommands back to its source list; both the timeout and
 * a recognized phrase end a session by stopping the engine and raising turnMusicUp.
 */
using System;
using System.Linq;
using System.Speech.Recognition;
using System.Windows;
using System.Timers;
using System.Media;
using System.Net.Mail;
using System.Threading;
using Vallelunga.HomeAutomation.X10;
using Vallelunga.HomeAutomation;

namespace ORIS2
{
    /// <summary>
    /// Each instance holds its own engine and timeout timer, while its events are static, so
    /// subscribers reach them without a reference to the instance.
    /// </summary>
    class SpeechRecognition
    {
        //Initilization of event handling for speech recognition. The events will be attached to corresponding methods in order to take action when the event is triggered.
        public delegate void showCommandCenterHandler();
        public static event showCommandCenterHandler showCommandCenter;
        public delegate void showSearchHandler(searchType x);
        public static event showSearchHandler showSearch;
        public delegate void checkEmailHandler();
        public static event checkEmailHandler checkEmail;
        public delegate void terminateApplicationHandler();
        public static event terminateApplicationHandler terminateApplication;
        public delegate void changeMusicStatusHandler(musicStatus x);
        public static event changeMusicStatusHandler changeMusicStatus;
        public delegate void turnMusicUpHandler();
        public static event turnMusicUpHandler turnMusicUp;

        //Initilization of global variables for the frequently accessed objects needed for speech recognition.
        private SpeechRecognitionEngine sre;
        /// <summary>
        /// Counts down the listening window; StartListening restarts it, and both _Timer_Elapsed
        /// and sre_SpeechRecognized stop it.
        /// </summary>
        private System.Timers.Timer SpeechRecognitionTimeOut;

        //Object to hold the content of the dynamic grammar.
        private string[] defaultCommands;
        /// <summary>
        /// Grammar phrases in a fixed order: defaults, then program and website names, then one
        /// "Turn On The" phrase per X10 device, then one "Turn Off The" phrase per device, then
        /// "Play Song" phrases. sre_SpeechRecognized relies on this order to tell them apart by
        /// index.
        /// </summary>
        private string[] totalCommands;

        /// <summary>
        /// Creates the engine but does not bind input or load a grammar; that happens in
        /// StartRecognition.
        /// </summary>
        public SpeechRecognition()
        {
            //Initilization of the speech recognition engine.
            this.sre = new SpeechRecognitionEngine();
            
            //Attaching local handlers for events on the main window. The handlers will listen for the events that are triggered inside the Windows.
            MainWindow.updateSpeechGrammer += new MainWindow.updateSpeechGrammerHandler(MainWindow_updateSpeechGrammer);
            SplashWindow.insertKeyPressed += new SplashWindow.insertKeyPressedHandler(SplashWindow_insertKeyPressed);
            // Requests from Fuze take the same path as those from MainWindow, so a grammar change
            // from either source reloads the whole phrase list.
            Fuze.updateSpeechGrammer += new Fuze.updateSpeechGrammerHandler(MainWindow_updateSpeechGrammer);

            //Initilization of the speech recognition time out timer.
            SpeechRecognitionTimeOut = new System.Timers.Timer();
            SpeechRecognitionTimeOut.Elapsed += new ElapsedEventHandler(this._Timer_Elapsed);
            // The interval is in milliseconds, so a session ends five seconds after it starts
            // unless a phrase is recognized first. AutoReset keeps its default of true, which is
            // why the Elapsed handler stops the timer itself.
            SpeechRecognitionTimeOut.Interval = 5000; 
        }

        //Methods below are to handle the actions that are taken when the attached events are triggered.
        
        private void MainWindow_updateSpeechGrammer()
        {
            UpdateGrammar();
        }

        private void SplashWindow_insertKeyPressed()
        {
            StartListening();
        }
        




        //Method to update speech recognition grammar.
        public void UpdateGrammar()
        {
            //Initilization of local objects to be used in the method.
            DataControl dataControl = new DataControl();
            // Stored data is reloaded on every rebuild, so edits to programs, devices or songs
            // take effect after the next update event.
            ORIS2.DataStorage dataStorage = dataControl.LoadData();
            defaultCommands = getDefaultCommands();

            //Code for combining the arrays containing the speech commands.
            if (dataStorage.programsWebsites_name == null)
            {
                // With no stored programs or websites the grammar starts as the defaults array
                // itself. Later blocks always copy into a new array, so defaultCommands is never
                // written to.
                totalCommands = defaultCommands;
            }
            else
            {
                string[] programsWebsites_name = (string[])dataStorage.programsWebsites_name.ToArray(typeof(string));
                totalCommands = new string[programsWebsites_name.Length + defaultCommands.Length];

                for (int i = 0; i < defaultCommands.Length; i++)
                {
                    totalCommands[i] = defaultCommands[i];
                }
                for (int o = 0; o < programsWebsites_name.Length; o++)
                {
                    totalCommands[defaultCommands.Length + o] = programsWebsites_name[o];
                }
            }

            //Same as above but for X10 devices.
            if (dataStorage.x10_name != null)
            {
                string[] x10_name = (string[])dataStorage.x10_name.ToArray(typeof(string));
                // Each block keeps the old contents first and appends after them, so earlier index
                // ranges stay fixed. For example, 20 defaults and 3 sites give 23 entries, and two
                // devices then put their "Turn On The" phrases at 23 and 24.
                string[] oldTotalCommands = totalCommands;
                totalCommands = new string[x10_name.Length + oldTotalCommands.Length];

                for (int i = 0; i < oldTotalCommands.Length; i++)
                {
                    totalCommands[i] = oldTotalCommands[i];
                }

                for (int o = 0; o < x10_name.Length; o++)
                {
                    totalCommands[oldTotalCommands.Length + o] = "Turn On The " + x10_name[o];
                }
            }

            // A second pass over the same device list appends the "Turn Off The" phrases after all
            // the "Turn On The" ones, so with two devices they land at 25 and 26.
            if (dataStorage.x10_name != null)
            {
                string[] x10_name = (string[])dataStorage.x10_name.ToArray(typeof(string));
                string[] oldTotalCommands = totalCommands;
                totalCommands = new string[x10_name.Length + oldTotalCommands.Length];

                for (int i = 0; i < oldTotalCommands.Length; i++)
                {
                    totalCommands[i] = oldTotalCommands[i];
                }

                for (int o = 0; o < x10_name.Length; o++)
                {
                    totalCommands[oldTotalCommands.Length + o] = "Turn Off The " + x10_name[o];
                }
            }

            // Song phrases go last; sre_SpeechRecognized has no explicit range for them and
            // handles them in its final else branch.
            if (dataStorage.music_songs != null)
            {
                string[] music_songs = (string[])dataStorage.music_songs.ToArray(typeof(string));
                string[] oldTotalCommands = totalCommands;
                totalCommands = new string[music_songs.Length + oldTotalCommands.Length];

                for (int i = 0; i < oldTotalCommands.Length; i++)
                {
                    totalCommands[i] = oldTotalCommands[i];
                }

                for (int o = 0; o < music_songs.Length; o++)
                {
                    totalCommands[oldTotalCommands.Length + o] = "Play Song " + music_songs[o];
                }
            }

            //Code for creating the dynamic grammar from the string array and loading it into the speech recognition engine.
            GrammarBuilder gb = new GrammarBuilder();
            // Choices makes the grammar accept one listed phrase as the whole utterance, so the
            // recognized text is matched against totalCommands entries by exact string.
            gb.Append(new Choices(totalCommands));
            Grammar grammar = new Grammar(gb);

            // Unloading first leaves only the newest phrase list active; otherwise removed
            // programs or devices would still be recognized.
            sre.UnloadAllGrammars();
            sre.LoadGrammar(grammar);
        }

        private void _Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            //This method stops the speech recognition from listening after 5 seconds have elapsed.
            SpeechRecognitionTimeOut.Stop();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so this stop and the
            // turnMusicUp event run off the UI thread.
            sre.RecognizeAsyncStop();
            //And makes sure the button reverts to it's original state.
            turnMusicUp(); 
        }
        private string[] getDefaultCommands()
        {
            // Twenty phrases, compared by exact text in sre_SpeechRecognized, so the trailing
            // periods and the question mark must match the case labels there. Their count sets the
            // first index range of totalCommands.
            string[] defaultCommands = { "Update Twitter Status.", "Send Direct Message.", "Get Last User Status.", "Get The Weather.", "Get Tomorrow's Weather.", "Get The Time.",
                    "Get The Date.", "Secure Workstation.", "Sleep Workstation.", "Sleep Monitor.", "Get Battery Status.", "Get New Email.", "What Is My Name?"
                                                                   , "Show Command Center", "Web Search", "Video Search", "Item Search", "Play Music", "Pause Music", "Create Alarm"};

            return defaultCommands;
        }

        //Method for starting speech recognition.
        public void StartRecognition()
        {
            try
            {
                // Any running recognition is stopped before the input device is set and the
                // grammar is loaded.
                this.sre.RecognizeAsyncStop();
                this.sre.SetInputToDefaultAudioDevice();
                UpdateGrammar();
                // The handler is attached only here, so phrases are acted on only after
                // StartRecognition has run.
                this.sre.SpeechRecognized += new EventHandler<SpeechRecognizedEventArgs>(this.sre_SpeechRecognized);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Error starting Speech Recognition Engine. Please make sure your speech language setting is set to US English and that you have a microphone installed.");
                // A failure here is treated as fatal: after the message, the terminateApplication
                // event is raised for subscribers to close the program.
                terminateApplication();
            }
        }
        
        //Method for starting specifically the listening for a command.
        public void StartListening()
        {
            try
            {
                this.sre.RecognizeAsyncStop();
                this.sre.SetInputToDefaultAudioDevice();
                // Multiple mode keeps the engine recognizing after the first phrase; the session
                // is ended explicitly by sre_SpeechRecognized or by the timeout.
                this.sre.RecognizeAsync(RecognizeMode.Multiple);
                SoundPlayer x = new SoundPlayer(Properties.Resources.cmd_5_loud);
                x.Play();
                // Stopping before starting resets the countdown, so pressing insert again gives a
                // fresh five seconds.
                SpeechRecognitionTimeOut.Stop();
                SpeechRecognitionTimeOut.Start();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs for each recognized phrase. It finds the phrase's index in totalCommands, picks a
        /// branch by the range that index falls in, and then ends the session. Stored data is
        /// loaded again here to read program paths, device names, the profile name and the Twitter
        /// token.
        /// </summary>
        private void sre_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            DataControl dataControl = new DataControl();
            DataStorage dataStorage = dataControl.LoadData();
            SystemCommands systemCommands = new SystemCommands();
            weather Weather = new weather();
            // A null list counts as zero, matching UpdateGrammar, which adds no phrases for a null
            // list.
            int programsWebsitesCount = dataStorage.programsWebsites_name == null ? 0 : dataStorage.programsWebsites_name.Count;
            int x10Count = dataStorage.x10_name == null ? 0 : dataStorage.x10_name.Count;


            //This method checks to see the which command was recognized and proceeds to execute it.
            int recognizedIndex = 0;
            // If nothing matches, the loop leaves recognizedIndex equal to totalCommands.Length,
            // which passes every range check below and lands in the final else branch.
            for (recognizedIndex = 0; recognizedIndex < totalCommands.Length; ++recognizedIndex)
            {
                if (e.Result.Text == totalCommands[recognizedIndex])
                {
                    break;
                }
            }

            // Worked ranges with 20 defaults, 3 programs or websites and 2 devices: 0 to 19 are
            // handled here, 20 to 22 launch a program, 23 to 26 drive X10 devices, and 27 upward
            // (songs) go to Fuze.
            if (recognizedIndex < defaultCommands.Length)
            {
                switch (e.Result.Text)
                {
                    case "Create Alarm":
                        MainWindow.newAlarm();
                        break;
                    case "Play Music":
                        changeMusicStatus(musicStatus.play);
                        break;
                    case "Pause Music":
                        changeMusicStatus(musicStatus.pause);
                        break;
                    case "Web Search":
                        showSearch(searchType.Web);
                        break;
                    case "Video Search":
                        showSearch(searchType.Video);
                        break;
                    case "Item Search":
                        showSearch(searchType.Product);
                        break;
                    case "Show Command Center":
                        showCommandCenter();
                        break;
                    case "What Is My Name?":
                        SpeechSynthesis.Speak("Your name is " + dataStorage.profile_name);
                        break;
                    case "Get Last User Status.":
                        // Twitter work runs on its own threads, since getUserStatus waits on an
                        // input box and speech output, so this handler returns and the session can
                        // end.
                        Thread getUserStatus = new Thread(new ThreadStart(Twitter.getUserStatus)) { Name = "GetUserStatusThread" };
                        getUserStatus.Start();
                        break;
                    case "Update Twitter Status.":
                        // An empty stored token means no account has been linked, so the user gets
                        // a message instead of the Twitter window.
                        if (dataStorage.twitter_token != "")
                        {
                            Thread updateStatus = new Thread(new ThreadStart(Twitter.updateStatusGUI)) { Name = "UpdateTwitterStatusGUIThread" };
                            updateStatus.Start();
                        }
                        else MessageBox.Show("You need to first add a twitter acccount to ORIS. Please do so using the command center.");
                        break;
                    case "Send Direct Message.":
                        if (dataStorage.twitter_token != "")
                        {
                            Thread sendMessage = new Thread(new ThreadStart(Twitter.sendDirectMessageGUI)) { Name = "SendDirectMessageThread" };
                            sendMessage.Start();
                        }
                        else MessageBox.Show("You need to first add a twitter acccount to ORIS. Please do so using the command center.");
                        break;
                    case "Get The Weather.":
                        Thread CurrentWeather = new Thread(new ThreadStart(Weather.Today)) { Name = "CurrentWeatherThread" };
                        CurrentWeather.Start();
                        break;
                    case "Get Tomorrow's Weather.":
                        Thread TomorrowsWeather = new Thread(new ThreadStart(Weather.Tomorrow)) { Name = "TomorrowsWeatherThread" };
                        TomorrowsWeather.Start();
                        break;
                    case "Get The Time.":
                        systemCommands.CurrentTime();
                        break;
                    case "Get The Date.":
                        systemCommands.CurrentDate();
                        break;
                    case "Secure Workstation.":
                        systemCommands.SecureStation();
                        break;
                    case "Sleep Workstation.":
                        systemCommands.SleepStation();
                        break;
                    case "Sleep Monitor.":
                        systemCommands.SleepMonitor();
                        break;
                    case "Get Battery Status.":
                        systemCommands.BatteryInfo();
                        break;
                    case "Get New Email.":
                        checkEmail();
                        break;
                }
            }

            else if (recognizedIndex <= (defaultCommands.Length + programsWebsitesCount) - 1)//location of phrase now set to upper limit of array index
            {
                try
                {
                    // Subtracting the default count maps the grammar index to a position in the
                    // stored lists; with 20 defaults, index 21 opens
                    // programsWebsites_processLoc[1]. Process.Start opens the path or URL with its
                    // associated handler.
                    System.Diagnostics.Process.Start(dataStorage.programsWebsites_processLoc[recognizedIndex - defaultCommands.Length].ToString());
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("There was an error. Please make sure that the file exisits if you are trying to launch a program or the website URL is in the correct format if you are trying to launch a website.");
                }
            }

            else if (recognizedIndex <= (defaultCommands.Length + programsWebsitesCount + (x10Count * 2)) - 1)
            {
                //Each device has a turn on and a turn off command. The recognized text is compared with both for every device
                //and the matching X10 command is sent to the device at that index.
                for (int i = 0; i < dataStorage.x10_name.Count; i++)
                {
                    // Both phrases are checked for every device, and the device's list position i
                    // is sent as the unit number on house code A.
                    if ("Turn On The " + dataStorage.x10_name[i].ToString() == e.Result.Text)
                    {
                        X10.X10command(X10HouseCode.A, i, X10Command.LampOn);
                    }
                    if ("Turn Off The " + dataStorage.x10_name[i].ToString() == e.Result.Text)
                    {
                        X10.X10command(X10HouseCode.A, i, X10Command.LampOff);
                    }
                }
            }

            //If a voice command is detected outside of the dynamic custom range, it is passed to Fuze to play the song.
            else
            {
                SpeechSynthesis.Speak("One moment please.");
                Fuze _Fuze = new Fuze();
                // A background thread does not keep the process alive. The full recognized text,
                // including the "Play Song " prefix of song phrases, is passed to PlaySong.
                Thread fuzeSong = new Thread(delegate() { _Fuze.PlaySong(e.Result.Text); }) {Priority = ThreadPriority.Highest, IsBackground = true, Name = "FuzeThread" };
                fuzeSong.Start();
            }



            // Stops the recognizer  
            this.sre.RecognizeAsyncStop();
            // Ending the session here also stops the timer, so it does not fire and raise
            // turnMusicUp a second time.
            SpeechRecognitionTimeOut.Stop();
            //Tells the play/pause music button to revert to its original state
            turnMusicUp();
        }
    }
}
