/*
 * Typed user-scoped settings on ApplicationSettingsBase, reached through the single synchronized
 * instance Default. Each property reads and writes the base indexer under its own name, with the
 * default value from its attribute. After loading, OnSettingsLoaded replaces values that are empty
 * or equal to that default with the text from the userSettings section of the application config
 * file. The values cover the database type, connection string, window placement, unpack path and a
 * State string.
 */
namespace GarneNo.net.Properties {
    using System.Configuration;
    using System.Drawing;

    /// <summary>
    /// Пользовательские настройки программы (значения по умолчанию можно задать в GarneNo.net.exe.config)
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase {

        /// <summary>
        /// Synchronized wraps the instance so that property access is locked, allowing it to be
        /// shared across threads.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Mono не передаёт значения userSettings из GarneNo.net.exe.config, если их нет в user.config:
        /// пустые значения берутся из GarneNo.net.exe.config
        /// </summary>
        protected override void OnSettingsLoaded(object sender, SettingsLoadedEventArgs e) {
            // Runs the base handler first, so PropertyValues holds the loaded user values before
            // they are inspected.
            base.OnSettingsLoaded(sender, e);
            // The section name follows the usual config layout: "userSettings/" followed by the
            // full class name.
            ClientSettingsSection section = ConfigurationManager.GetSection("userSettings/" + GetType().FullName) as ClientSettingsSection;
            if (section == null) return;
            foreach (SettingElement element in section.Settings) {
                SettingsPropertyValue value = PropertyValues[element.Name];
                // Skips config entries that match no property or have no value element.
                if (value == null || element.Value.ValueXml == null) continue;
                string serialized = value.SerializedValue as string;
                // A user value equal to the attribute default is also replaced. For example,
                // MainFormWidth "1000" gives way to a config width, so the user cannot keep the
                // default when the config file sets something else.
                if (string.IsNullOrEmpty(serialized) || serialized == (string)value.Property.DefaultValue) {
                    // Trimmed because the element's inner text can include the whitespace used to
                    // indent the config file.
                    value.SerializedValue = element.Value.ValueXml.InnerText.Trim();
                    // Forces PropertyValue to deserialize again from the new text on next read
                    // instead of returning the old object.
                    value.Deserialized = false;
                }
            }
        }

        /// <summary>
        /// With MSSQL and an empty ConnectionString, which are the defaults, Main opens the
        /// connection wizard before the main form.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("MSSQL")]
        public DataBaseType DataBaseType {
            get { return (DataBaseType)this["DataBaseType"]; }
            set { this["DataBaseType"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ConnectionString {
            get { return (string)this["ConnectionString"]; }
            set { this["ConnectionString"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool AdvancedMode {
            get { return (bool)this["AdvancedMode"]; }
            set { this["AdvancedMode"] = value; }
        }

        /// <summary>
        /// Defaults to False, whereas FilterForm's own AllowArbitraryDates starts as true.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool AllowArbitraryDates {
            get { return (bool)this["AllowArbitraryDates"]; }
            set { this["AllowArbitraryDates"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int MainFormWindowState {
            get { return (int)this["MainFormWindowState"]; }
            set { this["MainFormWindowState"] = value; }
        }

        /// <summary>
        /// Stored as "x, y" text; the default places the form at the top-left corner.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0, 0")]
        public Point MainFormLocation {
            get { return (Point)this["MainFormLocation"]; }
            set { this["MainFormLocation"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("1000")]
        public int MainFormWidth {
            get { return (int)this["MainFormWidth"]; }
            set { this["MainFormWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("600")]
        public int MainFormHeight {
            get { return (int)this["MainFormHeight"]; }
            set { this["MainFormHeight"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string UnpackPath {
            get { return (string)this["UnpackPath"]; }
            set { this["UnpackPath"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0, 0")]
        public Point DetailedFormLocation {
            get { return (Point)this["DetailedFormLocation"]; }
            set { this["DetailedFormLocation"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("700")]
        public int DetailedFormWidth {
            get { return (int)this["DetailedFormWidth"]; }
            set { this["DetailedFormWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("550")]
        public int DetailedFormHeight {
            get { return (int)this["DetailedFormHeight"]; }
            set { this["DetailedFormHeight"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0, 0")]
        public Point AdvancedDetailedFormLocation {
            get { return (Point)this["AdvancedDetailedFormLocation"]; }
            set { this["AdvancedDetailedFormLocation"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("700")]
        public int AdvancedDetailedFormWidth {
            get { return (int)this["AdvancedDetailedFormWidth"]; }
            set { this["AdvancedDetailedFormWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("600")]
        public int AdvancedDetailedFormHeight {
            get { return (int)this["AdvancedDetailedFormHeight"]; }
            set { this["AdvancedDetailedFormHeight"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string State {
            // Empty by default; all of its content is held as one string.
            get { return (string)this["State"]; }
            set { this["State"] = value; }
        }
    }
}
