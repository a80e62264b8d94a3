/*
 * Covers start-up. Loading with no Data.oris must show the welcome once and give default settings.
 * GreetUser must speak a greeting with the profile name and raise checkEmail once when automatic
 * mail checking is on.
 */
using System;
using System.IO;
using Xunit;

namespace ORIS2.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunShowsWelcomeAndStartsFromDefaults()
        {
            // WelcomeShown is a running count across tests, so only the increase is checked.
            int shown = TestSupport.WelcomeShown;
            // Without Data.oris, LoadData takes the first-run path.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/Data.oris"));

            DataStorage loaded = new DataControl().LoadData();

            Assert.Equal(shown + 1, TestSupport.WelcomeShown);
            Assert.Equal(searchEngine.Google, loaded.search_web);
            Assert.Empty(loaded.alarm_name);
        }

        [Fact]
        public void GreetingNamesTheUserAndStartsTheMailCheckWhenAutomatic()
        {
            TestSupport.Store(ds =>
            {
                ds.profile_name = "Ada";
                ds.email_autoUpdate = true;
            });
            int checks = 0;
            SpeechSynthesis.checkEmailHandler check = () => checks++;
            SpeechSynthesis.checkEmail += check;
            try
            {
                // The greeting is picked from three forms; the trim drops the line break Output
                // captures.
                string greeting = TestSupport.Output(SpeechSynthesis.GreetUser).Trim();

                Assert.Contains(greeting, new[] { "Welcome back Ada", "Nice to see you again Ada", "Hello Ada" });
                // A single raise shows GreetUser starts one mail check, not one per greeting.
                Assert.Equal(1, checks);
            }
            finally
            {
                SpeechSynthesis.checkEmail -= check;
            }
        }
    }
}
