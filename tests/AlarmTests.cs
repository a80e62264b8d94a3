/*
 * Checks that one tick of Alarm's timer sets off only the alarms stored for the current hour and
 * minute. It stores one alarm for now and one for 30 minutes later, then calls the private
 * _timer_Elapsed handler through reflection. The test records what the static setOffAlarm event
 * delivers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

namespace ORIS2.Tests
{
    public class AlarmTests
    {
        [Fact]
        public void TickSetsOffOnlyTheAlarmsOfThisMinute()
        {
            // If the minute is about to end, this waits 3 seconds, so that now and the tick fall
            // in the same minute. Otherwise "Tea" could miss its match.
            if (DateTime.Now.Second >= 58)
                Thread.Sleep(3000);
            DateTime now = DateTime.Now;
            TestSupport.Store(ds =>
            {
                // The % 60 keeps the minute in range while the hour stays put. At 10:45 this gives
                // 10:15, which is still not the current minute.
                ds.AddAlarm("Later", false, new DateTime(1, 1, 1, now.Hour, (now.Minute + 30) % 60, 0), "Not yet", "alarm1");
                ds.AddAlarm("Tea", true, new DateTime(1, 1, 1, now.Hour, now.Minute, 0), "Tea time", "alarm2");
            });
            List<string> fired = new List<string>();
            // The expected "alarm2|Tea time|True|Tea" shows the event passes the alarm's extra
            // value, text, repeat flag and name, in that order.
            Alarm.setOffAlarmHandler handler = (data, message, repeat, name) => fired.Add(data + "|" + message + "|" + repeat + "|" + name);
            Alarm.setOffAlarm += handler;
            try
            {
                typeof(Alarm).GetMethod("_timer_Elapsed", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(new Alarm(), new object[] { null, null });
            }
            finally
            {
                // The event is static, so the handler is removed even on failure; otherwise it
                // would keep collecting in later tests.
                Alarm.setOffAlarm -= handler;
            }

            Assert.Equal(new[] { "alarm2|Tea time|True|Tea" }, fired);
        }
    }
}
