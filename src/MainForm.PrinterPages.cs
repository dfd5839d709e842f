/*
 * Runs three printer steps of a Wi-Fi setup wizard. Each step shows a WaitOperation dialog, does
 * slow printer queries on a BackgroundWorker, and then updates controls and decides whether to go
 * on in the RunWorkerCompleted handler. The steps share state through form fields:
 * InitSelPrinterName fills strDriverName, strDriverVersion and strPort from strPrinterName, and
 * SettingParameters reads strPrinterName and strPort. Every failure path calls DeinitEverything,
 * Hide and Close in that order.
 */
using Microsoft.VisualBasic.PowerPacks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management;
using System.Timers;
using System.Windows.Forms;
using RenraRix.Multilang;

namespace RenraRix
{
	public partial class MainForm : BaseForm
	{
		/// <summary>
		/// Lists the installed printers off the UI thread, then fills the combo box and selects the
		/// first entry, or ends the wizard if there are none.
		/// </summary>
		private void combo_psel_Printers_Filling()
		{
			WaitOperation wo = new WaitOperation(this);
			List<string> strPrintersList = new List<string>();
			BackgroundWorker bw = new BackgroundWorker();
			bw.DoWork += 
				delegate(object snd, System.ComponentModel.DoWorkEventArgs ea) {
				// The worker only writes strPrintersList and the completed handler only reads it
				// afterwards, so the two delegates can share this local list.
				strPrintersList.AddRange(ManagePrinters.ListInstalledPrinters(true, true, true));
				if (strPrintersList.Count > 0) {
					// Sorting with the default string comparer makes the entry at index 0 the
					// first name in sorted order.
					strPrintersList.Sort();
				}
			};
			bw.RunWorkerAsync();
			
			bw.RunWorkerCompleted += 
				delegate(object snd, System.ComponentModel.RunWorkerCompletedEventArgs ea) {
				this.comboBox_psel_Printers.Items.Clear();
				foreach (var item in strPrintersList) {
					this.comboBox_psel_Printers.Items.Add(item);
				}
				// The wait dialog is closed before any message box appears.
				wo.CloseDialog();
				wo.DisposeDialog();
				// The box has only an OK button, so acknowledging it ends the wizard when no
				// printer qualifies.
				if (this.comboBox_psel_Printers.Items.Count == 0) {
					DialogResult dr = MessageBox.Show(this, Re6Cache.Current.GetTextElement("List of available printers, which support Wi-Fi configuration, is empty."), Re6Cache.Current.GetTextElement("Attention!"), MessageBoxButtons.OK, MessageBoxIcon.Question);
					if (dr == DialogResult.OK) {
						this.DeinitEverything();
						this.Hide();
						this.Close();
					}
				}
				else {
					this.comboBox_psel_Printers.SelectedIndex = 0;
				}
			};
		}

		private void InitSelPrinterName()
		{
			WaitOperation wo = new WaitOperation(this);
			BackgroundWorker bw = new BackgroundWorker();
			bw.DoWork += 
				delegate(object snd, System.ComponentModel.DoWorkEventArgs ea) {
				// The driver version is looked up from the driver name, so strDriverName must be
				// read first.
				strDriverName = ManagePrinters.GetInstalledPrinterDriverName(strPrinterName);
				strDriverVersion = ManagePrinters.GetFileVersion(strDriverName);
				strPort = ManagePrinters.GetInstalledPrinterPortName(strPrinterName);
			};
			bw.RunWorkerAsync();
			
			bw.RunWorkerCompleted += 
				delegate(object snd, System.ComponentModel.RunWorkerCompletedEventArgs ea) {
				Control infoBox = this.printerPage.textBox_psel_PrinterInfo;
				infoBox.Text = string.Empty;
				// Each label is followed by its value and a new line. The last line ends with a
				// space instead.
				infoBox.Text = string.Concat(infoBox.Text, Re6Cache.Current.GetTextElement("Printer "), strPrinterName, Environment.NewLine);
				infoBox.Text = string.Concat(infoBox.Text, Re6Cache.Current.GetTextElement("Printer port name"), strPort, Environment.NewLine);
				infoBox.Text = string.Concat(infoBox.Text, Re6Cache.Current.GetTextElement("Printer driver name"), strDriverName, Environment.NewLine);
				infoBox.Text = string.Concat(infoBox.Text, Re6Cache.Current.GetTextElement("Printer driver version"), strDriverVersion, " ");
				wo.CloseDialog();
				wo.DisposeDialog();
				// The checks run in a fixed order: unsupported driver, outdated driver, then port.
				// The first two return after closing, so a later check never runs once an earlier
				// one fails.
				if (!Device.IsDriverSupported(strDriverName)) {
					string strDetails = string.Concat(Environment.NewLine, "* * * Termination of the program. * * *");
					NewMessageBox msgBox = new NewMessageBox(Re6Cache.Current.GetTextElement("Attention!"), Re6Cache.Current.GetTextElement("The driver of the selected printer is not supported."), Application.ProductName, Re6Cache.Current.GetTextElement("Wi-Fi configuration wizard"), Re6Cache.Current.GetTextElement("Execution is canceled!"), strDetails);
					msgBox.ShowDialog();
					this.DeinitEverything();
					this.Hide();
					this.Close();
					return;
				}
				if (!Device.IsDriverLastVersion(strDriverName, strDriverVersion)) {
					string strDetails = string.Concat(Environment.NewLine, "* * * Termination of the program. * * *");
					NewMessageBox msgBox = new NewMessageBox(Re6Cache.Current.GetTextElement("Attention!"), Re6Cache.Current.GetTextElement("The driver of the selected printer is out of date."), Application.ProductName, Re6Cache.Current.GetTextElement("Wi-Fi configuration wizard"), Re6Cache.Current.GetTextElement("Execution is canceled!"), strDetails);
					msgBox.ShowDialog();
					this.DeinitEverything();
					this.Hide();
					this.Close();
					return;
				}
				// The port name must contain "USB" or "COM" in that case; for example "USB001"
				// passes and "LPT1:" does not. This last check needs no return because nothing
				// follows it.
				if (!strPort.Contains("USB") && !strPort.Contains("COM")) {
					DialogResult dr = MessageBox.Show(this, Re6Cache.Current.GetTextElement("The port of the selected printer is not supported."), Re6Cache.Current.GetTextElement("Warning!"), MessageBoxButtons.OK, MessageBoxIcon.Question);
					if (dr == DialogResult.OK) {
						this.DeinitEverything();
						this.Hide();
						this.Close();
					}
				}
			};
		}
		
		private void SettingParameters()
		{
			WaitOperation wo = new WaitOperation(this);
			string strErrorMessage = "";
			string strModelName = null;
			string strPrinterFwRelease = null;
			// Null is kept as a possible value and is passed as is to SetNotchValues.
			bool? bNotchStatus = null;
			bool bError = false;
			BackgroundWorker bw = new BackgroundWorker();
			bw.DoWork += 
				delegate(object snd, System.ComponentModel.DoWorkEventArgs ea) {
				// Both the success path and each catch close the printer, so the port is released
				// whichever call fails.
				try {
					this.communication.OpenPrinter(strPrinterName, strPort);
					bNotchStatus = this.communication.GetNotchCurrentStatus();
					this.communication.ShowDeviceWarningMessages();
					strModelName = this.communication.device.ModelName;
					strPrinterFwRelease = this.communication.device.PrinterFwRelease;
					this.communication.SettingsBeforeStart();
					this.communication.ClosePrinter();
				}
				catch (WizException we) {
					strErrorMessage = we.ErrorDescription;
					this.communication.ClosePrinter();
					bError = true;
				}
				catch (Exception e) {
					strErrorMessage = e.Message;
					this.communication.ClosePrinter();
					bError = true;
				}
			};
			bw.RunWorkerAsync();
			
			bw.RunWorkerCompleted += 
				delegate(object snd, System.ComponentModel.RunWorkerCompletedEventArgs ea) {
				// bError and the values read are written on the worker thread and read here only
				// after the work has finished.
				if (bError) {
					string strMessage = string.Concat(Re6Cache.Current.GetTextElement("* * * Wi-Fi setup execution aborted. * * *"), strErrorMessage);
					DialogResult dr = MessageBox.Show(this, strMessage, Re6Cache.Current.GetTextElement("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Question);
					if (dr == DialogResult.OK) {
						this.DeinitEverything();
						this.Hide();
						this.Close();
					}
				}
				else {
					this.SetNotchValues(bNotchStatus);
					this.textBox_printerinfo.Text = string.Empty;
					this.textBox_printerinfo.Text = string.Concat(this.textBox_printerinfo.Text, Re6Cache.Current.GetTextElement("Model name: "), strModelName, " ");
					this.textBox_printerinfo.Text = string.Concat(this.textBox_printerinfo.Text, Re6Cache.Current.GetTextElement("Firmware version: "), strPrinterFwRelease, ".");
				}
				// Unlike the other steps, the wait dialog is closed after the error message has
				// been dismissed.
				wo.CloseDialog();
				wo.DisposeDialog();
			};
		}
	}
}
