using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenraRix.Multilang;

namespace RenraRix
{
    public partial class MainForm : BaseForm
    {
        #region variables
        internal string strPrinterName = null;
        internal string strDriverVersion = null;
        internal CommandLineVars cmdLine;
        internal WizardControls wizardControls;
        internal BaseTabPage tabPage2;
        internal BaseTabPage tabPage3;
        internal BaseTabPage tabPage4;
        internal PrinterPage printerPage;
        internal BaseTextBox textBox_printerinfo;
        internal BaseButton button_psel_Refresh;
        internal BaseButton button_printTP;
        internal BaseComboBox cbAnsiCutMacro;
        internal BaseComboBox cbUnicodeCutMacro;
        internal BaseLabel labelDriverName;
        internal BaseLabel labelPort;
        internal BaseLabel labelDriverVersion;
        internal BaseLabel labelModelName;
        internal BaseLabel labelFwRelease;

        /// <summary>
        /// Controls of the printer information page
        /// </summary>
        internal sealed class PrinterPage
        {
            internal BaseTextBox textBox_psel_PrinterInfo;
        }

        /// <summary>
        /// Welcome page, end page and notch autosetting button
        /// </summary>
        internal sealed class WizardControls
        {
            internal BaseTabPage tabPage1;
            internal BaseTabPage tabPage5;
            internal BaseButton button_autosetting;
        }

        private const int WM_SYSCOMMAND = 0x112;
        private const int MF_BYPOSITION = 0x400;
        private const int _AboutSysMenuID = 1000;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);
        #endregion

        #region hidden strings
        /// <summary>
        /// The code hides its own strings behind this call. This stand-in decodes nothing: it
        /// returns its key as decimal text.
        /// </summary>
        internal static string Ⴅ(object oArg, int iArg, int iKey)
        {
            return iKey.ToString();
        }
        #endregion

        /// <summary>
        /// The current directory becomes the folder of the executable
        /// </summary>
        private void SetWorkingDirToStartup()
        {
            Directory.SetCurrentDirectory(GenericFunctions.GetCurrentPath());
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        void InitTxtEncoding()
        {
            cbAnsiCutMacro.Text = Properties.Resources.ANSI_CutMacro;
            cbUnicodeCutMacro.Text = Properties.Resources.Unicode_CutMacro;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            InitTxtEncoding();
        }
            #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.wizardControls.tabPage1 = new BaseTabPage();
            this.wizardControls.tabPage5 = new BaseTabPage();
            this.wizardControls.button_autosetting = new BaseButton();
            this.tabPage2 = new BaseTabPage();
            this.tabPage3 = new BaseTabPage();
            this.tabPage4 = new BaseTabPage();
            this.printerPage = new PrinterPage();
            this.printerPage.textBox_psel_PrinterInfo = new BaseTextBox();
            this.tabControl_main = new BaseTabControl();
            this.textBox_welcome_1 = new BaseTextBox();
            this.textBox_welcome_2 = new BaseTextBox();
            this.textBox_welcome_3 = new BaseTextBox();
            this.pictureBox1 = new PictureBox();
            this.textBox_psel_Title = new BaseTextBox();
            this.comboBox_psel_Printers = new BaseComboBox();
            this.button_psel_Refresh = new BaseButton();
            this.textBox_pinfo_Title = new BaseTextBox();
            this.groupBoxDriverP = new BaseGroupBox();
            this.button_printerproperties = new BaseButton();
            this.button_printTP = new BaseButton();
            this.textBox_dinfo_Title = new BaseTextBox();
            this.groupBox1 = new BaseGroupBox();
            this.textBox_printerinfo = new BaseTextBox();
            this.groupBox4 = new BaseGroupBox();
            this.checkBox_notchenable = new BaseCheckBox();
            this.button_notchchar = new BaseButton();
            this.textBox_end_1 = new BaseTextBox();
            this.textBox_end_2 = new BaseTextBox();
            this.pictureBox5 = new PictureBox();
            this.button_back = new BaseButton();
            this.button_next = new BaseButton();
            this.button_cancel = new BaseButton();
            this.cbAnsiCutMacro = new BaseComboBox();
            this.cbUnicodeCutMacro = new BaseComboBox();
            this.tabControl_main.SuspendLayout();
            this.SuspendLayout();
            //
            // tabControl_main
            //
            this.tabControl_main.Controls.Add(this.wizardControls.tabPage1);
            this.tabControl_main.Controls.Add(this.tabPage2);
            this.tabControl_main.Controls.Add(this.tabPage3);
            this.tabControl_main.Controls.Add(this.tabPage4);
            this.tabControl_main.Controls.Add(this.wizardControls.tabPage5);
            this.tabControl_main.Location = new Point(0, 0);
            this.tabControl_main.Name = "tabControl_main";
            this.tabControl_main.Size = new Size(560, 350);
            // Under Mono a region clips the drawing but not the clicks: a page is selected only as ShowTabPage selects it
            this.tabControl_main.Selecting += (sender, e) => e.Cancel = e.TabPageIndex != this.iCurrentTabID;
            //
            // welcome page
            //
            this.wizardControls.tabPage1.Controls.Add(this.pictureBox1);
            this.wizardControls.tabPage1.Controls.Add(this.textBox_welcome_1);
            this.wizardControls.tabPage1.Controls.Add(this.textBox_welcome_2);
            this.wizardControls.tabPage1.Controls.Add(this.textBox_welcome_3);
            this.wizardControls.tabPage1.Name = "tabPage1";
            this.wizardControls.tabPage1.Text = "Welcome";
            this.pictureBox1.Location = new Point(10, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(120, 290);
            InitTextBox(this.textBox_welcome_1, "textBox_welcome_1", 140, 20, 40, "Welcome to the notch sensor configuration wizard");
            this.textBox_welcome_1.Font = new Font(this.Font, FontStyle.Bold);
            InitTextBox(this.textBox_welcome_2, "textBox_welcome_2", 140, 70, 80, "This wizard configures the label notch sensor of a ticket printer connected to a COM or USB port.");
            InitTextBox(this.textBox_welcome_3, "textBox_welcome_3", 140, 260, 40, "Click Next to continue.");
            //
            // printer list page
            //
            this.tabPage2.Controls.Add(this.textBox_psel_Title);
            this.tabPage2.Controls.Add(this.comboBox_psel_Printers);
            this.tabPage2.Controls.Add(this.button_psel_Refresh);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Printers";
            InitTextBox(this.textBox_psel_Title, "textBox_psel_Title", 20, 20, 40, "Select the printer to configure. The list holds the installed printers that this wizard supports.");
            this.comboBox_psel_Printers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_psel_Printers.Location = new Point(20, 80);
            this.comboBox_psel_Printers.Name = "comboBox_psel_Printers";
            this.comboBox_psel_Printers.Size = new Size(400, 21);
            this.button_psel_Refresh.Location = new Point(430, 78);
            this.button_psel_Refresh.Name = "button_psel_Refresh";
            this.button_psel_Refresh.Size = new Size(100, 25);
            this.button_psel_Refresh.Text = "Refresh";
            this.button_psel_Refresh.Click += new EventHandler(this.button_psel_Refresh_Click);
            //
            // driver information page
            //
            this.tabPage3.Controls.Add(this.textBox_pinfo_Title);
            this.tabPage3.Controls.Add(this.printerPage.textBox_psel_PrinterInfo);
            this.tabPage3.Controls.Add(this.groupBoxDriverP);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "Driver";
            InitTextBox(this.textBox_pinfo_Title, "textBox_pinfo_Title", 20, 20, 30, "Printer and driver information");
            InitTextBox(this.printerPage.textBox_psel_PrinterInfo, "textBox_psel_PrinterInfo", 20, 60, 90, "");
            this.printerPage.textBox_psel_PrinterInfo.BorderStyle = BorderStyle.FixedSingle;
            this.groupBoxDriverP.Controls.Add(this.button_printerproperties);
            this.groupBoxDriverP.Controls.Add(this.button_printTP);
            this.groupBoxDriverP.Location = new Point(20, 170);
            this.groupBoxDriverP.Name = "groupBoxDriverP";
            this.groupBoxDriverP.Size = new Size(510, 70);
            this.groupBoxDriverP.Text = "Driver";
            this.button_printerproperties.Location = new Point(15, 28);
            this.button_printerproperties.Name = "button_printerproperties";
            this.button_printerproperties.Size = new Size(180, 25);
            this.button_printerproperties.Text = "Printer properties";
            this.button_printerproperties.Click += new EventHandler(this.button_printerproperties_Click);
            this.button_printTP.Location = new Point(210, 28);
            this.button_printTP.Name = "button_printTP";
            this.button_printTP.Size = new Size(180, 25);
            this.button_printTP.Text = "Print test page";
            this.button_printTP.Click += new EventHandler(this.button_printTP_Click);
            //
            // device information page
            //
            this.tabPage4.Controls.Add(this.textBox_dinfo_Title);
            this.tabPage4.Controls.Add(this.groupBox1);
            this.tabPage4.Controls.Add(this.groupBox4);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Text = "Device";
            InitTextBox(this.textBox_dinfo_Title, "textBox_dinfo_Title", 20, 20, 30, "Device information and notch sensor");
            this.groupBox1.Controls.Add(this.textBox_printerinfo);
            this.groupBox1.Location = new Point(20, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(510, 80);
            this.groupBox1.Text = "Printer";
            InitTextBox(this.textBox_printerinfo, "textBox_printerinfo", 15, 22, 45, "");
            this.groupBox4.Controls.Add(this.checkBox_notchenable);
            this.groupBox4.Controls.Add(this.wizardControls.button_autosetting);
            this.groupBox4.Controls.Add(this.button_notchchar);
            this.groupBox4.Location = new Point(20, 150);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(510, 110);
            this.groupBox4.Text = "Notch sensor";
            this.checkBox_notchenable.Location = new Point(15, 25);
            this.checkBox_notchenable.Name = "checkBox_notchenable";
            this.checkBox_notchenable.Size = new Size(300, 24);
            this.checkBox_notchenable.Text = "Notch detection enabled";
            this.checkBox_notchenable.CheckedChanged += new EventHandler(this.checkBox_notchenable_CheckedChanged);
            this.wizardControls.button_autosetting.Location = new Point(15, 65);
            this.wizardControls.button_autosetting.Name = "button_autosetting";
            this.wizardControls.button_autosetting.Size = new Size(180, 25);
            this.wizardControls.button_autosetting.Text = "Notch autosetting";
            this.wizardControls.button_autosetting.Click += new EventHandler(this.btnNotchAutosetting_Click);
            this.button_notchchar.Location = new Point(210, 65);
            this.button_notchchar.Name = "button_notchchar";
            this.button_notchchar.Size = new Size(180, 25);
            this.button_notchchar.Text = "Notch characterization";
            this.button_notchchar.Click += new EventHandler(this.btnNotchCharacterization_Click);
            //
            // end page
            //
            this.wizardControls.tabPage5.Controls.Add(this.pictureBox5);
            this.wizardControls.tabPage5.Controls.Add(this.textBox_end_1);
            this.wizardControls.tabPage5.Controls.Add(this.textBox_end_2);
            this.wizardControls.tabPage5.Name = "tabPage5";
            this.wizardControls.tabPage5.Text = "End";
            this.pictureBox5.Location = new Point(10, 10);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(120, 290);
            InitTextBox(this.textBox_end_1, "textBox_end_1", 140, 20, 40, "The notch sensor settings have been written to the printer.");
            this.textBox_end_1.Font = new Font(this.Font, FontStyle.Bold);
            InitTextBox(this.textBox_end_2, "textBox_end_2", 140, 70, 60, "Click the button below to close the wizard.");
            //
            // buttons
            //
            this.button_back.Location = new Point(280, 362);
            this.button_back.Name = "button_back";
            this.button_back.Size = new Size(85, 25);
            this.button_back.Text = "< Back";
            this.button_back.Click += new EventHandler(this.button_back_Click);
            this.button_next.Location = new Point(370, 362);
            this.button_next.Name = "button_next";
            this.button_next.Size = new Size(85, 25);
            this.button_next.Text = "Next >";
            this.button_next.Click += new EventHandler(this.button_next_Click);
            this.button_cancel.Location = new Point(465, 362);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new Size(85, 25);
            this.button_cancel.Text = "Cancel";
            this.button_cancel.Click += new EventHandler(this.button_cancel_Click);
            //
            // MainForm
            //
            this.ClientSize = new Size(560, 400);
            this.Controls.Add(this.tabControl_main);
            this.Controls.Add(this.button_back);
            this.Controls.Add(this.button_next);
            this.Controls.Add(this.button_cancel);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Load += new EventHandler(this.MainForm_Load);
            this.Load += new EventHandler(this.Form1_Load);
            this.Resize += new EventHandler(this.MainForm_Resize);
            this.tabControl_main.ResumeLayout(false);
            this.ResumeLayout(false);
            // Under Mono the pages are laid out only once the tab control has a window: the first ShowTabPage needs it
            _ = this.tabControl_main.Handle;
        }

        /// <summary>
        /// Read-only text shown on a page
        /// </summary>
        private static void InitTextBox(BaseTextBox textBox, string strName, int iLeft, int iTop, int iHeight, string strText)
        {
            textBox.BorderStyle = BorderStyle.None;
            textBox.Location = new Point(iLeft, iTop);
            textBox.Multiline = true;
            textBox.Name = strName;
            textBox.ReadOnly = true;
            textBox.Size = new Size(530 - iLeft, iHeight);
            textBox.Text = strText;
        }
        #endregion
    }
}
