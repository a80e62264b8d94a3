/*
 * Holds every user setting in one serializable object and controls its own serialized form.
 * GetObjectData writes each field under a fixed key, and the matching constructor reads the same
 * keys back. The two token fields and the email password pass through Protect when written and
 * Unprotect when read, so in memory they hold plain text. Several settings are kept as groups of
 * ArrayLists indexed together, and the Add and Remove methods keep each group the same length and
 * order.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;


namespace ORIS2
{
    /// <summary>
    /// The lists programsWebsites_name/processLoc, x10_name/number and the five alarm_ lists each
    /// share one index per entry. Alarm reads every alarm list at the same i, so changing one list
    /// alone misaligns each later entry.
    /// </summary>
    [Serializable]
    class DataStorage : ISerializable
    {
        ///<Summary>
        ///Profile name.
        ///</Summary>
        public string profile_name;
        ///<Summary>
        ///Twitter Access Token.
        ///</Summary>
        public string twitter_token;
        ///<Summary>
        ///Twitter Access Token Secret.
        ///</Summary>
        public string twitter_tokenSecret;
        ///<Summary>
        ///Website or Programs Name.
        ///</Summary>
        public ArrayList programsWebsites_name;
        ///<Summary>
        ///Website or Programs process location.
        ///</Summary>
        public ArrayList programsWebsites_processLoc;
        ///<Summary>
        ///Weather Zip code.
        ///</Summary>
        public string weather_zipCode;
        ///<Summary>
        ///Weather Scale.
        ///</Summary>
        public WeatherScale weather_scale;
        ///<Summary>
        ///Weather currrent forecast Style.
        ///</Summary>
        public WeatherStyle weather_style;
        ///<Summary>
        ///Email username.
        ///</Summary>
        public string email_username;
        ///<Summary>
        ///Email password.
        ///</Summary>
        public string email_password;
        ///<Summary>
        ///Email service.
        ///</Summary>
        public EmailService email_service;
        ///<Summary>
        ///Autmoatic check email.
        ///</Summary>
        public bool email_autoUpdate;
        ///<Summary>
        ///Music song.
        ///</Summary>
        public ArrayList music_songs;
        ///<Summary>
        ///Music artists.
        ///</Summary>
        public ArrayList music_artists;
        ///<Summary>
        ///Music albums.
        ///</Summary>
        public ArrayList music_albums;
        ///<Summary>
        ///Music files.
        ///</Summary>
        public string[] music_files;
        ///<Summary>
        ///X10 name.
        ///</Summary>
        public ArrayList x10_name;
        ///<Summary>
        ///X10 number.
        ///</Summary>
        public ArrayList x10_number;
        ///<Summary>
        ///X10 com.
        ///</Summary>
        public int x10_com;
        ///<Summary>
        ///Web search engine.
        ///</Summary>
        public searchEngine search_web;
        ///<Summary>
        ///Video search engine.
        ///</Summary>
        public searchEngine search_video;
        ///<Summary>
        ///Item search engine.
        ///</Summary>
        public searchEngine search_product;
        ///<Summary>
        ///Alarm Name.
        ///</Summary>
        public ArrayList alarm_name;
        ///<Summary>
        ///Alarm Repeat.
        ///</Summary>
        public ArrayList alarm_repeat;
        ///<Summary>
        ///Alarm DateTime.
        ///</Summary>
        public ArrayList alarm_dateTime;
        ///<Summary>
        ///Alarm Text.
        ///</Summary>
        public ArrayList alarm_text;
        ///<Summary>
        ///Alarm Extra.
        ///</Summary>
        public ArrayList alarm_extra;

        /// <summary>
        /// Defaults for a new profile. Every list starts empty, and music_files starts null, which
        /// AddValue writes and GetValue restores as null.
        /// </summary>
        public DataStorage()
        {
            profile_name = "";
            twitter_token = "";
            twitter_tokenSecret = "";
            weather_zipCode = "";
            weather_scale = WeatherScale.F;
            weather_style = WeatherStyle.simple;
            programsWebsites_name = new ArrayList();
            programsWebsites_processLoc = new ArrayList();
            music_songs = new ArrayList();
            music_artists = new ArrayList();
            music_albums = new ArrayList();
            music_files = null;
            email_username = "";
            email_password = "";
            email_service = EmailService.Gmail;
            email_autoUpdate = false;
            x10_name = new ArrayList();
            x10_number = new ArrayList();
            x10_com = 1;
            search_web = searchEngine.Google;
            search_video = searchEngine.YouTube;
            search_product = searchEngine.Amazon;
            alarm_name = new ArrayList();
            alarm_repeat = new ArrayList();
            alarm_dateTime = new ArrayList();
            alarm_text = new ArrayList();
            alarm_extra = new ArrayList();

        }

        /// <summary>
        /// Both lists grow together, so a name and its process location share an index. Duplicate
        /// names are accepted, and the Remove methods act only on the first.
        /// </summary>
        public void AddWebsiteProgram(string name, string processLoc)
        {
            programsWebsites_name.Add(name);
            programsWebsites_processLoc.Add(processLoc);
        }

        public void RemoveWebsiteProgram(string name)
        {
            // IndexOf compares with Equals and returns the first match. A name not present gives
            // -1, and RemoveAt(-1) throws ArgumentOutOfRangeException before either list changes.
            int index = programsWebsites_name.IndexOf(name);
            programsWebsites_name.RemoveAt(index);
            programsWebsites_processLoc.RemoveAt(index);

        }

        public void AddX10(string name, int num)
        {
            x10_name.Add(name);
            // num is stored boxed as an int.
            x10_number.Add(num);
        }

        public void RemoveX10(string name)
        {
            // Same lookup as RemoveWebsiteProgram: the first match wins, and an unknown name
            // throws before anything is removed.
            int index = x10_name.IndexOf(name);
            x10_name.RemoveAt(index);
            x10_number.RemoveAt(index);
        }

        /// <summary>
        /// Each argument goes to its own list at the same new index. repeat and dateTime are boxed,
        /// which is why Alarm casts alarm_dateTime entries back to DateTime and the binder must
        /// allow DateTime and primitives.
        /// </summary>
        public void AddAlarm(string name, bool repeat, DateTime dateTime, string text, string extra)
        {
            alarm_name.Add(name);
            alarm_repeat.Add(repeat);
            alarm_dateTime.Add(dateTime);
            alarm_text.Add(text);
            alarm_extra.Add(extra);
            
        }

        public void RemoveAlarm(string name)
        {
            // The index is found in alarm_name alone and applied to all five lists, so they must
            // already be aligned. A missing name throws on the first RemoveAt, leaving all five
            // lists untouched.
            int index = alarm_name.IndexOf(name);
            alarm_name.RemoveAt(index);
            alarm_repeat.RemoveAt(index);
            alarm_dateTime.RemoveAt(index);
            alarm_text.RemoveAt(index);
            alarm_extra.RemoveAt(index);
        }

        /// <summary>
        /// The key strings here must match the ones read back in the deserializing constructor
        /// exactly. The two program/website keys begin with a capital P, unlike their field names.
        /// The Twitter tokens and the email password are stored encrypted for the current user.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Adding a field needs a line here and one in the constructor. If an older file lacks
            // a key the constructor asks for, GetValue throws SerializationException, and
            // LoadData's four tries all fail.
            info.AddValue("profile_name", profile_name);
            // Protect passes the value to UTF8.GetBytes, which throws on null, so these three
            // fields need a non-null string. The constructor starts them as empty strings.
            info.AddValue("twitter_token", Protect(twitter_token));
            info.AddValue("twitter_tokenSecret", Protect(twitter_tokenSecret));
            info.AddValue("ProgramsWebsites_name", programsWebsites_name);
            info.AddValue("ProgramsWebsites_processLoc", programsWebsites_processLoc);
            info.AddValue("weather_zipCode", weather_zipCode);
            info.AddValue("weather_scale", weather_scale);
            info.AddValue("weather_style", weather_style);
            info.AddValue("email_username", email_username);
            info.AddValue("email_password", Protect(email_password));
            info.AddValue("email_service", email_service);
            info.AddValue("email_autoUpdate", email_autoUpdate);
            info.AddValue("music_songs", music_songs);
            info.AddValue("music_artists", music_artists);
            info.AddValue("music_albums", music_albums);
            info.AddValue("music_files", music_files);
            info.AddValue("x10_name", x10_name);
            info.AddValue("x10_number", x10_number);
            info.AddValue("x10_com", x10_com);
            info.AddValue("search_web", search_web);
            info.AddValue("search_video", search_video);
            info.AddValue("search_product", search_product);
            info.AddValue("alarm_name", alarm_name);
            info.AddValue("alarm_repeat", alarm_repeat);
            info.AddValue("alarm_dateTime", alarm_dateTime);
            info.AddValue("alarm_text", alarm_text);
            info.AddValue("alarm_extra", alarm_extra);
        }

        /// <summary>
        /// BinaryFormatter calls this instead of the default constructor, so no defaults apply and
        /// each field comes only from its key. The ArrayLists come back whole, so every element
        /// type must also pass DataStorageBinder.
        /// </summary>
        public DataStorage(SerializationInfo info, StreamingContext ctxt)
        {
            profile_name = (string)info.GetValue("profile_name", typeof(string));
            // Because Unprotect falls back to the stored text, the value loads either way, and the
            // next CommitData writes it encrypted.
            twitter_token = Unprotect((string)info.GetValue("twitter_token", typeof (string)));
            twitter_tokenSecret = Unprotect((string)info.GetValue("twitter_tokenSecret", typeof(string)));
            programsWebsites_name = (ArrayList)info.GetValue("ProgramsWebsites_name", typeof(ArrayList));
            programsWebsites_processLoc = (ArrayList)info.GetValue("ProgramsWebsites_processLoc", typeof(ArrayList));
            weather_zipCode = (string)info.GetValue("weather_zipCode", typeof(string));
            weather_scale = (WeatherScale)info.GetValue("weather_scale", typeof(WeatherScale));
            weather_style = (WeatherStyle)info.GetValue("weather_style", typeof(WeatherStyle));
            email_username = (string)info.GetValue("email_username", typeof(String));
            email_password = Unprotect((string)info.GetValue("email_password", typeof(String)));
            email_service = (EmailService)info.GetValue("email_service", typeof(EmailService));
            email_autoUpdate = (bool)info.GetValue("email_autoUpdate", typeof(bool));
            music_songs = (ArrayList)info.GetValue("music_songs", typeof(ArrayList));
            music_artists = (ArrayList)info.GetValue("music_artists", typeof(ArrayList));
            music_albums = (ArrayList)info.GetValue("music_albums", typeof(ArrayList));
            music_files = (string[])info.GetValue("music_files", typeof(string[]));
            x10_name = (ArrayList)info.GetValue("x10_name", typeof(ArrayList));
            x10_number = (ArrayList)info.GetValue("x10_number", typeof(ArrayList));
            x10_com = (int)info.GetValue("x10_com", typeof(int));
            search_web = (searchEngine)info.GetValue("search_web", typeof(searchEngine));
            search_video = (searchEngine)info.GetValue("search_video", typeof(searchEngine));
            search_product = (searchEngine)info.GetValue("search_product", typeof(searchEngine));
            alarm_name = (ArrayList)info.GetValue("alarm_name", typeof(ArrayList));
            alarm_repeat = (ArrayList)info.GetValue("alarm_repeat", typeof(ArrayList));
            alarm_dateTime = (ArrayList)info.GetValue("alarm_dateTime", typeof(ArrayList));
            alarm_text = (ArrayList)info.GetValue("alarm_text", typeof(ArrayList));
            alarm_extra = (ArrayList)info.GetValue("alarm_extra", typeof(ArrayList));
        }

        /// <summary>
        /// Encrypts with Windows DPAPI for the current user account, with no extra entropy, and
        /// Base64-encodes the bytes so they fit a string slot. Reversing it needs the same Windows
        /// user account.
        /// </summary>
        private static string Protect(string value)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Files saved before encryption hold the value in clear text, which is returned as it is.
        /// </summary>
        private static string Unprotect(string value)
        {
            try
            {
                // Two kinds of failure reach the catch: text that is not valid Base64, and a blob
                // DPAPI cannot decrypt, such as one saved under another Windows user. In the
                // second case the Base64 text itself is returned.
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
            }
            catch
            {
                return value;
            }
        }
    }
}
