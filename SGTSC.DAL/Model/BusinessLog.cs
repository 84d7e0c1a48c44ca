/*
 * Carries one g_BusinessLog row. HospiceDAL.AppendLog writes the same columns except PriorStatus
 * and PostStatus, putting the project id in KeyString1 and the review round in KeyString2.
 */
using System;

namespace SGTSC
{
    /// <summary>
    /// 业务日志（g_BusinessLog 的一行）
    /// </summary>
    public class BusinessLog
    {
        public long LogID { get; set; }
        public string SystemName { get; set; }
        public string ModuleName { get; set; }
        public string Operation { get; set; }
        public string KeyString1 { get; set; }
        public int KeyString2 { get; set; }
        public string PriorStatus { get; set; }
        public string PostStatus { get; set; }
        public string MessageInfo { get; set; }
        public string OperatorID { get; set; }
        public string OperatorName { get; set; }
        public DateTime OperateDateTime { get; set; }
    }
}
