/*
 * DataStorage keeps each kind of entry in parallel lists. Websites and programs have a name and
 * location, X10 devices a name and number, and alarms five lists. These tests check that removing
 * by name drops the same index from every list of a kind. Removing a name that is missing must
 * throw ArgumentOutOfRangeException and leave every list as it was.
 */
using System;
using Xunit;

namespace ORIS2.Tests
{
    public class StorageRulesTests
    {
        /// <summary>
        /// Two entries of each kind, so after the first is removed the survivor must be the one
        /// that stood second in every list.
        /// </summary>
        private static DataStorage TwoOfEach()
        {
            DataStorage ds = new DataStorage();
            ds.AddWebsiteProgram("News", "www.news.example");
            ds.AddWebsiteProgram("Editor", "editor.exe");
            ds.AddX10("Lamp", 3);
            ds.AddX10("Fan", 7);
            ds.AddAlarm("Wake", false, new DateTime(1, 1, 1, 7, 0, 0), "Get up", "alarm1");
            // The alarm's extra value is kept as given and compared as text later.
            ds.AddAlarm("Tea", true, new DateTime(1, 1, 1, 16, 0, 0), "Tea time", "5:1");
            return ds;
        }

        [Fact]
        public void RemoveKeepsTheParallelListsInStep()
        {
            DataStorage ds = TwoOfEach();
            ds.RemoveWebsiteProgram("News");
            ds.RemoveX10("Lamp");
            ds.RemoveAlarm("Wake");

            // Survivors are checked field by field, so a list that removed the wrong index would
            // show a mismatched pair.
            Assert.Equal(new object[] { "Editor", "editor.exe" }, new[] { ds.programsWebsites_name[0], ds.programsWebsites_processLoc[0] });
            Assert.Equal(new object[] { "Fan", 7 }, new[] { ds.x10_name[0], ds.x10_number[0] });
            Assert.Equal(new object[] { "Tea", true, new DateTime(1, 1, 1, 16, 0, 0), "Tea time", "5:1" },
                new[] { ds.alarm_name[0], ds.alarm_repeat[0], ds.alarm_dateTime[0], ds.alarm_text[0], ds.alarm_extra[0] });
            // Every one of the nine lists must now hold exactly one entry.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { ds.programsWebsites_name.Count, ds.programsWebsites_processLoc.Count,
                ds.x10_name.Count, ds.x10_number.Count, ds.alarm_name.Count, ds.alarm_repeat.Count, ds.alarm_dateTime.Count, ds.alarm_text.Count, ds.alarm_extra.Count });
        }

        [Fact]
        public void RemovingAMissingNameThrowsAndChangesNoList()
        {
            DataStorage ds = TwoOfEach();

            Assert.Throws<ArgumentOutOfRangeException>(() => ds.RemoveWebsiteProgram("Nothing"));
            Assert.Throws<ArgumentOutOfRangeException>(() => ds.RemoveX10("Nothing"));
            Assert.Throws<ArgumentOutOfRangeException>(() => ds.RemoveAlarm("Nothing"));
            // The counts stay at two, so no list lost an entry before the exception was thrown.
            Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2, 2, 2 }, new[] { ds.programsWebsites_name.Count, ds.programsWebsites_processLoc.Count,
                ds.x10_name.Count, ds.x10_number.Count, ds.alarm_name.Count, ds.alarm_repeat.Count, ds.alarm_dateTime.Count, ds.alarm_text.Count, ds.alarm_extra.Count });
        }
    }
}
