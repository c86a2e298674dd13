using System.Configuration;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace NorbeTra.Properties
{
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [ApplicationScopedSetting, DefaultSettingValue("LocalMachine")]
    public StoreLocation StoreLocation { get { return (StoreLocation)this["StoreLocation"]; } }

    [ApplicationScopedSetting, DefaultSettingValue("DormeNo")]
    public string StoreName { get { return (string)this["StoreName"]; } }

    [ApplicationScopedSetting, DefaultSettingValue("DormeNo")]
    public string TrustedStore { get { return (string)this["TrustedStore"]; } }

    [ApplicationScopedSetting, DefaultSettingValue("DormeNoUntrusted")]
    public string UntrustedStore { get { return (string)this["UntrustedStore"]; } }

    [UserScopedSetting, DefaultSettingValue("0,0,0,0")]
    public Rect WindowPosition { get { return (Rect)this["WindowPosition"]; } set { this["WindowPosition"] = value; } }

    [UserScopedSetting, DefaultSettingValue("Normal")]
    public WindowState WindowState { get { return (WindowState)this["WindowState"]; } set { this["WindowState"] = value; } }
  }
}
