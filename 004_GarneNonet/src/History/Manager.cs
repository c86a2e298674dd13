/*
 * Keeps one process-wide history State, loaded in the static constructor from a Base64 string in
 * application settings and written back there by Save. Loading swallows any failure and falls back
 * to a new State, so State is never null after first use. Save serializes only when Dirty is set.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using GarneNo.net.Properties;

namespace GarneNo.net.History
{
    class Manager
    {
        static private State _State = null;

        static Manager()
        {
            Load();
        }

        static internal State State
        {
            get 
            {
                return _State;
            }
        }

        internal static void Load()
        {
            try
            {
                Import(new MemoryStream(Convert.FromBase64String(Settings.Default.State)));
            }
            catch
            {
            }
            finally
            {
                if (_State == null)
                    _State = new State();
                // This also clears the Dirty flag that Import sets after a successful load, so
                // freshly loaded state is not written back unchanged.
                _State.Dirty = false;
            }
        }

        private static void Export(Stream stream)
        {
            DataSerialization.Formatter.Serialize(stream, _State);
        }

        private static void Import(Stream stream)
        {
            _State = (State)DataSerialization.Formatter.Deserialize(stream);
            _State.Dirty = true;
        }

        internal static void Save()
        {
            if (_State.Dirty)
            {
                MemoryStream stream = new MemoryStream();
                Export(stream);
                Settings.Default.State = Convert.ToBase64String(stream.ToArray());
                Settings.Default.Save();

                _State.Dirty = false;
            }
        }
    }
}
