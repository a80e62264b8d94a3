/*
 * Runs the main settings window: a panel of buttons, each of which loads stored settings through
 * DataControl.LoadData, fills the matching canvas, records that canvas's name in callingCanvas and
 * starts the SlideOut storyboard. When SlideOut completes, the button panel is hidden and the
 * named canvas and the back grid are shown. Clicking the back grid, or indexing music, clears
 * callingCanvas, hides every canvas and plays SlideIn to bring the buttons back. Each edit handler
 * reloads the stored DataStorage, changes one field or list, and writes it back with CommitData,
 * so no settings object is kept between calls. Changes to websites, programs and devices raise the
 * static updateSpeechGrammer event, and saving email auto-update raises checkEmail.
 */
namespace ORIS2 {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Collections.Generic;
    using Microsoft.Win32;
    using Microsoft.VisualBasic;

    public partial class MainWindow : Window {
        /// <summary>
        /// Name of the canvas picked by the last button click. Only _SlideOut_Completed reads it,
        /// after the slide animation ends, so it must be set before SlideOutMethod is called. An
        /// empty or unknown value shows no canvas.
        /// </summary>
        string callingCanvas;
        /// <summary>
        /// Single password window reused by btnEmailPassword_Click. It is created in winMain_Loaded
        /// and replaced in the click handler if showing it throws.
        /// </summary>
        EmailPassword _emailPassword;
        #region Events
        public delegate void updateSpeechGrammerHandler();
        /// <summary>
        /// Static, so subscribers register on the class rather than on a window instance. Raised
        /// after the website, program or device lists are changed and committed.
        /// </summary>
        public static event updateSpeechGrammerHandler updateSpeechGrammer;

        public delegate void checkEmailHandler();
        /// <summary>
        /// Raised after the email auto-update setting has been saved.
        /// </summary>
        public static event checkEmailHandler checkEmail;
        #endregion Events
        #region Methods
        public MainWindow() {
            InitializeComponent();
            // newAlarmData is a static event of winAlarm, so this handler runs whenever that event
            // is raised, whichever alarm window raises it. The static event also keeps a reference
            // to this window.
            winAlarm.newAlarmData += new winAlarm.newAlarmDataHandler(winAlarm_newAlarmData);
        }

        private void winMain_Loaded(object sender, RoutedEventArgs e) {

            _emailPassword = new EmailPassword();
            //#########################################################
            //Show the buttons at start up
            this.canvasButtons.Visibility = System.Windows.Visibility.Visible;
            //#########################################################
            //Create object for StartUp storyboard from our resources
            Storyboard storyboardSlideIn = (Storyboard)this.FindResource("StartUp");
            // FindResource returns the storyboard held in resources, and starting it here plays
            // the opening animation once at load.
            storyboardSlideIn.Begin();

            Storyboard storyboard = (Storyboard)this.FindResource("SlideOut");
            // The Completed handler is attached once, to the same resource instance that
            // SlideOutMethod later finds, so every run of SlideOut ends in _SlideOut_Completed.
            // Attaching it again would make it fire more than once per slide.
            storyboard.Completed += new EventHandler(_SlideOut_Completed);

            //#########################################################
            //Set background for Back Button

            SolidColorBrush myBrush = new SolidColorBrush();
            // An alpha of 30 out of 255 gives about 12% opaque red as the resting colour.
            // gridBack_MouseLeave restores this value, and gridBack_MouseEnter raises it to 80.
            myBrush.Color = Color.FromArgb(30, 255, 0, 0);
            btnBack.Fill = myBrush;

            //#########################################################
            //Update Email password when changed in email setion
            EmailPassword.updatePasswordBox += new EmailPassword.updatePasswordBoxHandler(EmailPassword_updatePasswordBox);

            //#########################################################
        }

        /// <summary>
        /// Rebuilds the alarm list from stored data instead of editing it in place. Clearing first
        /// keeps names from doubling, and each alarm_name entry becomes one item in stored order.
        /// Called when newAlarmData is raised and after an alarm is deleted.
        /// </summary>
        void winAlarm_newAlarmData() {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            lstAlarms.Items.Clear();
            for (int y = 0; y < myData.alarm_name.Count; y++) {
                lstAlarms.Items.Add(myData.alarm_name[y]);
            }
        }

        /// <summary>
        /// Relays the static updatePasswordBox event so that the masked password label follows
        /// edits made in the password window.
        /// </summary>
        void EmailPassword_updatePasswordBox() {
            EmailPasswordUpdate();
        }


        /// <summary>
        /// Hides every feature canvas, so none stays visible behind the button panel when returning
        /// to it.
        /// </summary>
        private void HideAll() {
            canvasProfile.Visibility = System.Windows.Visibility.Hidden;
            canvasSocialNetworks.Visibility = System.Windows.Visibility.Hidden;
            canvasHomeAutomation.Visibility = System.Windows.Visibility.Hidden;
            canvasWeather.Visibility = System.Windows.Visibility.Hidden;
            canvasEmail.Visibility = System.Windows.Visibility.Hidden;
            canvasWebsitesAndPrograms.Visibility = System.Windows.Visibility.Hidden;
            canvasAlarms.Visibility = System.Windows.Visibility.Hidden;
            canvasHelp.Visibility = System.Windows.Visibility.Hidden;
            canvasMusic.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Only starts the animation. The canvas switch happens later, in _SlideOut_Completed.
        /// </summary>
        private void SlideOutMethod() {
            Storyboard storyboard = (Storyboard)this.FindResource("SlideOut");
            storyboard.Begin();
        }

        private void _SlideOut_Completed(object sender, EventArgs e) {
            this.canvasButtons.Visibility = System.Windows.Visibility.Hidden;
            // For example, btnWeather_Click sets "weather", so after the slide only canvasWeather
            // becomes visible. The "" set by the back grid falls to default and leaves every
            // canvas hidden.
            switch (callingCanvas) {
                case "profile": {
                        this.canvasProfile.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "socialNetworks": {
                        this.canvasSocialNetworks.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "homeAutomation": {
                        this.canvasHomeAutomation.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "weather": {
                        this.canvasWeather.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "email": {
                        this.canvasEmail.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "alarms": {
                        this.canvasAlarms.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "websitesAndPrograms": {
                        this.canvasWebsitesAndPrograms.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "help": {
                        this.canvasHelp.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case "music": {
                        this.canvasMusic.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                default: {
                        break;
                    }
            }
            // The back grid is shown and enabled for every value, including default, so there is
            // always a way back to the buttons.
            this.gridBack.Visibility = System.Windows.Visibility.Visible;
            this.gridBack.IsEnabled = true;
        }

        #region Buttons

        /// <summary>
        /// Fills the profile canvas from stored settings before sliding. Setting IsChecked on a
        /// radio button raises its Checked handler, which writes the same value back to storage. A
        /// stored value outside the listed cases leaves the radios as they were.
        /// </summary>
        private void btnProfile_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            btnProfilefirstName.Content = myData.profile_name;


            switch (myData.search_web) {
                case searchEngine.Google: {
                        this.optGoogle.IsChecked = true;
                        break;
                    }
                case searchEngine.Bing: {
                        this.optBing.IsChecked = true;
                        break;
                    }
                default: {
                        break;
                    }
            }

            switch (myData.search_video) {

                case searchEngine.YouTube: {
                        this.optYouTube.IsChecked = true;
                        break;
                    }
                case searchEngine.MetaCafe: {
                        this.optMetaCafe.IsChecked = true;
                        break;
                    }
                default: {
                        break;
                    }
            }

            switch (myData.search_product) {

                case searchEngine.Amazon: {
                        this.optAmazon.IsChecked = true;
                        break;
                    }
                case searchEngine.Ebay: {
                        this.opteBay.IsChecked = true;
                        break;
                    }
                default: {
                        break;
                    }
            }

            callingCanvas = "profile";
            SlideOutMethod();
        }

        private void btnSocial_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            // An empty token means no account is connected. btnConnectTwitter_Click sets it back
            // to "" on disconnect.
            if (myData.twitter_token == "") {
                this.btnConnectTwitter.Content = "Click to connect to Twitter";
            } else {
                this.btnConnectTwitter.Content = "Twitter account is connected.";
            }

            callingCanvas = "socialNetworks";
            SlideOutMethod();
        }

        private void btnEmail_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            // Refreshes the masked password label from storage each time the email canvas opens.
            EmailPasswordUpdate();
            btnEmailUsername.Content = myData.email_username;
            switch (myData.email_service) {
                case EmailService.Gmail: {
                        this.optEmailGmail.IsChecked = true;
                        break;
                    }
                case EmailService.Aol: {
                        this.optEmailAOL.IsChecked = true;
                        break;
                    }
                default: {
                        break;
                    }
            }
            if (myData.email_autoUpdate == true) {
                chkEmailAutoUpdate.IsChecked = true;
            }
            callingCanvas = "email";
            SlideOutMethod();
        }

        /// <summary>
        /// Shows "****" whenever any password is stored, whatever its length. An empty stored
        /// password leaves the label blank.
        /// </summary>
        private void EmailPasswordUpdate() {
            DataControl objData = new DataControl();
            DataStorage myData;
            myData = objData.LoadData();

            if (myData.email_password != "") {
                btnEmailPassword.Content = "****";
            } else {
                btnEmailPassword.Content = "";
            }

        }


        private void btnAutomation_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            // For example, a stored port of 3 shows as "COM3".
            btnHomeAutomationCOM.Content = "COM" + myData.x10_com;
            // Cleared before the loop so that repeated visits do not duplicate device names.
            lstHomeAutomationDeviceName.Items.Clear();
            for (int i = 0; i < myData.x10_name.Count; i++) {
                lstHomeAutomationDeviceName.Items.Add(myData.x10_name[i]);
            }
            callingCanvas = "homeAutomation";
            SlideOutMethod();
        }

        private void btnWeather_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();

            // An empty stored zip code leaves whatever label the button already shows.
            if (myData.weather_zipCode != "") {
                btnWeatherZipCode.Content = myData.weather_zipCode;
            }

            switch (myData.weather_scale) {
                case WeatherScale.F: {
                        this.optWeatherF.IsChecked = true;
                        break;
                    }
                case WeatherScale.C: {
                        this.optWeatherC.IsChecked = true;
                        break;
                    }
                default: {
                        break;
                    }
            }

            switch (myData.weather_style) {
                case WeatherStyle.simple: {
                        this.optWeatherSimple.IsChecked = true;
                        break;
                    }
                case WeatherStyle.complex: {
                        this.optWeatherDetalied.IsChecked = true;
                        break;
                    }
                default: {
                        break;
                    }
            }


            callingCanvas = "weather";
            SlideOutMethod();
        }

        private void btnWebsitesandPrograms_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            // Cleared first so that reopening the canvas lists each stored name once.
            lstContent.Items.Clear();

            for (int i = 0; i < myData.programsWebsites_name.Count; i++) {
                lstContent.Items.Add(myData.programsWebsites_name[i]);
            }
            callingCanvas = "websitesAndPrograms";
            SlideOutMethod();
        }

        private void btnAlarms_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            this.lstAlarms.Items.Clear();

            for (int i = 0; i < myData.alarm_name.Count; i++) {
                lstAlarms.Items.Add(myData.alarm_name[i]);
            }
            callingCanvas = "alarms";
            SlideOutMethod();
        }

        private void btnMusic_Click(object sender, RoutedEventArgs e) {
            callingCanvas = "music";
            SlideOutMethod();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e) {
            callingCanvas = "help";
            SlideOutMethod();
        }

        #region global
        #region websites&programs
        private void btnAddWebsite_Click(object sender, RoutedEventArgs e) {
            string webstringHttp = Microsoft.VisualBasic.Interaction.InputBox("Please enter a name for this website.", "Website Name", "", -1, -1);
            // The Microsoft.VisualBasic InputBox returns an empty string when cancelled. A
            // cancelled or blank name therefore stops here and nothing is saved.
            if (webstringHttp != "") {
                // The URL reply is not checked, so it is stored even if empty.
                string webstringUrl = Microsoft.VisualBasic.Interaction.InputBox("Please enter the url for this website. NOTE: It must be in this format -> www.WEBSITE.com", "Website URL", "", -1, -1);
                DataControl objData = new DataControl();
                DataStorage myData;
                myData = objData.LoadData();
                // Storage is updated and committed before the list item is added, and
                // updateSpeechGrammer is raised last so that subscribers run after the new entry
                // is saved.
                myData.AddWebsiteProgram(webstringHttp, webstringUrl);
                objData.CommitData(myData);
                lstContent.Items.Add(webstringHttp);
                updateSpeechGrammer();
            }
        }

        private void btnAddProgram_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog dlgOpenFile = new OpenFileDialog();
            // Only .exe files are offered, and the chosen full path is stored as the entry's
            // target.
            dlgOpenFile.Filter = "Applications (.exe)|*.exe";
            if (dlgOpenFile.ShowDialog() == true) {
                string programString = Microsoft.VisualBasic.Interaction.InputBox("Please enter a name for this application.", "Application Name", "", -1, -1);

                // Cancelling the name box yields "", which discards the chosen file.
                if (programString != "") {
                    DataControl objData = new DataControl();
                    DataStorage myData;

                    myData = objData.LoadData();
                    myData.AddWebsiteProgram(programString, dlgOpenFile.FileName);
                    objData.CommitData(myData);
                    lstContent.Items.Add(programString);
                    updateSpeechGrammer();
                }
            }
        }

        /// <summary>
        /// With no selection the cast yields null. Any exception from loading, removing or
        /// committing is swallowed. The ListBox item is removed only after CommitData returns, so a
        /// failure before that leaves the list unchanged.
        /// </summary>
        private void btnDeleteSelected_Click(object sender, RoutedEventArgs e) {
            try {
                DataControl objData = new DataControl();
                DataStorage myData;

                myData = objData.LoadData();
                myData.RemoveWebsiteProgram((string)lstContent.SelectedItem);

                objData.CommitData(myData);
                lstContent.Items.Remove(lstContent.SelectedItem);
                updateSpeechGrammer();
            } catch { }
        }
        #endregion websites&programs

        #region social networks
        private void btnConnectTwitter_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;
            myData = objData.LoadData();
            // A stored token counts as connected. Answering Yes blanks both the token and the
            // secret and commits them; answering No changes nothing.
            if (myData.twitter_token != "") {
                MessageBoxResult result = MessageBox.Show("You already have a Twitter account added. Would you like to delete it?", "Twitter Account", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes) {
                    myData.twitter_token = "";
                    myData.twitter_tokenSecret = "";
                    objData.CommitData(myData);
                    btnConnectTwitter.Content = "Click to connect to Twitter";
                    return;
                }
            } else {
                //open twitter login window
                TwitterAccount winTwitter = new TwitterAccount();
                // Show is non-modal, so the handler on the next line is attached before the user
                // can finish connecting. The label changes only when the window raises
                // twitterConnected.
                winTwitter.Show();
                winTwitter.twitterConnected += new TwitterAccount.TwitterConnectedHandler(_TwitterAccount_twitterConnected);
            }

        }

        private void _TwitterAccount_twitterConnected() {
            btnConnectTwitter.Content = "Twitter account is connected.";
        }

        #endregion social networks

        #region profile
        private void btnProfilefirstName_Click(object sender, RoutedEventArgs e) {
            // The reply is saved without checks, so cancelling the box stores an empty name.
            string firstNameString = Microsoft.VisualBasic.Interaction.InputBox("Please enter your name.", "Profile Name", "", -1, -1);
            btnProfilefirstName.Content = firstNameString;

            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.profile_name = btnProfilefirstName.Content.ToString();
            objData.CommitData(myData);
        }

        #endregion profile

        #region weather
        private void btnWeatherZipCode_Click(object sender, RoutedEventArgs e) {
            // The reply is not validated: any text, including "" from a cancelled box, is stored.
            // Only an exception while saving resets the label and shows the message.
            string zipCodeString = Microsoft.VisualBasic.Interaction.InputBox("Please enter your zip code.", "Weather Zip Code", "", -1, -1);
            btnWeatherZipCode.Content = zipCodeString;
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            try {
                myData.weather_zipCode = btnWeatherZipCode.Content.ToString();
                objData.CommitData(myData);
            } catch {
                btnWeatherZipCode.Content = "";
                MessageBox.Show("That doesn't apear to be a valid zip code.");
            }
        }

        /// <summary>
        /// Checked handlers run both on user clicks and when btnWeather_Click sets IsChecked. In
        /// the second case they rewrite the value that was just loaded.
        /// </summary>
        private void optWeatherSimple_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.weather_style = WeatherStyle.simple;
            objData.CommitData(myData);
        }

        private void optWeatherDetalied_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.weather_style = WeatherStyle.complex;
            objData.CommitData(myData);
        }

        private void optWeatherF_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.weather_scale = WeatherScale.F;
            objData.CommitData(myData);
        }

        private void optWeatherC_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.weather_scale = WeatherScale.C;
            objData.CommitData(myData);
        }
        #endregion weather

        #region email
        private void optEmailAOL_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.email_service = EmailService.Aol;
            objData.CommitData(myData);
        }

        private void optEmailGmail_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.email_service = EmailService.Gmail;
            objData.CommitData(myData);
        }

        /// <summary>
        /// Click is raised by user action and not by the IsChecked assignment in btnEmail_Click, so
        /// opening the email canvas neither saves this setting nor raises checkEmail.
        /// </summary>
        private void chkEmailAutoUpdate_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();

            myData.email_autoUpdate = chkEmailAutoUpdate.IsChecked.Value;
            // Committed before checkEmail is raised, so the stored setting is already current when
            // subscribers run.
            objData.CommitData(myData);
            checkEmail();
        }

        private void btnEmailUsername_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            // Cancelling returns "", which is stored as the username.
            string userString = Microsoft.VisualBasic.Interaction.InputBox("Please enter your email address.", "Email Address", "", -1, -1);
            btnEmailUsername.Content = userString;
            myData.email_username = btnEmailUsername.Content.ToString();
            objData.CommitData(myData);
        }

        /// <summary>
        /// A WPF window that has been closed cannot be shown again, and its Show throws
        /// InvalidOperationException. The catch then creates a fresh EmailPassword and shows that
        /// instead.
        /// </summary>
        private void btnEmailPassword_Click(object sender, RoutedEventArgs e) {
            try {
                _emailPassword.Show();
            } catch {
                _emailPassword = new EmailPassword();
                _emailPassword.Show();
            }


        }

        #endregion email
        #region Music
        /// <summary>
        /// Runs tag compilation on a separate thread so the click returns at once, then goes back
        /// to the button panel the same way the back grid does. IsBackground means the thread does
        /// not keep the process alive after the foreground threads end.
        /// </summary>
        private void btnMusicIndex_Click(object sender, RoutedEventArgs e) {
            Fuze fuze = new Fuze();
            System.Threading.Thread fuzeThread = new System.Threading.Thread(new System.Threading.ThreadStart(fuze.CompileTagInformation));
            fuzeThread.Name = "FuzeDataCompiler";
            fuzeThread.IsBackground = true;
            fuzeThread.Start();

            callingCanvas = "";
            HideAll();
            this.canvasButtons.Visibility = System.Windows.Visibility.Visible;

            Storyboard storyboardSlideIn = (Storyboard)this.FindResource("SlideIn");
            storyboardSlideIn.Begin();
            this.gridBack.Visibility = System.Windows.Visibility.Hidden;
            this.gridBack.IsEnabled = false;
        }
        #endregion music
        #region home automation

        private void btnHomeAutomationCOM_Click(object sender, RoutedEventArgs e) {
            // For example, entering "3" labels the button "COM3" and stores 3. Entering "abc", ""
            // or a number beyond Int16 such as "40000" makes Convert.ToInt16 throw, so the label
            // is reset to "COM1" while the stored port keeps its previous value.
            string comString = Microsoft.VisualBasic.Interaction.InputBox("Please enter the COM port number.", "Profile Name", "", -1, -1);
            btnHomeAutomationCOM.Content = "COM" + comString;

            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            try {
                myData.x10_com = Convert.ToInt16(comString);
                objData.CommitData(myData);
            } catch {
                MessageBox.Show("That doesn't apear to be a valid COM port.");
                btnHomeAutomationCOM.Content = "COM" + 1;
            }
        }

        private void btnHomeAutomationAddDevice_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            try {
                // A non-numeric or cancelled first box makes int.Parse throw, which shows the
                // message and saves nothing. For example, "5" then "Lamp" adds Lamp to the list
                // and stores the pair (Lamp, 5). An empty name skips saving.
                int deviceValue = int.Parse(Microsoft.VisualBasic.Interaction.InputBox("Please enter the device number.", "Device Number", "", -1, -1));
                string deviceString = Microsoft.VisualBasic.Interaction.InputBox("Please enter a name for the device.", "Device Name", "", -1, -1);
                if (deviceString != "") {
                    lstHomeAutomationDeviceName.Items.Add(deviceString);
                    myData.AddX10(deviceString, deviceValue);
                    objData.CommitData(myData);
                    updateSpeechGrammer();
                }
            } catch {
                MessageBox.Show("Invalid device value");
            }
        }

        /// <summary>
        /// With no selection, SelectedItem is null and ToString throws; the empty catch absorbs
        /// this, so nothing changes. The list item is removed before the stored data is loaded and
        /// updated.
        /// </summary>
        private void btnHomeAutomationDeleteDevice_Click(object sender, RoutedEventArgs e) {
            try {
                string deviceName = lstHomeAutomationDeviceName.SelectedItem.ToString();
                lstHomeAutomationDeviceName.Items.Remove(lstHomeAutomationDeviceName.SelectedItem);
                DataControl objData = new DataControl();
                DataStorage myData;

                myData = objData.LoadData();
                myData.RemoveX10(deviceName);
                objData.CommitData(myData);
                updateSpeechGrammer();
            } catch { }

        }


        #endregion home automation
        #region search
        /// <summary>
        /// The search radios' Checked handlers also run when btnProfile_Click restores the saved
        /// choice, which rewrites that same value.
        /// </summary>
        private void optGoogle_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.search_web = searchEngine.Google;
            objData.CommitData(myData);
        }

        private void optBing_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.search_web = searchEngine.Bing;
            objData.CommitData(myData);
        }

        private void optYouTube_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.search_video = searchEngine.YouTube;
            objData.CommitData(myData);
        }

        private void optMetaCafe_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.search_video = searchEngine.MetaCafe;
            objData.CommitData(myData);
        }

        private void optAmazon_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.search_product = searchEngine.Amazon;
            objData.CommitData(myData);
        }

        private void opteBay_Checked(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.search_product = searchEngine.Ebay;
            objData.CommitData(myData);
        }
        #endregion search
        #endregion global
        #region slideControl
        /// <summary>
        /// Clearing callingCanvas means a later SlideOut completion with no new button choice shows
        /// no canvas. SlideIn brings the button panel back. The back grid is hidden and disabled so
        /// it cannot be clicked again until the next slide.
        /// </summary>
        private void gridBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            callingCanvas = "";
            HideAll();
            this.canvasButtons.Visibility = System.Windows.Visibility.Visible;

            Storyboard storyboardSlideIn = (Storyboard)this.FindResource("SlideIn");
            storyboardSlideIn.Begin();
            this.gridBack.Visibility = System.Windows.Visibility.Hidden;
            this.gridBack.IsEnabled = false;
        }

        private void gridBack_MouseEnter(object sender, MouseEventArgs e) {
            SolidColorBrush myBrush = new SolidColorBrush();
            // Hovering brightens the back button to an alpha of 80 out of 255, about 31% opaque.
            myBrush.Color = Color.FromArgb(80, 255, 0, 0);
            btnBack.Fill = myBrush;
        }

        private void gridBack_MouseLeave(object sender, MouseEventArgs e) {
            SolidColorBrush myBrush = new SolidColorBrush();
            myBrush.Color = Color.FromArgb(30, 255, 0, 0);
            btnBack.Fill = myBrush;

        }

        #endregion slideControl
        #region Alarms
        private void btnAddAlarm_Click(object sender, RoutedEventArgs e) {
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            newAlarm();


        }

        /// <summary>
        /// Opens a non-modal alarm editor. This window's alarm list is refreshed when newAlarmData
        /// is raised, through winAlarm_newAlarmData.
        /// </summary>
        public static void newAlarm() {
            winAlarm alarm = new winAlarm();
            alarm.Show();
        }

        /// <summary>
        /// Returns early when nothing is selected. Alarms are removed by name, and the list is then
        /// rebuilt from the committed data rather than by removing the item directly.
        /// </summary>
        private void btnDeleteAlarm_Click(object sender, RoutedEventArgs e) {
            if (lstAlarms.SelectedItem == null) {
                return;
            }
            DataControl objData = new DataControl();
            DataStorage myData;

            myData = objData.LoadData();
            myData.RemoveAlarm(lstAlarms.SelectedItem.ToString());
            objData.CommitData(myData);
            winAlarm_newAlarmData();
        }
        #endregion


        #endregion Buttons
        #endregion Methods
    }
}
