/*
 * Holds a newest-first list of history entries capped at MaximalNumberOfEntries, plus an Enabled
 * flag. Dirty is excluded from serialization and tells Manager whether Save must write.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarneNo.net.History
{
    [Serializable]
    class State
    {
        List<object> _Entries;
        internal bool Enabled;
        internal int MaximalNumberOfEntries;
        [NonSerialized]
        internal bool Dirty;

        internal State()
        {
            _Entries = new List<object>();
            MaximalNumberOfEntries = 1;
            Enabled = true;
        }

        /// <summary>
        /// With the default cap of 1, holding [A] and adding B drops A and gives [B]. Only one
        /// entry is dropped per call.
        /// </summary>
        internal void AddEntry(object entry)
        {
            // remove oldest entry
            if (_Entries.Count >= MaximalNumberOfEntries)
                _Entries.RemoveAt(_Entries.Count - 1);

            // insert recent entry
            _Entries.Insert(0, entry);

            Dirty = true;
        }

        internal object FirstEntry
        {
            get
            {
                return _Entries.Count >= 1 ? _Entries[0] : null;
            }
        }

        internal object[] Entries
        {
            get
            {
                return _Entries.ToArray();
            }
        }
    }
}
