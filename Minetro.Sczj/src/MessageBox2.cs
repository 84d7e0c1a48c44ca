/*
 * Gives the project one place for error, warning, information and OK/Cancel prompts. Each method
 * passes its message straight to the Bigdesk8.MessageBox2 method of the same name.
 */
using System.Windows.Forms;

namespace Minetro.Sczj
{
    /// <summary>
    /// 统一的消息提示框（同 Bigdesk8.MessageBox2）
    /// </summary>
    public static class MessageBox2
    {
        /// <summary>
        /// 错误提示
        /// </summary>
        public static void ShowError(string message)
        {
            Bigdesk8.MessageBox2.ShowError(message);
        }

        /// <summary>
        /// 警告提示
        /// </summary>
        public static void ShowWarning(string message)
        {
            Bigdesk8.MessageBox2.ShowWarning(message);
        }

        /// <summary>
        /// 信息提示
        /// </summary>
        public static void ShowInfo(string message)
        {
            Bigdesk8.MessageBox2.ShowInfo(message);
        }

        /// <summary>
        /// 确认提示（确定/取消）
        /// </summary>
        public static DialogResult ShowQuestionWithOkCancel(string message)
        {
            // The caller compares the result, for example with DialogResult.OK, to learn which
            // button was chosen.
            return Bigdesk8.MessageBox2.ShowQuestionWithOkCancel(message);
        }
    }
}
