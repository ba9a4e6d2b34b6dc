/*
 * Looks up a localized string by key in the assembly's Lang resources. The culture is derived from
 * Header.LanguageType on every call, so a language switch takes effect at the next lookup.
 */
using System.Globalization;
using System.Resources;
using WpfAppUpdate.ComEnum;

namespace WpfAppUpdate.Util
{
    /// <summary>
    /// 多语言文本：按 Header.LanguageType 读取 Language/Lang*.resx
    /// </summary>
    public class LanguageCache
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("WpfAppUpdate.Language.Lang", typeof(LanguageCache).Assembly);

        public static string ReadResxBystrKey(string strKey)
        {
            //LanguageToWebTypeEnum 的名称即语言的区域名，如 zh_CN -> zh-CN
            CultureInfo culture = CultureInfo.GetCultureInfo(((LanguageToWebTypeEnum)Header.LanguageType).ToString().Replace('_', '-'));
            // GetString returns null when the key is absent from the culture and its fallbacks.
            return resourceManager.GetString(strKey, culture);
        }
    }
}
