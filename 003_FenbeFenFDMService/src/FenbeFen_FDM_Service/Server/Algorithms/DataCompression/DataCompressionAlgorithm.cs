namespace FenbeFen_FDM_Service.Server.Algorithms.DataCompression
{
    ///<summary>
    /// Specifies algorithms to use to compress data.
    ///</summary>
    public enum DataCompressionAlgorithm: byte
    {
        ///<summary>
        /// No data compression.
        ///</summary>
        None = 0,
        ///<summary>
        /// Lempel-Ziv Jeff-Bonwick algorithm with 1024 / 2^6 byte / 63 byte search window-match length.
        ///</summary>
        Lzjb1024 = 1,
        ///<summary>
        /// Deflate algorithm.
        ///</summary>
        Deflate = 2,
    }
}
