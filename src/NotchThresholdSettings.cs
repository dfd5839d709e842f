/*
 * Dialog that shows a caller-supplied notch threshold in a read-only box and in an editable one.
 * On the button it writes the edited value through the given Communication and sets the OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenraRix.Multilang;

namespace RenraRix
{
    /// <summary>
    /// Threshold of the notch sensor: shows the value in force (0 to 15) and writes the one
    /// entered.
    /// </summary>
    public class NotchThresholdSettings : BaseForm
    {
        #region Constructor
        public NotchThresholdSettings(Communication comm, int currentThreshold)
        {
            communication = comm;
            // Both fields are set before InitializeComponent, which copies the threshold into the
            // text boxes.
            iCurrentThreshold = currentThreshold;

            InitializeComponent();
        }
        #endregion

        private void InitializeComponent()
        {
            this.textBox_notchthset_1 = new BaseTextBox();
            this.textBox_notchthset_2 = new BaseTextBox();
            this.textBox_notchthset_5 = new BaseTextBox();
            this.baseButton_notchthset_p = new BaseButton();
            this.SuspendLayout();
            //
            // textBox_notchthset_1
            //
            this.textBox_notchthset_1.Location = new Point(12, 12);
            this.textBox_notchthset_1.Size = new Size(200, 20);
            this.textBox_notchthset_1.ReadOnly = true;
            this.textBox_notchthset_1.BorderStyle = BorderStyle.None;
            this.textBox_notchthset_1.Name = "textBox_notchthset_1";
            this.textBox_notchthset_1.Text = "Threshold in force (0 - 15):";
            //
            // textBox_notchthset_2
            //
            this.textBox_notchthset_2.Location = new Point(220, 12);
            this.textBox_notchthset_2.Size = new Size(50, 20);
            this.textBox_notchthset_2.ReadOnly = true;
            this.textBox_notchthset_2.Name = "textBox_notchthset_2";
            this.textBox_notchthset_2.Text = iCurrentThreshold.ToString();
            //
            // textBox_notchthset_5
            //
            this.textBox_notchthset_5.Location = new Point(220, 44);
            this.textBox_notchthset_5.Size = new Size(50, 20);
            this.textBox_notchthset_5.Name = "textBox_notchthset_5";
            this.textBox_notchthset_5.Text = iCurrentThreshold.ToString();
            //
            // baseButton_notchthset_p
            //
            this.baseButton_notchthset_p.Location = new Point(12, 42);
            this.baseButton_notchthset_p.Size = new Size(200, 25);
            this.baseButton_notchthset_p.Name = "baseButton_notchthset_p";
            this.baseButton_notchthset_p.Text = "Set threshold";
            this.baseButton_notchthset_p.Click += new EventHandler(this.baseButton_notchthset_p_Click);
            //
            // NotchThresholdSettings
            //
            this.ClientSize = new Size(284, 80);
            this.Controls.Add(this.textBox_notchthset_1);
            this.Controls.Add(this.textBox_notchthset_2);
            this.Controls.Add(this.textBox_notchthset_5);
            this.Controls.Add(this.baseButton_notchthset_p);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotchThresholdSettings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Notch threshold";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Events
        private void baseButton_notchthset_p_Click(object sender, EventArgs e)
        {
            /* Only a threshold from 0 to 15 is written */
            int iThreshold;
            // Text such as "16", "-1" or "x" returns here, so nothing is sent and the dialog stays
            // open.
            if (!int.TryParse(this.textBox_notchthset_5.Text, out iThreshold) || iThreshold < 0 || iThreshold > 15)
                return;

            communication.SetNotchThreshold(iThreshold);
            this.DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
