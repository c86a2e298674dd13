/*
 * Wraps any stream as a StreamEx, passing the Stream members on to the inner stream and adding
 * ReadData. If the inner stream implements IStreamReader and accepts a zero-byte ReadData probe in
 * the constructor, both ReadData and Read go through that reader. Otherwise they fall back to the
 * inner stream's Read. Disposal sets the inner stream reference to null, and most members check
 * that reference before doing any work.
 */
using System;
using System.IO;

namespace FenbeFen_FDM_Service.Server.IO
{
    public class StreamWrapper: StreamEx
    {
        #region Constructors

        public StreamWrapper(Stream stream)
        {
            _Stream = stream;
            _StreamReader = stream as IStreamReader;
            if (_StreamReader != null)
            {
                try
                {
                    // A zero-count probe tests whether the reader works; if it throws, the reader
                    // is dropped and the wrapper behaves like a plain stream.
                    _StreamReader.ReadData(0);
                }
                catch
                {
                    _StreamReader = null;
                }
            }
        }

        #endregion

        #region Methods

        public override byte[] ReadData(Int32 count)
        {
            _EnsureNotDisposed();
            if (_StreamReader != null)
                return _StreamReader.ReadData(count);
            // Caps one request at 268435456 bytes (2^28, 256 MiB), so larger counts throw before
            // any memory is allocated.
            if (count > 268435456)
                throw new ArgumentOutOfRangeException("Size more than 268435456 bytes.");
            byte[] bytes = new byte[count];
            if (count > 0)
            {
                // One Read call may return fewer bytes than asked, so the array is shrunk to the
                // count actually read, and at end of stream it becomes empty. A count of zero
                // skips the read and returns an empty array.
                int bytesRead = _Stream.Read(bytes, 0, bytes.Length);
                Array.Resize<byte>(ref bytes, bytesRead);
            }
            return bytes;
        }
        /// <summary>
        /// Rejects a null buffer and any range that runs past the end of the buffer; for example,
        /// length 10, offset 8 and count 4 throws.
        /// </summary>
        private static void _ValidateBufferOffsetCountArguments(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (buffer.Length - offset < count)
                throw new ArgumentOutOfRangeException("offset, count");
        }
        /// <summary>
        /// Dispose clears _Stream, so a null reference here means the wrapper has been disposed.
        /// </summary>
        private void _EnsureNotDisposed()
        {
            if (_Stream == null)
                throw new ObjectDisposedException(typeof(StreamWrapper).Name);
        }

        #endregion

        #region Overridden Methods

        public override bool CanRead
        {
            get
            {
                _EnsureNotDisposed();
                return _Stream.CanRead;
            }
        }
        public override bool CanSeek
        {
            get
            {
                _EnsureNotDisposed();
                return _Stream.CanSeek;
            }
        }
        public override bool CanWrite
        {
            get
            {
                _EnsureNotDisposed();
                return _Stream.CanWrite;
            }
        }
        public override void Flush()
        {
            _Stream.Flush();
        }
        public override long Length
        {
            get
            {
                _EnsureNotDisposed();
                return _Stream.Length;
            }
        }
        public override long Position
        {
            get
            {
                _EnsureNotDisposed();
                return _Stream.Position;
            }
            set
            {
                _EnsureNotDisposed();
                _Stream.Position = value;
            }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            _EnsureNotDisposed();
            // Without a reader this is a plain pass-through, and argument checks are left to the
            // inner stream.
            if (_StreamReader == null)
                return _Stream.Read(buffer, offset, count);
            _ValidateBufferOffsetCountArguments(buffer, offset, count);
            // The reader's array is copied into the caller's buffer. A null or empty result is
            // reported as 0, the usual end-of-stream value.
            byte[] bytes = _StreamReader.ReadData(count);
            if (bytes == null || bytes.Length == 0)
                return 0;
            Buffer.BlockCopy(bytes, 0, buffer, offset, bytes.Length);
            return bytes.Length;
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            _EnsureNotDisposed();
            return _Stream.Seek(offset, origin);
        }
        public override void SetLength(long value)
        {
            _EnsureNotDisposed();
            _Stream.SetLength(value);
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            _EnsureNotDisposed();
            _Stream.Write(buffer, offset, count);
        }
        /// <summary>
        /// Closes and disposes the inner stream only when called with disposing true and only once.
        /// Clearing both fields makes the members that check disposal throw ObjectDisposedException
        /// afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _Stream != null)
            {
                _Stream.Close();
                _Stream.Dispose();
                _Stream = null;
                _StreamReader = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null when the inner stream is not an IStreamReader, when its probe threw, or after
        /// disposal; its value decides which path ReadData and Read take.
        /// </summary>
        private IStreamReader _StreamReader;
        /// <summary>
        /// The wrapped stream, which this wrapper closes and disposes in Dispose.
        /// </summary>
        private Stream _Stream;
        
        #endregion
    }
}
