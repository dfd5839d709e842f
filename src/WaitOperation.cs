/*
 * Shows a modal wait dialog without blocking the caller. Show creates one WaitForm and starts a
 * background STA thread, which uses Invoke to run ShowDialog on the owner's UI thread and waits
 * there until the dialog closes. CloseDialog closes the dialog. DisposeDialog releases it and
 * clears the shared fields so that a later Show can create a new one.
 */
using System.Threading;
using System.Windows.Forms;
using RenraRix.Multilang;
using System.Management;

namespace RenraRix
{
    public class WaitOperation  
    {
        WaitForm wait = null;
        Thread showThread; 

        public WaitOperation()
        {
        }

        /// <summary>
        /// Shows the wait dialog over the owner at once.
        /// </summary>
        public WaitOperation(Form owner)
        {
            Show(owner);
        }

        /// <summary>
        /// Shows the wait dialog with this message and caption over the active form. Like Show,
        /// it returns at once.
        /// </summary>
        public void ShowDialog(string strText, string strCaption)
        {
            Show(Form.ActiveForm);
            wait.Message = strText;
            wait.Text = strCaption;
        }

        public void Show(Form owner)
        {
            // Each instance has one dialog at a time: while wait is set, even after CloseDialog,
            // Show does nothing until DisposeDialog clears it.
            if (wait != null) return;
            wait = new WaitForm();
            wait.StartPosition = FormStartPosition.CenterParent;
            showThread = new Thread(ShowDialog);
            showThread.IsBackground = true;
            showThread.SetApartmentState(ApartmentState.STA);
            showThread.Start(owner);
        }

        void ShowDialog(object owner)
        {
            var form = owner as Form;
            // With no owner form nothing is shown, but wait stays set.
            if (form != null)
            form.Invoke(new MethodInvoker(() => { if (wait != null) wait.ShowDialog(form); }));
        }

        public void CloseDialog()
        {
            if (wait != null)
            wait.Close();
        }

        public void DisposeDialog()
        {
            if (wait != null)
            wait.Dispose();
            wait = null;
            showThread = null;
        }

        #region static hooks
        internal static void Initialize()
        {
        }

        internal static void Ⴈ()
        {
        }
        #endregion
    }
}
