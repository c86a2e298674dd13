using System;

namespace FenbeFen_FDM_Service.Server.Algorithms.DataCompression
{
    ///<summary>
    /// Data compression services.
    ///</summary>
    public static class DataCompressionServices
    {
        ///<summary>
        /// Compresses the specified source buffer.
        ///</summary>
        ///<param name="algorithm">The data compression algorithm to use to compress data.</param>
        ///<param name="sourceBuffer">The source buffer.</param>
        ///<param name="sourceOffset">The 0-based source buffer offset.</param>
        ///<param name="sourceCount">The source count.</param>
        ///<param name="destinationBuffer">The destination buffer.</param>
        ///<param name="destinationOffset">The 0-based destination buffer offset.</param>
        ///<param name="destinationCount">The destination count.</param>
        ///<returns>The total number of bytes written in the destination buffer.</returns>
        public static Int32 Compress(DataCompressionAlgorithm algorithm, Byte[] sourceBuffer, Int32 sourceOffset, Int32 sourceCount, Byte[] destinationBuffer, Int32 destinationOffset, Int32 destinationCount)
        {
            // Deflate is declared in the enum but not handled, so it lands in default and throws.
            switch (algorithm)
            {
                case DataCompressionAlgorithm.None:
                    // No compression: the destination must hold sourceCount bytes, since
                    // destinationCount is not checked.
                    Buffer.BlockCopy(sourceBuffer, sourceOffset, destinationBuffer, destinationOffset, sourceCount);
                    return sourceCount;
                case DataCompressionAlgorithm.Lzjb1024:
                    // The result equals sourceCount when the data does not fit, so callers should
                    // treat that value as a sign to store the data uncompressed.
                    return Lzjb1024.Compress(sourceBuffer, sourceOffset, sourceCount, destinationBuffer, destinationOffset, destinationCount);
                default:
                    throw new Exception("Unknown data compression algorithm.");
            }
        }

        ///<summary>
        /// Decompresses the specified source buffer.
        ///</summary>
        ///<param name="algorithm">The data compression algorithm to use to compress data.</param>
        ///<param name="sourceBuffer">The source buffer.</param>
        ///<param name="sourceOffset">The 0-based source buffer offset.</param>
        ///<param name="sourceCount">The source count.</param>
        ///<param name="destinationBuffer">The destination buffer.</param>
        ///<param name="destinationOffset">The 0-based destination buffer offset.</param>
        ///<param name="destinationCount">The destination count.</param>
        ///<returns>0 on success; -1 if the source data is corrupt.</returns>
        public static Int32 Decompress(DataCompressionAlgorithm algorithm, Byte[] sourceBuffer, Int32 sourceOffset, Int32 sourceCount, Byte[] destinationBuffer, Int32 destinationOffset, Int32 destinationCount)
        {
            switch (algorithm)
            {
                case DataCompressionAlgorithm.None:
                    // A straight copy; destinationCount is ignored, and this path always returns
                    // 0.
                    Buffer.BlockCopy(sourceBuffer, sourceOffset, destinationBuffer, destinationOffset, sourceCount);
                    return 0;
                case DataCompressionAlgorithm.Lzjb1024:
                    return Lzjb1024.Decompress(sourceBuffer, sourceOffset, sourceCount, destinationBuffer, destinationOffset, destinationCount);
                default:
                    throw new Exception("Unknown data compression algorithm.");
            }
        }
    }
}
