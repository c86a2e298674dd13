/*
 * Abstract stream that also requires a ReadData method returning bytes as an array.
 */
using System;
using System.IO;

namespace FenbeFen_FDM_Service.Server.IO
{
    public abstract class StreamEx: Stream, IStreamReader
    {
        #region Methods

        public abstract byte[] ReadData(Int32 count);
        
        #endregion
    }
}
