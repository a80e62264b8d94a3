/*
 * Keeps the one settings object in a Data.oris file under the user's application-data folder,
 * written and read with BinaryFormatter. LoadData creates the folder, writes a default object
 * through CreateStorageFile when the file is missing, then deserializes through a binder that
 * admits a fixed set of types. CommitData overwrites the file with the object it is given. Alarm,
 * EmailClass and SpeechSynthesis each create a DataControl and call LoadData when they need a
 * setting.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Threading;

namespace ORIS2
{
    class DataControl
    {
        public delegate void showWelcomeHandler();
        public static event showWelcomeHandler showWelcome;

        public DataControl()
        {

        }

        public void CommitData(DataStorage _DataStorage)
        {
            // Path.Combine keeps the trailing slash, so loc + "Data.oris" forms the file path by
            // plain concatenation.
            string loc = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/");
            if (!Directory.Exists(loc))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/"));
            }
            // FileMode.Create truncates the existing file, so a failed Serialize leaves it
            // partial, though the file is closed either way. There is no retry, unlike the read
            // path.
            using (Stream stream = File.Open(loc + "Data.oris", FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, _DataStorage);
            }
        }

        public DataStorage LoadData()
        {
            string loc = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/");
            if (!Directory.Exists(loc))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/"));
            }
            // On a first run a default object is written here, so the load returns defaults
            // instead of failing. This is also the path that raises showWelcome.
            if (!File.Exists(loc + "Data.oris"))
            {
                CreateStorageFile();
            }
            DataStorage ds = null;
            // Up to four tries, 500 ms apart, ride out another reader or writer holding the file.
            // The stream is closed even when Deserialize throws.
            for (int i = 0; i < 4; i++)
            {
                try
                {
                    using (Stream stream = File.Open(loc + "Data.oris", FileMode.Open))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new DataStorageBinder();
                        // If the root object is another allowed type, the cast throws
                        // InvalidCastException, which is caught and retried like any other
                        // failure.
                        ds = (DataStorage)bf.Deserialize(stream);
                    }
                }
                catch
                {
                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
            // ds is still null only after all four tries failed. The user sees a message, and the
            // exception ends the load without returning an object.
            if (ds == null)
            {
                System.Windows.Forms.MessageBox.Show("There was a FATAL ERROR and ORIS has to close. Sorry. D001");
                throw new System.Exception();
            }
            return ds;
        }

        /// <summary>
        /// Writes a default DataStorage with the same four tries and 500 ms waits as LoadData, then
        /// raises showWelcome whether or not a write succeeded. If no write succeeds, LoadData's
        /// File.Open finds no file, and the load ends in its fatal path.
        /// </summary>
        private void CreateStorageFile()
        {
            DataStorage ds = new DataStorage();
            string loc = (System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ELNETIA/ORIS2/"));

            for (int i = 0; i < 4; i++)
            {
                try
                {
                    using (Stream stream = File.Open(loc + "Data.oris", FileMode.Create))
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(stream, ds);
                    }
                }
                catch
                {
                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
            showWelcome();
            if (ds == null)
            {
                System.Windows.Forms.MessageBox.Show("There was a FATAL ERROR and ORIS has to close. Sorry. D002");
                throw new System.Exception();
            }
        }

        /// <summary>
        /// Admits only DataStorage, ArrayList, object arrays, strings, string arrays, DateTime,
        /// primitives and enums. A type outside that set, or a name Type.GetType cannot resolve,
        /// throws, and LoadData counts that as a failed try. A new field type in DataStorage must
        /// be added here too, or every load fails.
        /// </summary>
        class DataStorageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !(type == typeof(DataStorage) || type == typeof(ArrayList) || type == typeof(object[]) ||
                    type == typeof(string) || type == typeof(string[]) || type == typeof(DateTime) || type.IsPrimitive || type.IsEnum))
                {
                    throw new SerializationException("Unexpected type in data file.");
                }
                return type;
            }
        }
    }
}
