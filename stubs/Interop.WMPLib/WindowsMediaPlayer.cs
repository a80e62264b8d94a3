// Stand-in for Windows Media Player's WMPLib: the player is a host program that isn't here, so
// this keeps the state its calls imply and writes what it is told to play, pause or stop on
// standard output.
using System;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined,
        wmppsStopped,
        wmppsPaused,
        wmppsPlaying
    }

    public class WindowsMediaPlayer
    {
        public string URL;
        public WMPPlayState playState;
        public WMPControls controls;
        public WMPSettings settings = new WMPSettings();

        public WindowsMediaPlayer()
        {
            controls = new WMPControls(this);
        }
    }

    public class WMPControls
    {
        private WindowsMediaPlayer player;

        public WMPControls(WindowsMediaPlayer player)
        {
            this.player = player;
        }

        public void play()
        {
            player.playState = WMPPlayState.wmppsPlaying;
            Console.WriteLine("WMP play " + player.URL);
        }

        public void pause()
        {
            player.playState = WMPPlayState.wmppsPaused;
            Console.WriteLine("WMP pause " + player.URL);
        }

        public void stop()
        {
            player.playState = WMPPlayState.wmppsStopped;
            Console.WriteLine("WMP stop " + player.URL);
        }
    }

    public class WMPSettings
    {
        public int volume = 100;
    }
}
