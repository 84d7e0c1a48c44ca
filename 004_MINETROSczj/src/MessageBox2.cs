using System.Windows.Forms;

namespace Minetro.Sczj
{
    /// <summary>
    /// 统一的消息提示框
    /// </summary>
    public static class MessageBox2
    {
        /// <summary>
        /// 错误提示
        /// </summary>
        public static void ShowError(string message)
        {
            MessageBox.Show(message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 警告提示
        /// </summary>
        public static void ShowWarning(string message)
        {
            MessageBox.Show(message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 信息提示
        /// </summary>
        public static void ShowInfo(string message)
        {
            MessageBox.Show(message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 确认提示（确定/取消）
        /// </summary>
        public static DialogResult ShowQuestionWithOkCancel(string message)
        {
            return MessageBox.Show(message, "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
