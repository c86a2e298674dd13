using System;

namespace FenbeFen_FDM_Service.Server.Algorithms.DataCompression
{
    ///<summary>
    /// Lempel-Ziv Jeff Bonwick data compression.
    ///</summary>
    public static class Lzjb1024
    {
        /// <summary>
        /// A match is written as 6 length bits and 10 offset bits in two bytes, so lengths run from
        /// 3 to 66 and offsets from 0 to 1023.
        /// </summary>
        private const Int32 MATCH_BITS = 6;
        private const Int32 MATCH_MIN = 3;
        private const Int32 MATCH_MAX = 66;
        private const Int32 OFFSET_MASK = 1023;
        private const Int32 LEMPEL_SIZE = 1024;
        private const Int32 NBBY = 8;

        ///<summary>
        /// Compress a buffer from source to destination.
        ///</summary>
        ///<param name="s">The source buffer.</param>
        ///<param name="s_offset">The 0-based source buffer offset.</param>
        ///<param name="s_count">The source count.</param>
        ///<param name="d">The destination buffer.</param>
        ///<param name="d_offset">The 0-based destination buffer offset.</param>
        ///<param name="d_count">The destination count.</param>
        ///<returns>The total number of bytes written in the destination buffer, or the source count if the data does not fit.</returns>
        public static Int32 Compress(Byte[] s, Int32 s_offset, Int32 s_count, Byte[] d, Int32 d_offset, Int32 d_count)
        {
            // Hash table of the last source position seen for each 10-bit hash of three bytes.
            UInt32[] lempel = new UInt32[LEMPEL_SIZE];
            Int32 dst = 0;
            Int32 src = 0;
            // Starting at the top bit makes the first shift overflow, which writes a copy-map byte
            // before any data.
            Int32 copymask = 1 << (NBBY - 1);
            Int32 copymap = 0;
            while (src < s_count)
            {
                // Every 8 items get a new copy-map byte; each set bit marks the item as a match.
                if ((copymask <<= 1) == (1 << NBBY))
                {
                    // Stops while 17 bytes of room still remain, enough for one map byte and eight
                    // two-byte matches.
                    if (dst >= d_count - 1 - 2 * NBBY)
                        return s_count;
                    copymask = 1;
                    copymap = dst;
                    d[d_offset + dst++] = 0;
                }
                // The last 66 bytes are copied as literals, so the match scan never reads past the
                // source end.
                if (src > s_count - MATCH_MAX)
                {
                    d[d_offset + dst++] = s[s_offset + src++];
                    continue;
                }
                Int32 hsh = (s[s_offset + src] << 16) + (s[s_offset + src + 1] << 8) + s[s_offset + src + 2];
                // Folds the 24-bit key down before masking; e.g. 0x010203 gives 0x818A, which
                // masks to 0x18A (394).
                hsh += hsh >> 9;
                hsh += hsh >> 5;
                hsh &= OFFSET_MASK;
                // Distance to the earlier position with the same hash; masking keeps it within
                // 1023.
                Int32 offset = (src - (Int32)lempel[hsh]) & OFFSET_MASK;
                lempel[hsh] = (UInt32)src;
                Int32 cpy = src - offset;
                // Hash collisions are ruled out by comparing the three bytes; offset 0 leaves cpy
                // equal to src and is skipped.
                if (cpy >= 0 && cpy != src && s[s_offset + src] == s[s_offset + cpy] && s[s_offset + src + 1] == s[s_offset + cpy + 1] && s[s_offset + src + 2] == s[s_offset + cpy + 2])
                {
                    d[d_offset + copymap] |= (Byte)copymask;
                    Int32 mlen;
                    for (mlen = MATCH_MIN; mlen < MATCH_MAX; mlen++)
                        if (s[s_offset + src + mlen] != s[s_offset + cpy + mlen])
                            break;
                    // Example: mlen 10 with offset 300 gives the bytes 0x1D and 0x2C.
                    d[d_offset + dst++] = (Byte)(((mlen - MATCH_MIN) << (NBBY - MATCH_BITS)) | (offset >> NBBY));
                    d[d_offset + dst++] = (Byte)offset;
                    src += mlen;
                }
                else
                    d[d_offset + dst++] = s[s_offset + src++];
            }
            return dst;
        }
        ///<summary>
        /// Decompress a buffer from source to destination.
        ///</summary>
        ///<param name="s">The source buffer.</param>
        ///<param name="s_offset">The 0-based source buffer offset.</param>
        ///<param name="s_count">The source count.</param>
        ///<param name="d">The destination buffer.</param>
        ///<param name="d_offset">The 0-based destination buffer offset.</param>
        ///<param name="d_count">The destination count.</param>
        ///<returns>0 on success; -1 if the source data is corrupt.</returns>
        public static Int32 Decompress(Byte[] s, Int32 s_offset, Int32 s_count, Byte[] d, Int32 d_offset, Int32 d_count)
        {
            Int32 src = 0;
            Int32 dst = 0;
            Int32 copymask = 1 << (NBBY - 1);
            Int32 copymap = 0;
            while (dst < d_count)
            {
                // A new copy-map byte is read every 8 items, mirroring the compressor.
                if ((copymask <<= 1) == (1 << NBBY))
                {
                    copymask = 1;
                    // Input that ends before the output is full is truncated, so corrupt.
                    if (src >= s_count)
                        return -1;
                    copymap = s[s_offset + src++];
                }
                if ((copymap & copymask) != 0)
                {
                    if (src + 1 >= s_count)
                        return -1;
                    Int32 mlen = (s[s_offset + src] >> (NBBY - MATCH_BITS)) + MATCH_MIN;
                    // The two length bits of the first byte are masked off, leaving a 10-bit
                    // offset.
                    Int32 offset = ((s[s_offset + src] << NBBY) | s[s_offset + src + 1]) & OFFSET_MASK;
                    src += 2;
                    Int32 cpy = dst - offset;
                    // A back-reference before the start of the output marks the data as corrupt.
                    if (cpy < 0)
                        return -1;
                    // A byte-by-byte copy lets the source and target overlap, so runs repeat, and
                    // it stops at d_count.
                    while (--mlen >= 0 && dst < d_count)
                        d[d_offset + dst++] = d[d_offset + cpy++];
                }
                else if (src < s_count)
                    d[d_offset + dst++] = s[s_offset + src++];
                else
                    return -1;
            }
            return 0;
        }
    }
}
