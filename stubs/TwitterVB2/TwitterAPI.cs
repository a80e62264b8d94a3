// Stand-in for TwitterVB2: the Twitter service can't be reached from here, so this keeps one
// account for the running process. The authorization link is a small local page that shows the
// PIN, and what is posted is kept in memory as that account's timeline.
using System;
using System.Collections.Generic;
using System.IO;

namespace TwitterVB2
{
    public class TwitterStatus
    {
        public string Text;
    }

    public class TwitterAPI
    {
        private static string pin;
        private static List<TwitterStatus> timeline = new List<TwitterStatus>();
        private static List<KeyValuePair<string, string>> directMessages = new List<KeyValuePair<string, string>>();
        private static Random random = new Random();

        public string OAuth_Token;
        public string OAuth_TokenSecret;
        private bool authenticated;

        public string GetAuthorizationLink(string consumerKey, string consumerSecret)
        {
            pin = random.Next(1000000, 10000000).ToString();
            string page = Path.Combine(Path.GetTempPath(), "twitter-authorize.html");
            File.WriteAllText(page, "<html><body><p>Your PIN is <b id=\"pin\">" + pin + "</b></p></body></html>");
            return new Uri(page).AbsoluteUri;
        }

        public bool ValidatePIN(string givenPin)
        {
            if (pin == null || givenPin != pin)
                return false;
            OAuth_Token = Guid.NewGuid().ToString("N");
            OAuth_TokenSecret = Guid.NewGuid().ToString("N");
            return true;
        }

        public void AuthenticateWith(string consumerKey, string consumerSecret, string token, string tokenSecret)
        {
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(tokenSecret))
                throw new ArgumentException("The token and its secret are required.");
            authenticated = true;
        }

        public void Update(string status)
        {
            CheckAuthenticated();
            timeline.Insert(0, new TwitterStatus { Text = status });
        }

        public void SendDirectMessage(string user, string text)
        {
            CheckAuthenticated();
            directMessages.Add(new KeyValuePair<string, string>(user, text));
        }

        private void CheckAuthenticated()
        {
            if (!authenticated)
                throw new InvalidOperationException("Not authenticated.");
        }

        /// <summary>
        /// The user argument is ignored: every call gets a copy of the one static timeline that
        /// Update fills, newest first. The real service answers with the named user's statuses.
        /// </summary>
        public List<TwitterStatus> UserTimeline(string user)
        {
            return new List<TwitterStatus>(timeline);
        }

        /// <summary>
        /// Always empty in this stub, whereas the real service lists replies addressed to the
        /// account.
        /// </summary>
        public List<TwitterStatus> Replies()
        {
            return new List<TwitterStatus>();
        }
    }
}
