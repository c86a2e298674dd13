using System;
using System.IO;
using System.Text;

namespace FenbeFen_FDM_Service.Server.ApplicationDomain
{
    ///<summary>
    /// Sets up a application domain.
    ///</summary>
    public static class DomainSetup
    {
        ///<summary>
        /// Sets up application domain.
        ///</summary>
        ///<param name="domainSetup">The application domain setup.</param>
        public static void SetupDomain(AppDomainSetup domainSetup)
        {
            // Get all sub directories of the application base.
            string[] dirs = Directory.GetDirectories(domainSetup.ApplicationBase, "*", SearchOption.AllDirectories);
            // Combine all private bin paths separated by ';' character .
            StringBuilder str = new StringBuilder(260);
            // Each entry gets a trailing ';', so the list ends with a separator; no subdirectories
            // gives an empty path.
            for (int i = 0; i < dirs.Length; i++)
                str.Append(dirs[i] + ";");
            // Set all private bin paths.
            domainSetup.PrivateBinPath = str.ToString();
        }
    }
}
