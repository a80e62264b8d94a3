using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ORIS2.Tests
{
    /// <summary>
    /// A local dovecot IMAP server on 127.0.0.1 port 143 (imap.aol.com points here through
    /// /etc/hosts), with a temporary mail folder that the tests fill. It accepts any user with
    /// Password.
    /// </summary>
    public class ImapServer : IDisposable
    {
        public const string Password = "secret";
        private readonly string dir;
        private readonly string maildir;

        public ImapServer()
        {
            dir = Path.Combine(Path.GetTempPath(), "oris2-imap-" + Guid.NewGuid().ToString("N"));
            maildir = Path.Combine(dir, "Maildir");
            foreach (string sub in new[] { "new", "cur", "tmp" })
                Directory.CreateDirectory(Path.Combine(maildir, sub));
            File.WriteAllText(Path.Combine(dir, "dovecot.conf"), string.Join("\n",
                "protocols = imap",
                "listen = 127.0.0.1",
                "base_dir = " + dir + "/run",
                "state_dir = " + dir + "/state",
                "log_path = " + dir + "/dovecot.log",
                "ssl = no",
                "disable_plaintext_auth = no",
                "auth_failure_delay = 0",
                "mail_location = maildir:" + maildir,
                "default_internal_user = nobody",
                "default_login_user = nobody",
                "passdb {", "  driver = static", "  args = password=" + Password, "}",
                "userdb {", "  driver = static", "  args = uid=nobody gid=nogroup home=" + dir, "}",
                "service imap-login {", "  inet_listener imap {", "    address = 127.0.0.1", "    port = 143", "  }", "}",
                ""));
            Run("chown", "-R nobody:nogroup " + maildir);
            Run("/usr/sbin/dovecot", "-c " + dir + "/dovecot.conf");
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 143).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("dovecot did not start; see " + dir + "/dovecot.log");
        }

        /// <summary>
        /// Empties the inbox and puts one unseen message in it for each sender and subject pair.
        /// </summary>
        public void Fill(params string[] fromAndSubject)
        {
            foreach (string sub in new[] { "new", "cur" })
                foreach (string file in Directory.GetFiles(Path.Combine(maildir, sub)))
                    File.Delete(file);
            for (int i = 0; i < fromAndSubject.Length; i += 2)
            {
                // A new name each time, since dovecot keeps what it read under a name; written in
                // tmp and moved, as the polling check may read the folder meanwhile.
                string name = (1700000000 + i) + ".M" + i + "." + Guid.NewGuid().ToString("N");
                File.WriteAllText(Path.Combine(maildir, "tmp", name),
                    "From: " + fromAndSubject[i] + "\r\nTo: me@example.com\r\nSubject: " + fromAndSubject[i + 1] +
                    "\r\nDate: Mon, 14 Dec 2026 10:00:00 +0000\r\n\r\nHello.\r\n");
                File.Move(Path.Combine(maildir, "tmp", name), Path.Combine(maildir, "new", name));
            }
        }

        public void Dispose()
        {
            Run("kill", File.ReadAllText(Path.Combine(dir, "run", "master.pid")).Trim());
        }

        private static void Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
                process.WaitForExit();
        }
    }
}
