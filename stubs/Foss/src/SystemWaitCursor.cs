// Stand-in for the maker's Foss.FUIS library (wait cursor), which cannot be had here.
using System;
using System.Windows.Forms;

namespace Foss.FUIS
{
    /// <summary>Shows the wait cursor until disposed, then puts the previous cursor back.</summary>
    public sealed class SystemWaitCursor : IDisposable
    {
        readonly Cursor _Previous;

        public SystemWaitCursor()
        {
            _Previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _Previous;
        }
    }
}
