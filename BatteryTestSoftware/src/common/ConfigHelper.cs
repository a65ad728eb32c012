/*
 * Reads and writes appSettings entries in the running executable's own config file, matching keys
 * by exact, case-sensitive string equality. Each call reopens the file, so no state is kept
 * between calls.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Configuration;

namespace BatteryTestSoftware.common
{
   internal  class ConfigHelper
    {
        public static string GetAppConfig(string strKey)
        {
            // The config is opened from the running program's path, so entries come from that
            // executable's config file.
            string  execPath = Application.ExecutablePath;
            Configuration config = ConfigurationManager.OpenExeConfiguration(execPath);
            foreach (string key in config.AppSettings.Settings.AllKeys)
            {
                if (key == strKey)
                {
                    return config.AppSettings.Settings[strKey].Value;
                }
            }
            // Returns null when no key matches, so callers must handle a missing setting.
            return null;
        }

        public static void UpdateAppConfig(string newKey, string newValue)
        {
            string execPath = Application.ExecutablePath;
            Configuration config = ConfigurationManager.OpenExeConfiguration(execPath);
            bool exist = false;
            foreach (string key in config.AppSettings.Settings.AllKeys)
            {
                if (key == newKey)
                {
                    exist = true;
                }
            }
            if (exist)
            {
                // Removing and then adding lets the new value replace an existing entry; a missing
                // key is simply added.
                config.AppSettings.Settings.Remove(newKey);
            }
            config.AppSettings.Settings.Add(newKey, newValue);
            // 保存对config的修改
            config.Save(ConfigurationSaveMode.Modified);
            // 强制重新载入配置文件的AppSettings节，处理相关联的应用程序中的更改
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
