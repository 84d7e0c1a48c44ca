/*
 * Builds a SQL Server operator from the decrypted DXConnectionString setting, with the database
 * type parsed from the upper-cased configured name.
 */
using System;
using Bigdesk8.Data;
using SGTSC.Common;

namespace SGTSC.DAL
{
    public class DatabaseOperator_DX : SqlServerDbOperator
    {
        public DatabaseOperator_DX()
            : base(AESUtilX.DecryptFromString(ConfigManager.GetConnectionString("DXConnectionString")),
              (DataBaseType)Enum.Parse(typeof(DataBaseType), ConfigManager.GetDatabaseType().ToUpper()))
        {
        }
    }
}
