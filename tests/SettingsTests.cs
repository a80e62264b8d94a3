/*
 * Saves a set of settings through TestSupport.Store and reads them back with DataControl.LoadData.
 * It then checks that each value survives the round trip. It also checks that the e-mail password
 * and Twitter token never appear as plain text in Data.oris.
 */
using System;
using System.IO;
using Xunit;

namespace ORIS2.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreKeptBetweenRuns()
        {
            TestSupport.Store(ds =>
            {
                ds.profile_name = "Ada";
                ds.email_password = "mail-secret";
                ds.twitter_token = "token-secret";
                ds.email_service = EmailService.Aol;
                ds.weather_scale = WeatherScale.C;
                ds.AddWebsiteProgram("News", "www.example.com");
                ds.AddAlarm("Wake", true, new DateTime(1, 1, 1, 7, 30, 0), "Get up", "alarm2");
            });

            DataStorage loaded = new DataControl().LoadData();

            Assert.Equal("Ada", loaded.profile_name);
            Assert.Equal(EmailService.Aol, loaded.email_service);
            Assert.Equal(WeatherScale.C, loaded.weather_scale);
            Assert.Equal("www.example.com", loaded.programsWebsites_processLoc[0]);
            Assert.Equal(new DateTime(1, 1, 1, 7, 30, 0), loaded.alarm_dateTime[0]);
            Assert.Equal(true, loaded.alarm_repeat[0]);
            Assert.Equal("mail-secret", loaded.email_password);
            Assert.Equal("token-secret", loaded.twitter_token);
            // This is the file DataControl reads, under the user's application data folder.
            string file = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/Data.oris"));
            // The loaded values equal the originals while the file text lacks them, so LoadData
            // must undo some transformation of the stored secrets.
            Assert.DoesNotContain("mail-secret", file);
            Assert.DoesNotContain("token-secret", file);
        }
    }
}
