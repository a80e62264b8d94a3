// Stand-in for LumiSoft.Net (see IMAP_Client.cs): a parsed mail message, handed on to MimeKit.
using System.IO;
using MimeKit;

namespace LumiSoft.Net.Mail
{
    public class Mail_Message
    {
        private MimeMessage message;

        public static Mail_Message ParseFromStream(Stream stream)
        {
            return new Mail_Message { message = MimeMessage.Load(stream) };
        }

        public string BodyText
        {
            get { return message.TextBody; }
        }

        public string BodyHtmlText
        {
            get { return message.HtmlBody; }
        }
    }

    public class Mail_t_Mailbox
    {
        public string DisplayName;
        public string Address;
    }
}
