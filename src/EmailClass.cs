/*
 * Checks an IMAP inbox for unseen messages, reads their senders and subjects aloud, and sends mail
 * over SMTP. Login loads the account settings, connects and calls GetNewMessage. That method maps
 * unseen sequence numbers to UIDs and either reports no mail or passes a UID list to NewMessages,
 * which fetches each message and hands over to ReadMessage to speak them and then disconnect or
 * start polling. The polling timer and the uid, flag and MessageCount fields are static, so all
 * instances share them. SendEmail uses the credentials Login stored, so Login must run first on
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net;
using LumiSoft.Net.IMAP;
using LumiSoft.Net.IMAP.Client;
using LumiSoft.Net.Mail;
using System.IO;
using System.Windows;
using System.Timers;
using LumiSoft.Net;
using System.Linq;

namespace ORIS2
{
    partial class EmailClass
    {
        public delegate void emailNotifyHandler(string text);
        public static event emailNotifyHandler emailNotify;

        /// <summary>
        /// These start with length 0 because MessageCount is still 0 when they are initialized.
        /// GetNewMessage replaces them with arrays sized to the inbox.
        /// </summary>
        protected static string[] flag = new string[MessageCount];
        protected static int[] uid = new int[MessageCount];
        IMAP_Client m_pImap = new IMAP_Client();
        string[] _body = new string[MessageCount];
        string[] header = new string[MessageCount];
        string[] flag2 = new string[MessageCount];
        string[] from = new string[MessageCount];
        /// <summary>
        /// messageIndex is the next uid slot during the UID fetch and the spoken message number in
        /// ReadMessage. bodyIndex is the next _body slot.
        /// </summary>
        int bodyIndex = 0, messageIndex = 0, envelopeIndex = 0;
        List<string> _items = new List<string>();
        static Timer _timer = new Timer();
        static int MessageCount;
        protected string sec;
        /// <summary>
        /// Copied from the settings in Login and set back to false once polling starts. Checks
        /// driven by the timer therefore disconnect after reading instead of restarting the timer.
        /// </summary>
        bool AutoUpdate = false;
        string username, password, SmtpAdress;
        bool ssl;
        int port;
        string address;
        int[] nomsg;


        public void Login()
        {
            DataControl dc = new DataControl();
            DataStorage ds = dc.LoadData();
            username = ds.email_username;
            password = ds.email_password;
            AutoUpdate = ds.email_autoUpdate;
            // A failed disconnect, such as when no session is open yet, is ignored so that the
            // login can go on.
            try
            {
                m_pImap.Disconnect();
            }
            catch
            {
            }
            try
            {
                // Only the two listed services set a server. Any other value leaves address, port
                // and ssl as they were (null and 0 on a fresh instance), and the connection
                // attempt uses those.
                switch (ds.email_service)
                {
                    case EmailService.Aol:
                        address = "imap.aol.com";
                        ssl = false;
                        port = 143;
                        break;
                    case EmailService.Gmail:
                        address = "imap.gmail.com";
                        ssl = true;
                        port = 993;
                        break;
                }


                if (_timer.Enabled)
                {
                    _timer.Stop();
                }
                m_pImap.Connect(address, port, ssl);
                m_pImap.Login(username, password);

                m_pImap.SelectFolder("Inbox");

                MessageCount = m_pImap.SelectedFolder.MessagesCount;
                GetNewMessage();

            }
            catch
            {
            }
        }

        private void GetNewMessage()
        {
            // nomsg holds message sequence numbers, which start at 1; that is why uid is indexed
            // by msg - 1 below.
            nomsg = m_pImap.Search(false, "", "NOT SEEN");

            try
            {
                flag = new string[MessageCount];
                uid = new int[MessageCount];
                IMAP_Client_FetchHandler fh = new IMAP_Client_FetchHandler();
                fh.NextMessage += fh_NextMessage;
                // Fills uid in fetch order, so uid[k] is the UID of sequence number k+1.
                // messageIndex must be 0 before this fetch.
                fh.UID += delegate(object s, LumiSoft.Net.EventArgs<long> e)
                {
                    uid[messageIndex] = Convert.ToInt32(e.Value);
                    messageIndex++;
                };

                IMAP_SequenceSet action = new IMAP_SequenceSet();
                action.Parse("1:*");

                m_pImap.Fetch(
                    false,
                    action,
                    new IMAP_Fetch_DataItem[] { new IMAP_Fetch_DataItem_Uid() },
                    fh
                );
            }
            catch
            {
            }

            ResetVar();
            bodyIndex = 1;
            int i = 0;

            // Joins the UIDs of unseen messages into a comma list for a UID fetch. For example,
            // nomsg {3, 5} with uid[2] = 103 and uid[4] = 105 gives sec "103,105". i only records
            // that the first entry has been written.
            foreach (int msg in nomsg)
            {
                if (i != 0)
                {
                    sec += "," + uid[msg - 1];
                }
                else
                {
                    sec = uid[msg - 1].ToString();
                    i++;
                }
            }
            // With nothing unseen, the user hears so. Without auto-update the session closes here;
            // with it, the timer starts polling.
            if (nomsg.Count() == 0 && AutoUpdate == false)
            {
                emailNotify("You have no new emails");
                SpeechSynthesis.Speak("You have no new emails");
                m_pImap.Disconnect();
            }
            else if (nomsg.Count() == 0 && AutoUpdate == true)
            {
                emailNotify("You have no new emails");
                SpeechSynthesis.Speak("You have no new emails");
                // Starts polling every 5 s. The handler is removed before it is added, so repeated
                // checks leave one Elapsed handler on the shared static timer.
                _timer.Interval = 5000;
                _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
                _timer.Enabled = true;
                AutoUpdate = false;
                m_pImap.Disconnect();
            }
            else
            {
                NewMessages(sec);
            }
        }

        static void fh_NextMessage(object s, EventArgs e)
        {

        }

        private void NewMessages(string _sec)
        {
            // Each array gets one slot per unseen message, so the later loops over from and header
            // cover exactly the fetched set.
            _body = new string[nomsg.Count()];
            header = new string[nomsg.Count()];
            from = new string[nomsg.Count()];

            ResetVar();
            try
            {
                IMAP_Client_FetchHandler fh = new IMAP_Client_FetchHandler();
                fh.Envelope += delegate(object s, LumiSoft.Net.EventArgs<IMAP_Envelope> e)
                {

                    fh_Envelope(s, e);
                };

                fh.Rfc822 += delegate(object s, IMAP_Client_Fetch_Rfc822_EArgs e)
                {
                    // Each message's full text goes into its own MemoryStream, which is rewound
                    // and parsed once storing completes.
                    MemoryStream storeStream = new MemoryStream();
                    e.Stream = storeStream;
                    e.StoringCompleted += delegate(object s1, EventArgs e1)
                    {
                        storeStream.Position = 0;

                        LumiSoft.Net.Mail.Mail_Message mail = LumiSoft.Net.Mail.Mail_Message.ParseFromStream(storeStream);

                        // The plain-text body is preferred, and HTML text is used only when there
                        // is none. Slots fill in arrival order from bodyIndex, which ResetVar set
                        // to 0.
                        if (mail.BodyText != null)
                        {
                            _body[bodyIndex] = mail.BodyText;
                            bodyIndex++;
                        }
                        else
                        {
                            _body[bodyIndex] = mail.BodyHtmlText;
                            bodyIndex++;
                        }
                    };
                };

                IMAP_SequenceSet action = new IMAP_SequenceSet();
                action.Parse(_sec);

                // true makes the set a list of UIDs, matching the sec string built in
                // GetNewMessage.
                m_pImap.Fetch(true, action, new IMAP_Fetch_DataItem[] { new IMAP_Fetch_DataItem_Envelope(), new IMAP_Fetch_DataItem_Rfc822() }, fh);
            }
            catch (Exception)
            {

            }
            try
            {
                // Keeps only the text between angle brackets. For example, "X <a@b>" becomes "X
                // <a@b" after Remove(L), then "a@b" after Remove(0, M + 1). An entry without both
                // brackets, or a null one, throws, and the catch stops the loop, leaving later
                // entries unchanged.
                for (int p = 0; p < from.Length; p++)
                {
                    string temp = from[p];
                    int M = temp.IndexOf('<');
                    int L = temp.IndexOf('>');
                    temp = temp.Remove(L);
                    temp = temp.Remove(0, M + 1);
                    from[p] = temp;
                }
            }
            catch
            {
            }
            bodyIndex = 1;
            messageIndex = 0;
            ReadMessage();

        }

        private void ResetVar()
        {
            bodyIndex = 0;
            messageIndex = 0;
            envelopeIndex = 0;
        }

        private void ReadMessage()
        {
            string itemname;
            int count = 1;
            // Duplicate subjects get a numbered suffix. For example, Hi, Hi, Hi gives Hi, Hi(1),
            // Hi(2): the third finds Hi(1) taken and steps count to 2. count returns to 1 only
            // after a new subject, and nothing here clears _items, so names from earlier checks
            // also count as taken.
            foreach (string m in header)
            {
                if (_items.Contains(m) == true)
                {
                    itemname = m + "(" + count + ")";
                    while (_items.Contains(itemname) == true)
                    {
                        count++;
                        itemname = m + "(" + count + ")";
                    }
                    _items.Add(itemname);
                }
                else
                {
                    _items.Add(m);
                    count = 1;
                }
            }

            // The three arrays are reversed together so they stay aligned. Index 0 now holds the
            // last message fetched, which _timer_Elapsed uses for its notification.
            Array.Reverse(from);
            Array.Reverse(header);
            Array.Reverse(_body);

            ResetVar();
            messageIndex = 0;
            SpeechSynthesis.Speak("You have " + nomsg.Count() + " new emails");
            foreach (string s in header)
            {
                // At most 11 messages are spoken, for messageIndex from 0 to 10.
                SpeechSynthesis.Speak("Message " + (messageIndex + 1) + " From " + from[messageIndex] + " " + s);
                if (messageIndex == 10)
                    break;
                messageIndex++;

            }
            ResetVar();

            //have timer here
            if (AutoUpdate == true)
            {
                // Same polling start as in GetNewMessage, but the session stays open; the next
                // tick finds it connected and closes it.
                _timer.Interval = 5000;
                _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
                _timer.Enabled = true;
                AutoUpdate = false;
            }
            else
            m_pImap.Disconnect();
        }

        /// <summary>
        /// Each property returns the current array itself, not a copy. A later check assigns a new
        /// array, so a reference taken earlier keeps the old contents.
        /// </summary>
        public string[] GetBody
        {
            get
            {
                return _body;
            }
        }

        public string[] GetHeader
        {
            get
            {
                return header;
            }
        }
        public string[] GetFrom
        {
            get
            {
                return from;
            }
        }

        /// <summary>
        /// Ticks alternate: a tick that finds the session open only disconnects, and the next tick
        /// reconnects and checks. The timer is stopped while the work runs, so a slow check cannot
        /// overlap the next tick.
        /// </summary>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            if (m_pImap.IsConnected)
            {
                m_pImap.Disconnect();
            }
            else
            {

                try
                {
                    m_pImap.Connect(address, port, ssl);
                    m_pImap.Login(username, password);

                    m_pImap.SelectFolder("Inbox");
                    MessageCount = m_pImap.SelectedFolder.MessagesCount;
                    int[] newMessage = m_pImap.Search(false, "", "NOT SEEN");

                    // An empty search result makes newMessage[0] throw, and the catch ends the
                    // tick quietly. Since the session was just opened, the else branch normally
                    // runs: GetNewMessage speaks the messages and disconnects, because AutoUpdate
                    // is already false. The notification then reads from[0] and header[0].
                    if (newMessage[0] != 0)
                    {
                        if (m_pImap.IsConnected == false)
                        {
                            m_pImap.Connect(address, port, ssl);
                            m_pImap.Login(username, password);

                            m_pImap.SelectFolder("Inbox");

                            GetNewMessage();
                            Array.Reverse(header);
                        }
                        else
                        {
                            GetNewMessage();
                            emailNotify("New Message from " + from[0] + ". " + header[0]);
                        }
                    }

                }
                catch
                {
                }
            }
            _timer.Start();
        }

        /// <summary>
        /// The server comes from the saved service, and both services use port 587. Credentials are
        /// the username and password fields that Login filled, not values reloaded here. Inside
        /// this method, the parameter named from hides the field of the same name.
        /// </summary>
        public void SendEmail(string from, string to, string body, string subject)
        {
            DataControl dc = new DataControl();
            DataStorage ds = dc.LoadData();


            SmtpClient client = new SmtpClient();
            switch (ds.email_service)
            {
                case EmailService.Aol:
                    SmtpAdress = "smtp.aol.com";
                    client.EnableSsl = false;
                    break;
                case EmailService.Gmail:
                    SmtpAdress = "smtp.gmail.com";
                    client.EnableSsl = true;
                    break;

            }

            int SmtpPort = 587;
            MailMessage mail = new MailMessage(from, to, subject, body);

            client.Port = SmtpPort;
            client.Host = SmtpAdress;
            client.UseDefaultCredentials = false;
            client.Credentials = new System.Net.NetworkCredential(username, password);

            client.Send(mail);
            mail.Dispose();
            client.Dispose();
        }
    }
}
