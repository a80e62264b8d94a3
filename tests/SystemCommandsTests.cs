/*
 * Checks the spoken time, date and battery sentences of SystemCommands by capturing its console
 * output; each test builds the object through Commands, which skips construction and injects a
 * PowerStatus with a chosen charge state and level.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

namespace ORIS2.Tests
{
    public class SystemCommandsTests
    {
        /// <summary>
        /// Mono's SystemInformation.PowerStatus throws NotImplementedException, so SystemCommands
        /// is made without its field initializer and handed a PowerStatus with the given state.
        /// </summary>
        private static SystemCommands Commands(BatteryChargeStatus status, float percent)
        {
            // GetUninitializedObject runs no constructor or field initializer, so every field
            // stays at its default until set below.
            SystemCommands commands = (SystemCommands)FormatterServices.GetUninitializedObject(typeof(SystemCommands));
            // Takes the first non-public instance constructor and passes its arguments by
            // position, so the array must match that constructor's parameter order and types.
            object power = typeof(PowerStatus).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)[0]
                .Invoke(new object[] { status, -1, percent, -1, PowerLineStatus.Online });
            typeof(SystemCommands).GetField("_PowerStatus", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(commands, power);
            return commands;
        }

        [Fact]
        public void CurrentTimeAndDateAreSpokenInTheirFormats()
        {
            SystemCommands commands = Commands(BatteryChargeStatus.Unknown, 0);
            // Formatting the clock both before and after the calls accepts either value when a
            // minute boundary falls between them, such as 10:59 AM before and 11:00 AM after.
            DateTime before = DateTime.Now;
            string time = TestSupport.Output(commands.CurrentTime).Trim();
            string date = TestSupport.Output(commands.CurrentDate).Trim();

            Assert.Contains(time, new[] { "The current time is " + before.ToString("hh:mm tt"), "The current time is " + DateTime.Now.ToString("hh:mm tt") });
            Assert.Contains(date, new[] { "The current date is " + before.ToString("dddd MMMM dd yyyy"), "The current date is " + DateTime.Now.ToString("dddd MMMM dd yyyy") });
        }

        /// <summary>
        /// The fraction is spoken as a whole percent, 0.42 as 42; Charging combined with Low gives
        /// the charging sentence, while Charging alone at 0.6 gives the plain level.
        /// </summary>
        [Theory]
        [InlineData(BatteryChargeStatus.Low | BatteryChargeStatus.Charging, 0.42f, "Your battery is currently charging and is at 42 percent.")]
        [InlineData(BatteryChargeStatus.Critical, 0.05f, "Your battery level is critical at 5 percent.")]
        [InlineData(BatteryChargeStatus.NoSystemBattery, 1f, "Your system does not have a battery to report about.")]
        [InlineData(BatteryChargeStatus.Charging, 0.6f, "Your battery is at 60 percent.")]
        public void BatteryInfoSpeaksASentenceForTheReportedState(BatteryChargeStatus status, float percent, string expected)
        {
            Assert.Equal(expected, TestSupport.Output(Commands(status, percent).BatteryInfo).Trim());
        }
    }
}
