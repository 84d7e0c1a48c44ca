/*
 * Supplies database operators for two configured connections. The default connection string is
 * decrypted with AESUtilX first, while the Webplat50 one is passed unchanged. Both parse the
 * upper-cased configured type name into DataBaseType.
 */
using System;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class DatabaseOperator : SqlServerDbOperator
    {
        public DatabaseOperator()
            : base(SGTSC.Common.AESUtilX.DecryptFromString(ConfigManager.GetConnectionString()), (DataBaseType)Enum.Parse(typeof(DataBaseType), ConfigManager.GetDatabaseType().ToUpper()))
        {
        }
    }
    public class DatabaseOperator_Webplat50 : SqlServerDbOperator
    {
        public DatabaseOperator_Webplat50()
            : base(ConfigManager.GetConnectionString_Webplat50(), (DataBaseType)Enum.Parse(typeof(DataBaseType), ConfigManager.GetDatabaseType().ToUpper()))
        {
        }
    }
}
