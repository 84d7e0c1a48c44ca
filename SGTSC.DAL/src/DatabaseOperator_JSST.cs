/*
 * Builds a SQL Server operator from the decrypted JSSTConnectionString setting, with DataBaseType
 * parsed from the upper-cased configured name.
 */
using System;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    public class DatabaseOperator_JSST : SqlServerDbOperator
    {
        public DatabaseOperator_JSST()
            : base(AESUtilX.DecryptFromString(ConfigManager.GetConnectionString("JSSTConnectionString")), (DataBaseType)Enum.Parse(typeof(DataBaseType), ConfigManager.GetDatabaseType().ToUpper()))
        {
        }
    }
}
