using System;
using System.IO;
using Xunit;

// The program's static events, Console output and settings file are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ORIS2.Tests
{
    /// <summary>
    /// Points the settings file at a temporary folder and captures what the stand-ins write on
    /// standard output (speech, X10 commands, player).
    /// </summary>
    static class TestSupport
    {
        public static int WelcomeShown;

        static TestSupport()
        {
            string home = Path.Combine(Path.GetTempPath(), "oris2-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            DataControl.showWelcome += delegate { WelcomeShown++; };
        }

        /// <summary>
        /// Stores a fresh profile, lets change edit it first, and returns what was stored.
        /// </summary>
        public static DataStorage Store(Action<DataStorage> change)
        {
            DataStorage ds = new DataStorage();
            change(ds);
            new DataControl().CommitData(ds);
            return ds;
        }

        public static string Output(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return writer.ToString();
        }
    }
}
