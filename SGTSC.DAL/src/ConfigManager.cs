/*
 * Reads named entries from the host's configuration file through System.Configuration. Connection
 * strings come from the connectionStrings section, and every other value comes from appSettings
 * via GetConfigByName. Values are returned exactly as stored, with no decryption here, and a
 * missing entry yields null.
 */
using System.Configuration;

namespace SGTSC.DAL
{
    /// <summary>
    /// 读取宿主程序配置（web.config / app.config）中的连接串与系统参数。连接串为 AESUtilX 加密后的字符串。
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>默认连接串（connectionStrings 中的 ConnectionString）</summary>
        public static string GetConnectionString()
        {
            // Uses the entry named ConnectionString. GetConnectionString_Webplat50 reads
            // Webplat50ConnectionString the same way.
            return GetConnectionString("ConnectionString");
        }

        public static string GetConnectionString(string name)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            // ConnectionStrings[name] gives null for an unknown name, and that null is passed on
            // instead of throwing.
            return settings == null ? null : settings.ConnectionString;
        }

        public static string GetConnectionString_Webplat50()
        {
            return GetConnectionString("Webplat50ConnectionString");
        }

        /// <summary>数据库类型，如 SqlServer</summary>
        public static string GetDatabaseType()
        {
            return GetConfigByName("DatabaseType");
        }

        /// <summary>图纸文件存储的虚拟路径</summary>
        public static string GetStorTzFileVirtualPath()
        {
            return GetConfigByName("StorTzFileVirtualPath");
        }

        /// <summary>图纸文件存储的物理路径</summary>
        public static string GetStorTzFileAddress()
        {
            return GetConfigByName("StorTzFileAddress");
        }

        /// <summary>旧项目图纸文件存储的物理路径</summary>
        public static string GetOldStorTzFileAddress()
        {
            return GetConfigByName("OldStorTzFileAddress");
        }

        /// <summary>是否启用事务（TransactionTurnedOn 为 true 时）</summary>
        public static bool HaveTransactionBeenTurnedOn()
        {
            bool turnedOn;
            // bool.TryParse accepts "true" in any letter case, even with surrounding spaces. A
            // missing key, "1" or "yes" all give false.
            return bool.TryParse(GetConfigByName("TransactionTurnedOn"), out turnedOn) && turnedOn;
        }

        public static string GetConfigByName(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }
    }
}
