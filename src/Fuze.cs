/*
 * Indexes MP3 files under the user's Music folder by their tags, and plays songs by spoken title
 * or by index. The constructor loads the cached song, artist, album and file lists from
 * DataStorage. CompileTagInformation rebuilds these lists from disk, saves them back and raises
 * updateSpeechGrammer. The PlaySong overloads reread tags from the files array, announce the song
 * through onSongStart and speech, and then raise playSong with the file path.
 */
using LumiSoft.Net.IMAP;
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.Speech.Synthesis;
using System.Speech.Recognition;
using Gma.UserActivityMonitor;
using TagLib;

namespace ORIS2
{
    class Fuze
    {
        public delegate void onSongStartHandler(string message);
        public static event onSongStartHandler onSongStart;

        public delegate void playSongHandler(string location);
        public static event playSongHandler playSong;

        public delegate void updateSpeechGrammerHandler();
        public static event updateSpeechGrammerHandler updateSpeechGrammer;

        private string path;
        /// <summary>
        /// Holds the full paths of indexed files. PlaySong(int) indexes this array directly, so
        /// songIndex must lie between 0 and files.Length - 1.
        /// </summary>
        private string[] files;
        /// <summary>
        /// These lists skip values they already hold on a successful read, so their positions do
        /// not line up with entries in files.
        /// </summary>
        private ArrayList songs;
        private ArrayList artists;
        private ArrayList albums;

        public Fuze()
        {
            DataControl DC = new DataControl();
            DataStorage DS = DC.LoadData();

            songs = DS.music_songs;
            artists = DS.music_artists;
            albums = DS.music_albums;
            files = DS.music_files;
            path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
        }

        public void CompileTagInformation()
        {
            System.Windows.Forms.MessageBox.Show("Please allow your music to be Indexed. You will be notified when it is done.");

            songs.Clear();
            artists.Clear();
            albums.Clear();
            // Searches every subfolder of Music. If this call throws, for example on a missing
            // folder, the lists stay cleared and the method ends before anything is saved.
            files = Directory.GetFiles(path, "*.mp3", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    TagLib.File f = TagLib.File.Create(files[i]);
                    if (f.Tag.Title != null)
                    {
                        // Each marker cuts the title at its first occurrence, in this order: "(",
                        // then "feat" anywhere in the lowercased text, then "[", then a double
                        // quote. For example, "Song (feat. X)" becomes "Song ", and the trailing
                        // space is kept at this stage.
                        string theTag = f.Tag.Title;
                        if (theTag.IndexOf("(") != -1)
                            theTag = theTag.Substring(0, (theTag.IndexOf("(")));
                        if (theTag.ToLower().IndexOf("feat") != -1)
                            theTag = theTag.Substring(0, (theTag.ToLower().IndexOf("feat")));
                        if (theTag.IndexOf("[") != -1)
                            theTag = theTag.Substring(0, (theTag.IndexOf("[")));
                        if (theTag.IndexOf("\"") != -1)
                            theTag = theTag.Substring(0, (theTag.IndexOf("\"")));
                        if (!songs.Contains(theTag))
                            songs.Add(theTag);
                    }
                    if (!artists.Contains(f.Tag.FirstAlbumArtist))
                        artists.Add(f.Tag.FirstAlbumArtist);
                    if (!albums.Contains(f.Tag.Album))
                        albums.Add(f.Tag.Album);
                }
                catch (Exception ex)
                {
                    // A file whose tags cannot be read adds a null to each list and shows the
                    // exception, so several bad files leave several nulls.
                    songs.Add(null);
                    artists.Add(null);
                    albums.Add(null);
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
            try
            {
                DataControl DC = new DataControl();
                DataStorage DS = DC.LoadData();

                DS.music_songs = songs;
                DS.music_artists = artists;
                DS.music_albums = albums;
                DS.music_files = files;
                DC.CommitData(DS);
                // Raised only after the data is committed. If saving or the event throws, the
                // error is shown instead of the completion message.
                updateSpeechGrammer();

                System.Windows.Forms.MessageBox.Show("Your music has been indexed.");
            }
            catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.ToString()); }
        }

        public void PlaySong(string songTitle)
        {
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    // Tags are reread for each file until one matches. A file with no title throws
                    // on IndexOf, and the empty catch below skips it.
                    TagLib.File f = TagLib.File.Create(files[i]);
                    string theTag = f.Tag.Title;
                    // The same cut as in indexing, then the spaces around it are dropped, so
                    // "Song (Live)" becomes "Song" and matches the spoken text "Play Song Song".
                    // Titles without a marker keep their full text.
                    if (theTag.IndexOf("(") != -1)
                        theTag = theTag.Substring(0, (theTag.IndexOf("(")));
                    if (theTag.ToLower().IndexOf("feat") != -1)
                        theTag = theTag.Substring(0, (theTag.ToLower().IndexOf("feat")));
                    if (theTag.IndexOf("[") != -1)
                        theTag = theTag.Substring(0, (theTag.IndexOf("[")));
                    if (theTag.IndexOf("\"") != -1)
                        theTag = theTag.Substring(0, (theTag.IndexOf("\"")));
                    theTag = theTag.Trim();

                    if (songTitle == "Play Song " + theTag)
                    {
                        onSongStart("Playing Song " + theTag + " by " + f.Tag.FirstAlbumArtist);
                        SpeechSynthesis.Speak("Playing Song " + theTag + " by " + f.Tag.FirstAlbumArtist);
                        // The half-second pause blocks the calling thread between the announcement
                        // and raising playSong.
                        Thread.Sleep(500);
                        playSong(files[i]);
                        break;
                    }
                }
                catch (Exception) { }
            }
        }

        public void PlaySong(int songIndex)
        {
            // Uses the raw title, without the cuts that apply when matching by name.
            TagLib.File f = TagLib.File.Create(files[songIndex]);

            onSongStart("Playing Song " + f.Tag.Title + " by " + f.Tag.FirstAlbumArtist);
            SpeechSynthesis.Speak("Playing Song " + f.Tag.Title + " by " + f.Tag.FirstAlbumArtist);
            Thread.Sleep(500);
            playSong(files[songIndex]);
        }
    }
}
