// Stand-in for the framework's System.Speech, which Mono lacks: the tests place it beside the app,
// and the synthesizer writes the text it is asked to speak on standard output.
using System;

namespace System.Speech.Synthesis
{
    public class SpeechSynthesizer
    {
        public void Speak(string textToSpeak)
        {
            Console.WriteLine(textToSpeak);
        }

        public void Dispose()
        {
        }
    }
}
