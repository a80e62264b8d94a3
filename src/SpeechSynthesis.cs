/*
 * Turns text into speech with System.Speech: plain and rate-controlled Speak calls, plus greeting
 * and farewell lines that include the saved profile name. GreetUser raises checkEmail after its
 * greeting when email auto-update is on.
 */
using System;
using System.Speech.Synthesis;

namespace ORIS2
{
    /// <summary>
    /// Static helpers that each build a new synthesizer, speak synchronously and dispose it, so
    /// every call blocks the caller until speech ends.
    /// </summary>
    class SpeechSynthesis
    {
        public delegate void checkEmailHandler();
        public static event checkEmailHandler checkEmail;


        public static void Speak(String text)
        {
            // Dispose releases the synthesizer's audio resources once Speak has returned.
            SpeechSynthesizer Speech = new SpeechSynthesizer();
            Speech.Speak(text);
            Speech.Dispose();
        }

        /// <summary>
        /// The speed is range-checked against -10..10, the synthesizer's Rate range, and applied
        /// as its Rate.
        /// </summary>
        public static void Speak(String text, int speed)
        {
            SpeechSynthesizer Speech = new SpeechSynthesizer();
            if (speed >= -10 && speed <= 10)
            {
                Speech.Rate = speed;
                Speech.Speak(text);
                Speech.Dispose();
            }
            else
                throw new ArgumentOutOfRangeException();
        }

        public static void SayGoodbye()
        {
            DataControl d = new DataControl();
            // Settings are reloaded on every call, so the spoken name is whatever was last
            // committed.
            DataStorage ds = d.LoadData();
            Random r = new Random();
            // Random.Next excludes its upper bound, so answer is 1, 2 or 3, and exactly one of the
            // three lines is spoken.
            int answer = r.Next(1, 4);
            
            SpeechSynthesizer TTS = new SpeechSynthesizer();
            if (answer == 1)
                TTS.Speak("I will await your return " + ds.profile_name );
            else if (answer == 2)
                TTS.Speak("See you later " + ds.profile_name);
            else if (answer == 3)
                TTS.Speak("Good Bye " + ds.profile_name);
            TTS.Dispose();
        }

        public static void GreetUser()
        {
            DataControl d = new DataControl();
            DataStorage ds = d.LoadData();
            Random r = new Random();
            int answer = r.Next(1, 4);
            SpeechSynthesizer TTS = new SpeechSynthesizer();
            if (answer == 1)
                TTS.Speak("Welcome back " + ds.profile_name);
            else if (answer == 2)
                TTS.Speak("Nice to see you again " + ds.profile_name);
            else if (answer == 3)
                TTS.Speak("Hello " + ds.profile_name);
            TTS.Dispose();
            // checkEmail is raised only after the greeting has finished, because Speak blocks
            // until speech ends.
            if (ds.email_autoUpdate == true)
                checkEmail();
        }
    }
}
