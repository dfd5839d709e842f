/*
 * Builds a fixed-size About dialog whose label shows the application's product name and version,
 * and whose single button ends the dialog with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenraRix
{
    /// <summary>
    /// Product name and version
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Label labelProduct = new Label();
            labelProduct.Location = new Point(12, 12);
            labelProduct.Size = new Size(276, 40);
            labelProduct.Text = Application.ProductName + " " + Application.ProductVersion;

            Button buttonOk = new Button();
            buttonOk.Location = new Point(213, 60);
            buttonOk.Text = "OK";
            buttonOk.DialogResult = DialogResult.OK;

            this.Controls.Add(labelProduct);
            this.Controls.Add(buttonOk);
            // Because the button's DialogResult is set, a click closes the form when it is shown
            // modally and returns OK. AcceptButton lets Enter do the same.
            this.AcceptButton = buttonOk;
            this.Text = "About " + Application.ProductName;
            this.ClientSize = new Size(300, 95);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
