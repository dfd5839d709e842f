/*
 * Runs a printer setup wizard as a sequence of tab pages: welcome, printer list, driver info,
 * device info and end. The constructor builds the helper objects, applies command-line settings,
 * registers the pages in tabPagesList and shows the starting page. Next and Back call
 * BeforeChangeTabPage while tabCurrent is still the page being left, then move iCurrentTabID and
 * call ShowTabPage, which sets the buttons and loads the new page's data. Slow printer work runs
 * on a BackgroundWorker while a WaitOperation dialog is shown. Results reach the labels in
 * RunWorkerCompleted. The fields strPrinterName and strPort are filled by the pages and passed to
 * every Communication open call.
 */
using RenraRix.Multilang;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenraRix
{
    public partial class MainForm : BaseForm
    {
        #region Constructor
        /// <summary>
        /// The order matters: cmdLine must exist before it is passed by ref, InitializeComponent
        /// must create tabPage2 to tabPage4 before InitTabPages registers them, and ShowTabPage
        /// needs the filled tabPagesList.
        /// </summary>
        public MainForm()
        {
            wizardControls = new WizardControls();
            communication = new Communication();
            cmdLine = new CommandLineVars();
            tabPagesList = new TabPagesList();

            strPrinterName = Ⴅ(null, 7, 887126415);
            strDriverName = Ⴅ(null, 2, 887126410);
            strPort = Ⴅ(null, 1, 887126409);
            strDriverVersion = Ⴅ(null, 0, 887126408);

            thisForm = this;

            ManagePrinters.OSManager.GetSystemVersion();

            this.Text = Re6Cache.Current.GetTextElement(Ⴅ(null, 2, 887126862));

            InitializeComponent();

            // Double buffering avoids flicker when MainForm_Resize invalidates the whole form on
            // every size change.
            this.DoubleBuffered = true;

            /* Initialize command line parameters of the current class */
            ManageCommandLine.GestCommandLineParams(Environment.GetCommandLineArgs(), ref cmdLine);

            /* Set log verbosity */
            Log.BLogVerbosity = cmdLine.LogVerbosity;

            /* Set form border style */
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.StartPosition = FormStartPosition.CenterScreen;

            /* Initialize wizard pages */
            InitTabPages();
            // Shows the page with the initial iCurrentTabID, which also sets the starting enabled
            // state of Back, Next and Cancel.
            ShowTabPage(this.iCurrentTabID);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Both exit paths call this just before hiding and closing the form: finishing on the last
        /// page and a confirmed Cancel.
        /// </summary>
        private void DeinitEverything()
        {
        }
        #endregion

        #region Events
        private void MainForm_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Passing false to GetSystemMenu gets the window's own system menu so entries can be
            // added to it.
            IntPtr intPtr = GetSystemMenu(Handle, false);
            InsertMenu(intPtr, 5, 0xc00, 0, string.Empty);
            // The added entry carries _AboutSysMenuID, the value WndProc compares against to
            // recognise a click on it.
            InsertMenu(intPtr, 6, MF_BYPOSITION, _AboutSysMenuID, Ⴅ(null, 2, 887126876));
        }

        /// <summary>
        /// Handles the custom system-menu entry and then always forwards the message, so the
        /// standard system commands such as move and close keep working.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SYSCOMMAND)
            {
                int selection = (int)m.WParam;
                if (selection == _AboutSysMenuID)
                {
                    // The about box is shown modally and disposed by the using block when it
                    // closes.
                    using (Form about = new AboutBox())
                        about.ShowDialog();
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// On the last page Next acts as Finish and closes the application. Otherwise the pending
        /// work for the current page runs before the page index moves.
        /// </summary>
        private void button_next_Click(object sender, EventArgs e)
        {
            /* If this page is the last, we have finished, exit the application */
            if (tabPagesList.IsTheLast(tabCurrent.TabPageID) == true)
            {
                DeinitEverything();

                /* Exit application */
                this.Hide();
                this.Close();

                // Returning here keeps iCurrentTabID from moving past the last registered page.
                return;
            }

            /* Before presenting the next page, some things need to be done. The function takes
             * care of this */
            BeforeChangeTabPage(iCurrentTabID, Const.STEP_NEXT);

            /* Increment and present */
            iCurrentTabID += Const.STEP_NEXT;

            // If BeforeChangeTabPage throws, execution never gets to the increment or to this
            // call, so the wizard stays on the current page.
            ShowTabPage(iCurrentTabID);
        }

        /// <summary>
        /// ShowTabPage disables Back on the first and last pages, so this handler cannot step below
        /// the first page through the UI.
        /// </summary>
        private void button_back_Click(object sender, EventArgs e)
        {
            /* Before presenting the next page, some things need to be done. The function takes
             * care of this */
            BeforeChangeTabPage(iCurrentTabID, Const.STEP_PREV);

            /* Increment and present */
            iCurrentTabID += Const.STEP_PREV;

            ShowTabPage(iCurrentTabID);
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            /* Ask for confirmation */
            DialogResult dlgResult = MessageBox.Show(this, Re6Cache.Current.GetTextElement(Properties.Resources.Ⴈ(1447734294, 4, 10)), Re6Cache.Current.GetTextElement(Ⴅ(null, 8, 887126852)), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Any answer other than Yes leaves the wizard open on its current page.
            if (dlgResult == System.Windows.Forms.DialogResult.Yes)
            {
                DeinitEverything();
                this.Hide();
                Close();
            }
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// The same integer is used as the key into tabPagesList and as
        /// tabControl_main.SelectedIndex in ShowTabPage. Each step's position in the tab control
        /// must therefore match its WIZARDSTEP value. tabPage1 and tabPage5 belong to
        /// wizardControls, and the other pages belong to this form.
        /// </summary>
        private void InitTabPages()
        {
            /* Add pages to the tabpage list (no more TabPages.Add(tabPageX) !!!) */
            tabPagesList.Add(Const.WIZARDSTEP.STEP_WELCOME, wizardControls.tabPage1);
            tabPagesList.Add(Const.WIZARDSTEP.STEP_PRNLIST, tabPage2);
            tabPagesList.Add(Const.WIZARDSTEP.STEP_DRVINFO, tabPage3);
            tabPagesList.Add(Const.WIZARDSTEP.STEP_DEVINFO, tabPage4);
            tabPagesList.Add(Const.WIZARDSTEP.STEP_END, wizardControls.tabPage5);
        }

        /// <summary>
        /// The switch uses tabCurrent.TabPageID, the page being left, rather than the iTabPage
        /// argument. Only leaving the device info page forwards writes anything: it opens the
        /// printer on strPort, sends the notch checkbox state and the closing settings, and then
        /// closes the connection.
        /// </summary>
        private void BeforeChangeTabPage(int iTabPage, int iDirection)
        {
            switch (tabCurrent.TabPageID)
            {
                case (int)Const.WIZARDSTEP.STEP_DEVINFO:
                    if (iDirection == Const.STEP_NEXT)
                    {
                        communication.OpenPrinter(strPrinterName, strPort);
                        communication.SetNotchCurrentStatus(checkBox_notchenable.Checked);
                        communication.SettingsBeforeEnd();
                        communication.ClosePrinter();
                    }
                    break;
            }
        }

        /// <summary>
        /// The order matters: tabCurrent must be updated first because the button logic and the
        /// per-page loading below both read it.
        /// </summary>
        private void ShowTabPage(int iTabPage)
        {
            /* Frame */
            tabCurrent = tabPagesList.GetTabPos(iTabPage);
            tabControl_main.SelectedIndex = iTabPage;
            // Clips the tab control to the page rectangle inset by 4 pixels on every side, which
            // hides the tab headers and the border. For example, a page at 4,26 of size 400x300
            // gives a visible region at 8,30 of size 392x292.
            tabControl_main.Region = new Region(new RectangleF(tabCurrent.TabPageObj.Left + 4, tabCurrent.TabPageObj.Top + 4, tabCurrent.TabPageObj.Width - 8, tabCurrent.TabPageObj.Height - 8));

            if (tabPagesList.IsTheFirst(tabCurrent.TabPageID) == true)
            {
                button_back.Enabled = false;
            }
            else
            {
                button_back.Enabled = true;
            }

            // On the last page only Next stays usable, with new text, so the user can do nothing
            // but finish.
            if (tabPagesList.IsTheLast(tabCurrent.TabPageID) == true)
            {
                button_next.Enabled = true;
                button_back.Enabled = false;
                button_cancel.Enabled = false;
                button_next.Text = Re6Cache.Current.GetTextElement(ComPortUsb.Ⴃ(1086366065, 0, 4));
            }
            else
            {
                button_next.Enabled = true;
            }

            // Each page loads its data on entry. The printer list refills the combo box. Driver
            // info needs a printer selected in comboBox_psel_Printers, and that entry's text
            // becomes strPrinterName for all later printer calls.
            switch (tabCurrent.TabPageID)
            {
                case (int)Const.WIZARDSTEP.STEP_PRNLIST:
                    button_psel_Refresh_Click(null, null);
                    break;
                case (int)Const.WIZARDSTEP.STEP_DRVINFO:
                    strPrinterName = comboBox_psel_Printers.SelectedItem.ToString();
                    InitSelPrinterName();
                    break;
                case (int)Const.WIZARDSTEP.STEP_DEVINFO:
                    SettingParameters();
                    break;
            }
        }

        #region Printer Selection Page
        /// <summary>
        /// Refills the printer list both on a click and when ShowTabPage enters the printer list
        /// page, which passes null arguments.
        /// </summary>
        private void button_psel_Refresh_Click(object sender, System.EventArgs e)
        {
            combo_psel_Printers_Filling();
        }
        #endregion

        #region Printer Information Page
        /// <summary>
        /// Resets the driver fields, then fills them on the worker thread through
        /// GetPrinterDriverInfo's ref parameters. The labels are set only after the worker
        /// completes without error.
        /// </summary>
        private void RefreshDriverInfo()
        {
            /* Printer name */
            strPrinterName = comboBox_psel_Printers.SelectedItem.ToString();

            strDriverName = Ⴅ(null, 0, 887126408);
            strPort = Ⴅ(null, 6, 887126414);
            strDriverVersion = Ⴅ(null, 5, 887126413);

            /* Now create a wait form while querying the printer driver in background */
            WaitOperation wo = new WaitOperation();
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += delegate(object snd, System.ComponentModel.DoWorkEventArgs ea)
            {
                ManagePrinters.GetPrinterDriverInfo(strPrinterName, ref strDriverName, ref strPort, ref strDriverVersion);
            };

            bw.RunWorkerCompleted += delegate(object snd, System.ComponentModel.RunWorkerCompletedEventArgs ea)
            {
                wo.CloseDialog();
                wo.DisposeDialog();

                // An exception thrown in DoWork arrives here as ea.Error. The wait dialog has
                // already been closed, so the error box is not hidden behind it.
                if (ea.Error != null) { WaitForm.ShowNewWaitForm(this, ea.Error.Message, Re6Cache.Current.GetTextElement("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Question); return; }

                labelDriverName.Text = strDriverName;
                labelPort.Text = strPort;
                labelDriverVersion.Text = strDriverVersion;
            };

            bw.RunWorkerAsync();

            // RunWorkerCompleted is delivered through the UI thread's message queue, so it cannot
            // close the dialog before this call has begun showing it.
            wo.Show(this);
        }
        #endregion

        #region Device Information Page
        /// <summary>
        /// The worker writes into captured local variables. Exceptions are caught inside DoWork and
        /// reported through bError and strErrorMessage rather than ea.Error.
        /// </summary>
        private void RefreshDeviceInfo()
        {
            bool bError = false;
            string strErrorMessage = Ⴅ(null, 4, 887126412);
            string strModelName = Ⴅ(null, 4, 887126412);
            string strPrinterFwRelease = Ⴅ(null, 7, 887126415);
            Nullable<bool> bNotchStatus = null;

            WaitOperation wo = new WaitOperation();
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

            bw.DoWork += delegate(object snd, System.ComponentModel.DoWorkEventArgs ea)
            {
                try
                {
                    // If bNotchStatus stays null, SetNotchValues treats notch support as unknown
                    // and disables all notch controls.
                    ManagePrinters.GetDeviceInformation(ref strModelName, ref strPrinterFwRelease, ref bNotchStatus);
                }
                catch (System.Exception exc)
                {
                    bError = true;
                    strErrorMessage = exc.Message;
                }
            };

            bw.RunWorkerCompleted += delegate
            {
                wo.CloseDialog();
                wo.DisposeDialog();

                if (bError == true) { WaitForm.ShowNewWaitForm(this, strErrorMessage, Re6Cache.Current.GetTextElement("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Question); return; }

                labelModelName.Text = strModelName;
                labelFwRelease.Text = strPrinterFwRelease;

                /* Set notch values */
                SetNotchValues(bNotchStatus);
            };

            bw.RunWorkerAsync();

            wo.Show(this);
        }

        /// <summary>
        /// A null value disables the checkbox and both notch buttons. A true value enables and
        /// checks the box and enables the buttons. A false value enables and unchecks the box but
        /// disables the buttons. Setting Checked to a new value raises CheckedChanged, which calls
        /// back here with the same value. That second call changes nothing, so no further event is
        /// raised.
        /// </summary>
        private void SetNotchValues(Nullable<bool> bValue)
        {
            bool bNotchEnabling = true;
            if (bValue != null)
            {
                if ((bool)bValue)
                {
                    checkBox_notchenable.Enabled = true;
                    checkBox_notchenable.Checked = true;
                }
                else
                {
                    checkBox_notchenable.Enabled = true;
                    checkBox_notchenable.Checked = false;
                    bNotchEnabling = false;
                }
            }
            else
            {
                bNotchEnabling = false;
                checkBox_notchenable.Enabled = false;
            }

            // The autosetting button lives on wizardControls rather than on this form, so it is
            // reached through that object.
            wizardControls.button_autosetting.Enabled = bNotchEnabling;
            button_notchchar.Enabled = bNotchEnabling;
        }

        /// <summary>
        /// Opens the driver's properties dialog for strPrinterName on the worker thread. Any
        /// exception is shown after the wait dialog closes.
        /// </summary>
        private void button_printerproperties_Click(object sender, System.EventArgs eargs)
        {
            /* Create a wait form while running the printer properties dialog in the backgroud */
            WaitOperation wo = new WaitOperation();
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

            string strErrorMessage = Ⴅ(null, 2, 887126410);

            bw.DoWork += delegate(object snd, System.ComponentModel.DoWorkEventArgs ea)
            {
                GenericFunctions.RunPrinterPropertiesDialog(strPrinterName);
            };

            bw.RunWorkerCompleted += delegate(object snd, System.ComponentModel.RunWorkerCompletedEventArgs ea)
            {
                wo.CloseDialog();
                wo.DisposeDialog();

                if (ea.Error != null) { WaitForm.ShowNewWaitForm(this, ea.Error.Message, Re6Cache.Current.GetTextElement("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Question); }
            };

            bw.RunWorkerAsync();

            wo.Show(this);
        }

        private void button_printTP_Click(object sender, System.EventArgs eargs)
        {
            // Prints on the UI thread with no wait dialog, so an exception propagates out of this
            // handler.
            ManagePrinters.PrintImageToRollPage(strPrinterName, Properties.Resources.printtest);
        }

        /// <summary>
        /// Opens the printer, turns off notch detection and runs the characterization, then closes
        /// the connection. On an exception the catch closes the connection before recording the
        /// error for the completion handler.
        /// </summary>
        private void button_notchchar_Click(object sender, System.EventArgs eargs)
        {
            bool bError = false;
            string strErrorMessage = Ⴅ(null, 7, 887126415);
 
            /* Create a wait form while running the noth test in the backgroud */
            WaitOperation wo = new WaitOperation();
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

            bw.DoWork += delegate(object snd, System.ComponentModel.DoWorkEventArgs ea)
            {
                try
                {
                    Log.LOGMSG("NotchThresholdSettings.button_notchchar_Click", Const.LogLevel.LOGLEVEL_INFO, "Deactivating notch detection and performing the notch test");
                    communication.OpenPrinter(strPrinterName, strPort);
                    communication.SetNotchCurrentStatus(false);
                    communication.NotchCharacterization();
                    communication.ClosePrinter();
                }
                catch (Exception exc)
                {
                    communication.ClosePrinter();
                    bError = true;
                    strErrorMessage = exc.Message;
                }
            };

            bw.RunWorkerCompleted += delegate
            {
                wo.CloseDialog();
                wo.DisposeDialog();

                if (bError == true) { WaitForm.ShowNewWaitForm(this, strErrorMessage, Re6Cache.Current.GetTextElement("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Question); }
            };

            bw.RunWorkerAsync();

            wo.Show(this);
        }
        #endregion

#region Events
        /// <summary>
        /// This follows the same open, disable detection and close sequence as the
        /// characterization, but runs the autosetting instead. The error is shown only after the
        /// wait dialog is closed.
        /// </summary>
        private void button_autosetting_Click(object sender, EventArgs eargs)
        {
            /* Create a wait form while running the notch autosetting in the backgroud */
            WaitOperation wo = new WaitOperation();
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bool bError = false;
            string strErrorMessage = Ⴅ(null, 5, 887126413);

            bw.DoWork += delegate(object snd, System.ComponentModel.DoWorkEventArgs ea)
            {
                try
                {
                    communication.OpenPrinter(strPrinterName, strPort);
                    communication.SetNotchCurrentStatus(false);
                    communication.NotchAutosetting();
                    communication.ClosePrinter();
                }
                catch (Exception exc)
                {
                    communication.ClosePrinter();
                    bError = true;
                    strErrorMessage = exc.Message;
                }
            };

            bw.RunWorkerCompleted += delegate
            {
                wo.CloseDialog();
                wo.DisposeDialog();

                if (bError == true) { WaitForm.ShowNewWaitForm(this, strErrorMessage, Re6Cache.Current.GetTextElement("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Question); }
            };

            bw.RunWorkerAsync();

            wo.Show(this);
        }

        private void checkBox_notchenable_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state is never null, so this call always takes SetNotchValues' enabled
            // branch, and the two notch buttons follow the tick.
            SetNotchValues(checkBox_notchenable.Checked);
        }
#endregion
#endregion
    }
}
