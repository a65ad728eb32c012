/*
 * Picks the interface language from the Language config entry and looks up strings in a resource
 * set named after that language.
 */
using System.Resources;

namespace BatteryTestSoftware.common
{
    /// <summary>
    /// 多语言：语言类型保存在配置文件的Language项，文字在每种语言一个的资源文件中
    /// </summary>
    internal class LanguageHelper
    {
        public enum AppLanguage
        {
            Chinese,
            English
        }

        /// <summary>
        /// A missing or unknown Language setting gives Chinese.
        /// </summary>
        public static AppLanguage GetLanguageType()
        {
            if (ConfigHelper.GetAppConfig("Language") == AppLanguage.English.ToString())
            {
                return AppLanguage.English;
            }
            return AppLanguage.Chinese;
        }

        public static string GetConstantsValue(string key)
        {
            // The base name ends with the enum member name, so English reads
            // BatteryTestSoftware.Resources.English. A new ResourceManager is created on every
            // lookup.
            ResourceManager resource = new ResourceManager("BatteryTestSoftware.Resources." + GetLanguageType(), typeof(LanguageHelper).Assembly);
            return resource.GetString(key);
        }
    }
}
