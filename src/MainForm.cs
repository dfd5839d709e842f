using System;
using System.Management;
using RenraRix.Multilang;

namespace RenraRix
{
    public partial class MainForm : BaseForm
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        void InitTxtEncoding()
        {
            cbAnsiCutMacro.Text = PcXL.Properties.Resources.ANSI_CutMacro;
            cbUnicodeCutMacro.Text = PcXL.Properties.Resources.Unicode_CutMacro;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            InitTxtEncoding();
        }
    }
}
