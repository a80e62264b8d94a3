/*
 * Once a minute a timer reloads the saved settings and compares each stored alarm's time with the
 * clock. For every alarm whose hour and minute match, it raises the static setOffAlarm event with
 * that alarm's extra, text, repeat flag and name. Checking starts only when StartAlarm is called.
 */
using System;
using System.Timers;

namespace ORIS2
{
    class Alarm
    {
        public delegate void setOffAlarmHandler(string data, string message, object repeat, string name);
        public static event setOffAlarmHandler setOffAlarm;

        Timer _timer;
        public void StartAlarm()
        {
            _timer = new Timer();
            // Interval is in milliseconds, so 60000 rechecks the list every minute.
            _timer.Interval = 60000;
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Enabled = true;
            _timer.Start();
        }


        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread here, so setOffAlarm handlers
        /// run off the UI thread.
        /// </summary>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DataControl dc = new DataControl();
            DataStorage ds = dc.LoadData();
            if (ds.alarm_dateTime.Count != 0)
            {
                for (int i = 0; i < ds.alarm_dateTime.Count; i++)
                {
                    bool h = false;
                    bool m = false;
                    // Entries are boxed DateTime values, as AddAlarm stores them. The same index i
                    // reads the other four alarm lists. Only hour and minute are compared, so the
                    // stored date plays no part. The repeat flag is passed on to handlers, not
                    // tested here.
                    DateTime aDT = (DateTime)ds.alarm_dateTime[i];

                    DateTime dateTime = DateTime.Now;
                    if (dateTime.Hour == aDT.Hour)
                    {
                        h = true;
                    }
                    if (DateTime.Now.Minute == aDT.Minute)
                    {
                        m = true;
                    }
                    if (h == true)
                    {
                        if (m == true)
                        {
                            setOffAlarm(ds.alarm_extra[i].ToString(), ds.alarm_text[i].ToString(), ds.alarm_repeat[i], ds.alarm_name[i].ToString());
                        }
                    }
                }
            }
        }
    }
}
