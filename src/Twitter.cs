using System.Collections.Generic;
using System.Linq;
using TwitterVB2;
using Microsoft.VisualBasic;
using System.Windows;
using System.Diagnostics;

namespace ORIS2
{
    class Twitter              //Class for Twitter
    {
        public delegate void updateTwitterStatusGUIHandler(TwitterWindow.twitterDirect x);
        public static event updateTwitterStatusGUIHandler updateTwitterStatusGUI;
        TwitterAPI _TwitterAPI = new TwitterAPI();
        public string currentToken;
        public string currentTokenSecret;

        public Twitter()                                //Constructor
        {
            currentToken = "";
            currentTokenSecret = "";
        }

        /// <summary>
        /// Opens the authorization page in the default browser. The PIN shown there is then passed
        /// to validatePin.
        /// </summary>
        public void authorizeNewUser()                  //Method for Authorizing a User
        {
            Process.Start(_TwitterAPI.GetAuthorizationLink("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET"));
        }

        public bool validatePin(string pin)             //Method fo Validating PIN
        {
            // On success the new token pair is stored through authorizeUser. Its result is not
            // checked, so true here means only that the PIN was accepted.
            if (_TwitterAPI.ValidatePIN(pin))
            {
                authorizeUser(_TwitterAPI.OAuth_Token, _TwitterAPI.OAuth_TokenSecret);
                return true;
            }
            return false;
        }

        public bool authorizeUser(string token, string tokenSecret)            //Method for Authorizing a User
        {
            // Any exception is reported as false, so callers get no error detail.
            try
            {
                currentToken = token;
                currentTokenSecret = tokenSecret;
                _TwitterAPI.AuthenticateWith("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET", currentToken, currentTokenSecret);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool updateStatus(string update)         //Method for updating a Status
        {
            try
            {
                _TwitterAPI.Update(update);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool sendDirectMessage(string user, string message)          //Method for sending a Message
        {
            try
            {
                _TwitterAPI.SendDirectMessage(user, message);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public object[] GetNewReplys()                  //Method for getting new replies
        {
            return _TwitterAPI.Replies().ToArray();
        }

        /// <summary>
        /// This raises the event for the window to open in status mode. It is called on a worker
        /// thread from the recognition handler.
        /// </summary>
        public static void updateStatusGUI() //Method for updating the status on the GUI
        {
            updateTwitterStatusGUI(TwitterWindow.twitterDirect.status);
        }

        public static void getUserStatus()              //Method for getting a users status
        {
            // InputBox returns an empty string when cancelled, so cancelling skips the lookup.
            string user = Interaction.InputBox("Please Enter a Twitter user: ", "");
            //Test if empty
            if (user != "")
            {
                DataControl dataControl = new DataControl();
                DataStorage dataStorage = dataControl.LoadData();
                Twitter twitter = new Twitter();
                if (twitter.authorizeUser(dataStorage.twitter_token, dataStorage.twitter_tokenSecret))
                {
                    // The timeline is read through a new TwitterAPI instance, separate from the
                    // one authenticated above. A failed call or an empty timeline shows the error.
                    try
                    {
                        TwitterAPI _twitter = new TwitterAPI();
                        System.Collections.Generic.List<TwitterVB2.TwitterStatus> s = _twitter.UserTimeline(user);
                        // Only the first timeline entry is read and spoken.
                        SpeechSynthesis.Speak("The last tweet of that user was as follows. " + s[0].Text);
                    }
                    catch
                    {
                        MessageBox.Show("There was an error. (Error: G001");
                    }
                }
                else MessageBox.Show("There was an error. (Error: G001");
                    
            }
        }

        public static void sendDirectMessageGUI() //Method for sending a message on the GUI
        {
            updateTwitterStatusGUI(TwitterWindow.twitterDirect.dm1);
        }
    }
}
