/*
 * Builds an Oracle-derived operator from the decrypted GHConnectionString setting, taking its
 * DataBaseType from the shared upper-cased configuration value.
 */
using System;
using Bigdesk8.Data;

namespace SGTSC.DAL
{
    public class DatabaseOperator_GH : OracleOperator
    {
        public DatabaseOperator_GH()
            : base(SGTSC.Common.AESUtilX.DecryptFromString(ConfigManager.GetConnectionString("GHConnectionString")), (DataBaseType)Enum.Parse(typeof(DataBaseType), ConfigManager.GetDatabaseType().ToUpper()))
        {
        }
    }
}
