// Stand-in for LumiSoft.Net (see IMAP_Client.cs): the data items a FETCH asks for, and the
// envelope it hands back.
using LumiSoft.Net.Mail;

namespace LumiSoft.Net.IMAP
{
    public abstract class IMAP_Fetch_DataItem
    {
    }

    public class IMAP_Fetch_DataItem_Uid : IMAP_Fetch_DataItem
    {
    }

    public class IMAP_Fetch_DataItem_Envelope : IMAP_Fetch_DataItem
    {
    }

    public class IMAP_Fetch_DataItem_Rfc822 : IMAP_Fetch_DataItem
    {
    }

    public class IMAP_Envelope
    {
        public string Subject;
        public Mail_t_Mailbox[] From;
    }
}
