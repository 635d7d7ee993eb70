using System;
using System.Windows.Forms;

namespace ObroVik.OE
{
    /// <summary>
    /// The process-wide reporter of errors that an add-in's code leaves unhandled. The first one
    /// installed in Instance is kept.
    /// </summary>
    internal abstract class ExceptionManager
    {
        private static ExceptionManager instance;

        internal static ExceptionManager Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        internal abstract void ShowError(object sender, Exception e);
    }

    /// <summary>
    /// Reports an error with the error dialog.
    /// </summary>
    internal class ADXXOEExceptionManager : ExceptionManager
    {
        internal override void ShowError(object sender, Exception e)
        {
            ADXOEExceptionManager.ShowDialog(
                String.Format("{0} error", sender == null ? "Add-in" : sender.GetType().FullName),
                e.Message,
                e,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                ADXOEExceptionManager.UserErrorDefaultButton.Default);
        }
    }

    /// <summary>
    /// The error dialog: the message, then a Details section with the exception and its inner
    /// exceptions.
    /// </summary>
    internal class ADXOEExceptionManager
    {
        internal enum UserErrorDefaultButton
        {
            Default = 0,
            Button1 = 1,
            Button2 = 2,
            Button3 = 3
        }

        internal static DialogResult ShowDialog(string caption, string message, Exception e,
            MessageBoxButtons buttons, MessageBoxIcon icon, UserErrorDefaultButton defaultButton)
        {
            MessageBoxDefaultButton button = MessageBoxDefaultButton.Button1;
            if (defaultButton == UserErrorDefaultButton.Button2)
                button = MessageBoxDefaultButton.Button2;
            else if (defaultButton == UserErrorDefaultButton.Button3)
                button = MessageBoxDefaultButton.Button3;
            string text = message;
            if (e != null)
                text += Environment.NewLine + Environment.NewLine + "Details:" + Environment.NewLine + e.ToString();
            return MessageBox.Show(text, caption, buttons, icon, button);
        }
    }
}
