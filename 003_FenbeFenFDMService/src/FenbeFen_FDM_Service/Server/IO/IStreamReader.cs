namespace FenbeFen_FDM_Service.Server.IO
{
    /// <summary>
    /// the stream reader returned as file data
    /// </summary>
    public interface IStreamReader
    {
        /// <summary>
        /// Method that reads the specified number of bytes. The server will call it
        /// until the end of stream (an empty buffer) is returned. The method can
        /// return fewer bytes than  specified.
        /// </summary>
        byte[] ReadData(int count);
    }
}
