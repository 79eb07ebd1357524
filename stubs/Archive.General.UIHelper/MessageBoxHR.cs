// Stand-in for the product's Archive.General.UIHelper library: the message box that shows a
// message with the error behind it.
using System;
using System.Windows.Forms;

namespace Archive.General.UIHelper
{
  public static class MessageBoxHR
  {
    public static DialogResult ShowForm(string message, string caption, Exception exception)
    {
      return MessageBox.Show(message + Environment.NewLine + Environment.NewLine + exception.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }
}
