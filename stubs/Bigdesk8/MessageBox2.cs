// Stand-in for Bigdesk8.MessageBox2: the library's message dialogs, shown through WinForms MessageBox.
using System.Windows.Forms;

namespace Bigdesk8
{
    /// <summary>
    /// Shows messages in modal WinForms boxes; only the OK/Cancel question returns the chosen
    /// button.
    /// </summary>
    public static class MessageBox2
    {
        public static void ShowError(string message)
        {
            MessageBox.Show(message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarning(string message)
        {
            MessageBox.Show(message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowInfo(string message)
        {
            MessageBox.Show(message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestionWithOkCancel(string message)
        {
            return MessageBox.Show(message, "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
