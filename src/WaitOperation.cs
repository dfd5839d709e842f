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
        public void Show(Form owner)
        {
            // Further calls do nothing until DisposeDialog clears the form.
            if (wait != null) return;
            wait = new WaitForm();
            wait.StartPosition = FormStartPosition.CenterParent;
            showThread = new Thread(ShowDialog);
            showThread.IsBackground = true;
            showThread.SetApartmentState(ApartmentState.STA);
            // The thread only passes the dialog to the owner's UI thread through Invoke, and stays
            // blocked there until it closes, so Show returns at once.
            showThread.Start(owner);
        }

        void ShowDialog(object owner)
        {
            var form = owner as Form;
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
    }
}
