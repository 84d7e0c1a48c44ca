/*
 * Chooses the transaction behaviour from configuration: Required joins or starts an ambient
 * transaction, and Suppress runs the enclosed work outside any ambient one.
 */
using System.Transactions;
using SGTSC.DAL;
using Bigdesk8;

namespace SGTSC.BLL
{
    public static class BLLCommon
    {
        public static TransactionScope GetTransactionScope()
        {
            if (ConfigManager.HaveTransactionBeenTurnedOn())
            {
                return new TransactionScope(TransactionScopeOption.Required);
            }
            else
            {
                return new TransactionScope(TransactionScopeOption.Suppress);
            }
        }
    }
}
