/*
 * Keeps the fixed texts that go into g_BusinessLog.Operation, passed as the operation argument of
 * HospiceDAL.AppendLog. Each const is its own text, so near-duplicates such as 撤销, 撤消 and 撤回 are
 * different values in the log. A later lookup by Operation must use the exact text that was
 * written.
 */
namespace SGTSC
{
    /// <summary>
    /// 日志操作名（写入 g_BusinessLog.Operation）
    /// </summary>
    public class Operation
    {
        public const string Add = "Add";
        public const string Cancel = "Cancel";
        public const string CancelSubmit = "CancelSubmit";
        public const string Finish = "Finish";
        public const string Into = "Into";
        public const string Job = "Job";
        public const string SHGZCSHBTG = "SHGZCSHBTG";
        public const string SHGZCSHTG = "SHGZCSHTG";
        public const string Save = "Save";
        public const string Submit = "Submit";
        public const string Update = "Update";
        public const string ZCXCLSHBTG = "ZCXCLSHBTG";
        public const string ZCXCLSHCANCEL = "ZCXCLSHCANCEL";
        public const string ZCXCLSHSAVE = "ZCXCLSHSAVE";
        public const string ZCXCLSHTG = "ZCXCLSHTG";
        /// <summary>
        /// This is the lower-case twin of Submit, and C# treats the two as different strings.
        /// </summary>
        public const string submit = "submit";
        public const string update = "update";
        public const string 主送 = "主送";
        public const string 保存 = "保存";
        public const string 保存项目 = "保存项目";
        public const string 修改 = "修改";
        public const string 初审结算 = "初审结算";
        public const string 删除 = "删除";
        public const string 取消 = "取消";
        public const string 取消抽取 = "取消抽取";
        public const string 审批打回 = "审批打回";
        public const string 审批通过 = "审批通过";
        public const string 审核 = "审核";
        public const string 提交 = "提交";
        public const string 提交图纸 = "提交图纸";
        public const string 撤回 = "撤回";
        public const string 撤消 = "撤消";
        public const string 撤销 = "撤销";
        public const string 新增 = "新增";
        public const string 流程结束 = "流程结束";
        public const string 添加 = "添加";
        public const string 结束 = "结束";
        public const string 编辑 = "编辑";
        public const string 设置抽取条件 = "设置抽取条件";
        public const string 退回 = "退回";
        public const string 送审 = "送审";
        public const string 随机抽取 = "随机抽取";

        /// <summary>
        /// Members get the default values 0 to 3 in declaration order. ToString gives 保存, 提交, 退回
        /// and 取消提交; the first three equal constants declared above, and 取消提交 has no matching
        /// constant.
        /// </summary>
        public enum 实施模块
        {
            保存,
            提交,
            退回,
            取消提交
        }
    }
}
