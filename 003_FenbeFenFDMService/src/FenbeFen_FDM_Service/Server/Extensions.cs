using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FenbeFen_FDM_Service.Server
{
    ///<summary>
    /// Extension methods.
    ///</summary>
    public static class Extensions
    {
        ///<summary>
        /// Creates a deep copy of the specified array.
        ///</summary>
        ///<param name="arr">The original value.</param>
        ///<returns>A deep copy of the original value.</returns>
        public static T[] DeepClone<T>(this T[] arr)
        {
            // The array is round-tripped through BinaryFormatter, so every element type must be
            // serializable or Serialize throws; the copy shares no references with the original.
            using (Stream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, arr);
                // Rewind so Deserialize reads from the first byte written.
                stream.Position = 0;
                return (T[]) formatter.Deserialize(stream);
            }
        }
    }
}
