namespace FenbeFen_FDM_Service.Connection
{
    /// <summary>
    /// Helpers for remoting URLs of the form scheme://host:port/path.
    /// </summary>
    static class URL
    {
        /// <summary>
        /// Returns the scheme://host:port part of the URL, or the whole URL when it has no path.
        /// </summary>
        public static string GetSchemeHostPortPart(string url)
        {
            int hostStart = url.IndexOf("://");
            int pathStart = url.IndexOf('/', hostStart == -1 ? 0 : hostStart + 3);
            return pathStart == -1 ? url : url.Substring(0, pathStart);
        }
    }
}
