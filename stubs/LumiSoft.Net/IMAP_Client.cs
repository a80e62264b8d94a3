// Stand-in for the LumiSoft.Net IMAP client that EmailClass drives: a working replacement handed
// on to the served package MailKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LumiSoft.Net.IMAP;
using LumiSoft.Net.Mail;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;

namespace LumiSoft.Net.IMAP.Client
{
    public class IMAP_Client
    {
        private ImapClient client;
        private ImapFolder folder;

        public IMAP_Client_SelectedFolder SelectedFolder { get; private set; }

        public bool IsConnected
        {
            get { return client != null && client.IsConnected; }
        }

        public void Connect(string host, int port, bool ssl)
        {
            client = new ImapClient();
            client.Connect(host, port, ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
        }

        public void Login(string userName, string password)
        {
            client.Authenticate(userName, password);
        }

        public void SelectFolder(string folderName)
        {
            folder = (ImapFolder)client.GetFolder(folderName);
            folder.Open(FolderAccess.ReadWrite);
            SelectedFolder = new IMAP_Client_SelectedFolder { MessagesCount = folder.Count };
        }

        /// <summary>
        /// Answers the UIDs of the matching messages when uid is true, else their message numbers.
        /// </summary>
        public int[] Search(bool uid, string charset, string criteria)
        {
            IList<UniqueId> found = folder.Search(criteria).UniqueIds;
            if (uid)
                return found.Select(u => (int)u.Id).ToArray();
            return Summaries().Where(m => found.Contains(m.UniqueId)).Select(m => m.Index + 1).ToArray();
        }

        /// <summary>
        /// Raises the handler's events for each message in the set, which holds UIDs when uid is
        /// true, else message numbers. Fetching the whole message marks it seen, as RFC822 does.
        /// </summary>
        public void Fetch(bool uid, IMAP_SequenceSet seqSet, IMAP_Fetch_DataItem[] items, IMAP_Client_FetchHandler handler)
        {
            IList<IMessageSummary> summaries = Summaries();
            long max = summaries.Count == 0 ? 0 : summaries.Max(m => uid ? (long)m.UniqueId.Id : m.Index + 1);
            foreach (IMessageSummary m in summaries)
            {
                if (!seqSet.Contains(uid ? (long)m.UniqueId.Id : m.Index + 1, max))
                    continue;
                handler.OnNextMessage();
                if (items.OfType<IMAP_Fetch_DataItem_Uid>().Any())
                    handler.OnUID(m.UniqueId.Id);
                if (items.OfType<IMAP_Fetch_DataItem_Envelope>().Any())
                    handler.OnEnvelope(ToEnvelope(m.Envelope));
                if (items.OfType<IMAP_Fetch_DataItem_Rfc822>().Any())
                {
                    IMAP_Client_Fetch_Rfc822_EArgs e = new IMAP_Client_Fetch_Rfc822_EArgs();
                    handler.OnRfc822(e);
                    if (e.Stream != null)
                    {
                        folder.GetMessage(m.UniqueId).WriteTo(e.Stream);
                        e.OnStoringCompleted();
                    }
                    folder.Store(new[] { m.UniqueId }, new StoreFlagsRequest(StoreAction.Add, MessageFlags.Seen) { Silent = true });
                }
            }
        }

        public void Disconnect()
        {
            if (!IsConnected)
                throw new InvalidOperationException("The IMAP client is not connected.");
            client.Disconnect(true);
        }

        private IList<IMessageSummary> Summaries()
        {
            return folder.Fetch(0, -1, new FetchRequest(MessageSummaryItems.UniqueId | MessageSummaryItems.Envelope));
        }

        private static IMAP_Envelope ToEnvelope(Envelope envelope)
        {
            return new IMAP_Envelope
            {
                Subject = envelope.Subject,
                From = envelope.From.Mailboxes.Select(a => new Mail_t_Mailbox { DisplayName = a.Name, Address = a.Address }).ToArray()
            };
        }
    }

    public class IMAP_Client_SelectedFolder
    {
        public int MessagesCount { get; internal set; }
    }

    public class IMAP_Client_FetchHandler
    {
        public event EventHandler NextMessage;
        public event EventHandler<EventArgs<long>> UID;
        public event EventHandler<EventArgs<IMAP_Envelope>> Envelope;
        public event EventHandler<IMAP_Client_Fetch_Rfc822_EArgs> Rfc822;

        internal void OnNextMessage()
        {
            if (NextMessage != null)
                NextMessage(this, EventArgs.Empty);
        }

        internal void OnUID(long uid)
        {
            if (UID != null)
                UID(this, new EventArgs<long>(uid));
        }

        internal void OnEnvelope(IMAP_Envelope envelope)
        {
            if (Envelope != null)
                Envelope(this, new EventArgs<IMAP_Envelope>(envelope));
        }

        internal void OnRfc822(IMAP_Client_Fetch_Rfc822_EArgs e)
        {
            if (Rfc822 != null)
                Rfc822(this, e);
        }
    }

    public class IMAP_Client_Fetch_Rfc822_EArgs : EventArgs
    {
        public Stream Stream { get; set; }

        public event EventHandler StoringCompleted;

        internal void OnStoringCompleted()
        {
            if (StoringCompleted != null)
                StoringCompleted(this, EventArgs.Empty);
        }
    }
}
