/*
 * Checks that X10.X10command announces the device chosen from the stored list and writes the
 * command line for the stored COM port.
 */
using System;
using Vallelunga.HomeAutomation.X10;
using Xunit;

namespace ORIS2.Tests
{
    public class X10Tests
    {
        [Theory]
        [InlineData(X10Command.On, "I am now attempting to turn on the Fan.")]
        [InlineData(X10Command.Off, "I am now attempting to turn off the Fan.")]
        public void CommandAnnouncesTheStoredDeviceAndSendsItsUnit(X10Command command, string announcement)
        {
            TestSupport.Store(ds =>
            {
                ds.AddX10("Lamp", 3);
                ds.AddX10("Fan", 7);
                ds.x10_com = 3;
            });

            string output = TestSupport.Output(() => X10.X10command(X10HouseCode.B, 1, command));

            // Argument 1 picks Fan, the second stored device, yet the line carries unit 2, not
            // Fan's stored 7; COM3 comes from x10_com.
            Assert.Equal(new[] { announcement, "CM17A COM3 B 2 " + command },
                output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
