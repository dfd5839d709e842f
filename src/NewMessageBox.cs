/*
 * Builds a fixed-size dialog with a caption, a text label and one button that ends it with OK. The
 * other constructors pass into the one that takes a button text; the six-argument one first joins
 * product, title and subtitle ahead of the text and details. The static Show only formats caption
 * and text into a string and opens no window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenraRix
{
    /// <summary>
    /// Message dialog: caption, text and one button
    /// </summary>
    public class NewMessageBox : Form
    {
        private Label labelText;
        private Button buttonOk;

        public NewMessageBox(string strCaption, string strText, MessageBoxButtons buttons)
            : this(strCaption, strText, "OK")
        {
        }

        /// <summary>
        /// The label and the button both end at x 408 (12+396 and 333+75), leaving a 12-pixel
        /// margin in the 420-wide client area. The button's bottom at 155 leaves 12 more pixels in
        /// the 167-pixel height.
        /// </summary>
        public NewMessageBox(string strCaption, string strText, string strButtonText)
        {
            labelText = new Label();
            labelText.Location = new Point(12, 12);
            labelText.Size = new Size(396, 110);
            labelText.Text = strText;

            buttonOk = new Button();
            buttonOk.Location = new Point(333, 130);
            buttonOk.Size = new Size(75, 25);
            buttonOk.Text = strButtonText;
            buttonOk.DialogResult = DialogResult.OK;

            this.Controls.Add(labelText);
            this.Controls.Add(buttonOk);
            this.AcceptButton = buttonOk;
            this.Text = strCaption;
            this.ClientSize = new Size(420, 167);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Product, title and subtitle head the text; the details follow it.
        /// </summary>
        public NewMessageBox(string strCaption, string strText, string strProduct, string strTitle, string strSubtitle, string strDetails)
            : this(strCaption, string.Concat(strProduct, " - ", strTitle, Environment.NewLine, strSubtitle, Environment.NewLine, Environment.NewLine, strText, strDetails), "OK")
        {
        }

        /// <summary>
        /// Report text of a message: its caption, then the text
        /// </summary>
        public static string Show(string strCaption, string strText)
        {
            // For example, caption "Error" with text "No reply" gives "Error", a line break, then
            // "No reply".
            return string.Concat(strCaption, Environment.NewLine, strText);
        }
    }
}
