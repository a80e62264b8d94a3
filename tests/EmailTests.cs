/*
 * Runs EmailClass against the dovecot server of the ImapServer fixture, which xUnit shares across
 * every test in this class. For that reason each test refills the inbox first. CheckMail stores
 * AOL settings with the given password, runs Login and returns the non-empty lines of the output
 * it captures.
 */
using System;
using System.Reflection;
using System.Threading;
using Xunit;

namespace ORIS2.Tests
{
    public class EmailTests : IClassFixture<ImapServer>
    {
        private readonly ImapServer server;

        public EmailTests(ImapServer server)
        {
            this.server = server;
        }

        private static string[] CheckMail(string password)
        {
            TestSupport.Store(ds =>
            {
                ds.email_service = EmailService.Aol;
                ds.email_username = "me@example.com";
                ds.email_password = password;
            });
            return TestSupport.Output(() => new EmailClass().Login())
                .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void UnseenMessagesAreReadOutNewestFirst()
        {
            // Alice's message is written first, yet the expected lines read Bob's first. Only the
            // sender's address is spoken, not the display name.
            server.Fill("Alice Example <alice@example.com>", "First", "Bob <bob@example.com>", "Second");

            Assert.Equal(new[]
            {
                "You have 2 new emails",
                "Message 1 From bob@example.com Second",
                "Message 2 From alice@example.com First"
            }, CheckMail(ImapServer.Password));
        }

        [Fact]
        public void NoUnseenMessageIsSpokenAndNotified()
        {
            // With no arguments, Fill leaves the inbox empty.
            server.Fill();
            string notified = null;
            EmailClass.emailNotifyHandler notify = text => notified = text;
            EmailClass.emailNotify += notify;
            try
            {
                Assert.Equal(new[] { "You have no new emails" }, CheckMail(ImapServer.Password));
                Assert.Equal("You have no new emails", notified);
            }
            finally
            {
                EmailClass.emailNotify -= notify;
            }
        }

        [Fact]
        public void AutomaticCheckingAnnouncesAMessageThatArrivesLater()
        {
            // With email_autoUpdate set, Login also starts the private static _timer. Here Login
            // runs twice before a message arrives, and the test waits for the timer's poll to
            // announce it.
            server.Fill();
            TestSupport.Store(ds =>
            {
                ds.email_service = EmailService.Aol;
                ds.email_username = "me@example.com";
                ds.email_password = ImapServer.Password;
                ds.email_autoUpdate = true;
            });
            System.Timers.Timer timer = (System.Timers.Timer)typeof(EmailClass)
                .GetField("_timer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            ManualResetEvent arrived = new ManualResetEvent(false);
            string notified = null;
            EmailClass.emailNotifyHandler notify = text =>
            {
                // Only the arrival notice counts; the notice from Login itself is skipped.
                if (text.StartsWith("New Message"))
                {
                    notified = text;
                    arrived.Set();
                }
            };
            EmailClass.emailNotify += notify;
            try
            {
                EmailClass email = new EmailClass();
                string spoken = TestSupport.Output(() =>
                {
                    email.Login();
                    email.Login();
                    server.Fill("Gus Hall <gus@example.com>", "New build");
                    // WaitOne returns false after 20 seconds without throwing. A missed arrival
                    // therefore shows up as the assertion on notified failing.
                    arrived.WaitOne(20000);
                });

                Assert.Equal("New Message from gus@example.com. New build", notified);
                Assert.Contains("You have 1 new emails", spoken);
                // A repeated check leaves one poll handler on the timer.
                Delegate polls = (Delegate)typeof(System.Timers.Timer)
                    .GetField("onIntervalElapsed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(timer);
                // Assert.Single with a predicate needs exactly one handler whose target is this
                // EmailClass instance.
                Assert.Single(polls.GetInvocationList(), handler => handler.Target == email);
            }
            finally
            {
                EmailClass.emailNotify -= notify;
                // The poll restarts the timer as it ends; stop it after that.
                SpinWait.SpinUntil(() => timer.Enabled, 5000);
                timer.Stop();
            }
        }

        [Fact]
        public void WrongPasswordSpeaksNothing()
        {
            server.Fill("Alice Example <alice@example.com>", "First");

            // A failed login yields no lines at all, not even an error message.
            Assert.Empty(CheckMail("wrong"));
        }
    }
}
