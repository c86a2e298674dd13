using System;

namespace GarneNo.net.Wizard.Pages
{
    /// <summary>
    /// Authentication control for database
    /// </summary>
    interface IAuthenticationUIControl
    {
        /// <summary>
        /// Occurs when state is changed
        /// </summary>
        event EventHandler StateChanged;
        /// <summary>
        /// Check authentication settings
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <returns>true whether authentication
        /// for server requires valid password</returns>
        bool ValidateAuthenticationSettings(string serverName);
    }
}
