using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenraRix
{
    /// <summary>
    /// Wait dialog shown while an operation runs in the background
    /// </summary>
    public class WaitForm : Form
    {
        private Label labelMessage;

        public WaitForm()
        {
            labelMessage = new Label();
            labelMessage.Dock = DockStyle.Fill;
            labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            labelMessage.Text = "Please wait...";
            this.Controls.Add(labelMessage);
            this.ClientSize = new Size(340, 90);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// Under Mono a modal dialog that is disposed inside its own message loop never leaves that
        /// loop: while it is shown, it is left to the end of its loop, which destroys its window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Modal)
                return;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The wizard ends by hiding and closing its window. Under Mono a window does not close
        /// while one of its dialogs is modal, and a quit message can end the dialog's loop
        /// instead of the application's: when the owner is hidden while this dialog is shown,
        /// the application ends once its loops are idle.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Owner != null)
                Owner.VisibleChanged += delegate
                {
                    if (Modal && !Owner.Visible)
                        Application.Idle += delegate { Environment.Exit(0); };
                };
        }

        /// <summary>
        /// Message shown in the dialog
        /// </summary>
        public string Message
        {
            get { return labelMessage.Text; }
            set { labelMessage.Text = value; }
        }

        /// <summary>
        /// Shows a message box over the owner
        /// </summary>
        public static DialogResult ShowNewWaitForm(IWin32Window owner, string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, strText, strCaption, buttons, icon);
        }
    }
}
