/*
 * Sends one X10 command through a CM17A controller and speaks what it is about to do; the device
 * name and COM port number come from a fresh DataControl load on every call.
 */
using Vallelunga.HomeAutomation.X10;
using System.Threading;
namespace ORIS2
{
    class X10
    {
      public static void X10command(X10HouseCode house, int number, X10Command command)
        {
          DataControl dc = new DataControl();
          DataStorage data = dc.LoadData();
            try
            {
                switch (command)
                {
                   
                    // Only On and Off are announced; other commands are sent without speech.
                    case X10Command.On:
                        SpeechSynthesis.Speak("I am now attempting to turn on the " + data.x10_name[number] + ".");
                        break;
                    case X10Command.Off:
                        SpeechSynthesis.Speak("I am now attempting to turn off the " + data.x10_name[number] + ".");
                        break;
                    
                }
                    using (CM17A cm17a = CM17A.Instance("COM" + data.x10_com))
                    {
                        // number indexes x10_name from zero while the controller takes a unit from
                        // one, so number 0 addresses unit 1.
                        cm17a.SendCommand(house, number + 1, command);
                        Thread.Sleep(1000);
                    }
            }
            catch
            {
                SpeechSynthesis.Speak("I am sorry there was an error attempting to turn on the " + data.x10_name[number] + ".");
            }
        }
    }
}
