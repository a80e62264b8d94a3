// Stand-in for Vallelunga.HomeAutomation: the CM17A X10 transmitter is a serial device, so this
// writes each command it is sent (port, house code, unit, command) as a line on standard output.
using System;

namespace Vallelunga.HomeAutomation.X10
{
    public enum X10HouseCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P
    }

    public enum X10Command
    {
        On,
        Off,
        LampOn,
        LampOff
    }

    public class CM17A : IDisposable
    {
        private string portName;

        private CM17A(string portName)
        {
            this.portName = portName;
        }

        public static CM17A Instance(string portName)
        {
            return new CM17A(portName);
        }

        public void SendCommand(X10HouseCode house, int unit, X10Command command)
        {
            Console.WriteLine("CM17A " + portName + " " + house + " " + unit + " " + command);
        }

        public void Dispose()
        {
        }
    }
}
