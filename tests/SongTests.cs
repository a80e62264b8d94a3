/*
 * Builds a tagged MP3 in the temp folder and stores it as the only music file. It then runs
 * Fuze.PlaySong on a spoken command, capturing the message from the static onSongStart event and
 * the path from playSong.
 */
using System;
using System.IO;
using Xunit;

namespace ORIS2.Tests
{
    public class SongTests
    {
        /// <summary>
        /// Writes a few silent MPEG audio frames and tags them with TagLibSharp.
        /// </summary>
        private static string Mp3(string title)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp3");
            // Ten blocks of 417 bytes, each starting with the same three header bytes and zero
            // after them.
            byte[] frames = new byte[417 * 10];
            for (int i = 0; i < frames.Length; i += 417)
            {
                frames[i] = 0xFF;
                frames[i + 1] = 0xFB;
                frames[i + 2] = 0x90;
            }
            File.WriteAllBytes(path, frames);
            TagLib.File file = TagLib.File.Create(path);
            file.Tag.Title = title;
            file.Tag.AlbumArtists = new[] { "The Band" };
            // TagLib writes the title and album artist into the file itself; that is where Fuze
            // reads them.
            file.Save();
            return path;
        }

        private static string[] Play(string title, string spoken)
        {
            string path = Mp3(title);
            TestSupport.Store(ds => ds.music_files = new[] { path });
            string started = null, played = null;
            Fuze.onSongStartHandler onStart = message => started = message;
            Fuze.playSongHandler onPlay = location => played = location;
            Fuze.onSongStart += onStart;
            Fuze.playSong += onPlay;
            try
            {
                // Output is used only to keep what PlaySong prints out of the test log; its text
                // is not checked.
                TestSupport.Output(() => new Fuze().PlaySong(spoken));
            }
            finally
            {
                Fuze.onSongStart -= onStart;
                Fuze.playSong -= onPlay;
            }
            // The path is mapped to "the file" so the expectation does not depend on the random
            // name. A playSong that never fired stays null.
            return new[] { started, played == path ? "the file" : played };
        }

        [Theory]
        [InlineData("Yesterday")]
        [InlineData("Yesterday (Live)")]
        [InlineData("Yesterday feat. Someone")]
        public void PlaySongStartsTheFileWhoseCleanedTitleMatches(string title)
        {
            // Each title, including the "(Live)" and "feat." forms, must match the spoken
            // "Yesterday". The start message names the album artist.
            Assert.Equal(new[] { "Playing Song Yesterday by The Band", "the file" }, Play(title, "Play Song Yesterday"));
        }

        [Fact]
        public void UnknownTitlePlaysNothing()
        {
            // No match means neither event is raised.
            Assert.Equal(new string[] { null, null }, Play("Yesterday", "Play Song Tomorrow"));
        }
    }
}
