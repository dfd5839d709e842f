/*
 * Runs the printer's notch-sensor threshold autosetting and notch characterization from two button
 * handlers, with the device work kept off the UI thread. Each handler puts up a WaitOperation
 * message and then starts a BackgroundWorker. The worker's DoWork opens the printer through the
 * shared communication object, checks that the device supports the operation, checks its status,
 * runs the operation and closes the printer. Messages raised on the worker are marshalled to the
 * form with Invoke. Failures are stored in captured locals, which the RunWorkerCompleted handler
 * reads after DoWork ends to report the error before it closes the wait message.
 */
using System;
using System.Collections.Generic;    //Dictionary
using System.Windows.Forms;
using System.ComponentModel;    //BackgroundWorker
using RenraRix.Multilang;

namespace RenraRix
{
	public partial class MainForm : BaseForm 
	{
		private void btnNotchAutosetting_Click(object sender,EventArgs e)
		{
			SetWorkingDirToStartup();

			string strErrorMessage = null;
			// bError and strErrorMessage are captured by both anonymous delegates. They carry the
			// outcome from the worker thread to the completion handler, which BackgroundWorker
			// raises only after DoWork has returned.
			bool bError = false;

			//
			// Информирование оператора
			//			
			WaitOperation wo = new WaitOperation();
			wo.ShowDialog(Re6Cache.Current.GetTextElement("strWaitMessageAutoSettingThresholdNotch")	/*Идет автонастройка порога датчика меток*/ ,
						Re6Cache.Current.GetTextElement("strAutoSettingThresholdNotchCaption")	/*Настройка порога*/);			

			//Запуск потока, производящего операцию
			BackgroundWorker bw = new BackgroundWorker();	

			bw.DoWork +=
			delegate(object snd, DoWorkEventArgs ea)
			{
				long lngStatus;

				try
				{
					communication.OpenPrinter(strPrinterName, strPort);
					
					// If the device does not support autosetting, the worker only closes the
					// printer and leaves bError false, so no message is shown.
					if (communication.DeviceIsNotchAutosettingSupported()) 
					{
						lngStatus = communication.GetStatus();

						// The busy test runs before the cover/head test. A status of 3 has bit 1
						// set, so it takes this branch and the cover/head check is never reached.
						if ((lngStatus & 1) != 0)
						{
							Action PrinterBusy = delegate()
							{
								WaitForm.ShowNewWaitForm(this,
								       Re6Cache.Current.GetTextElement("strPrinterIsBusy") /*"Идет выполненение задания.\nПожалуйста, подождите."*/,
								       this.Text,
								       MessageBoxButtons.OK,
								       MessageBoxIcon.Question);
							};				
							
							// The worker thread cannot touch the form directly, so Invoke runs the
							// message on the UI thread and waits for it to finish.
							Invoke(PrinterBusy);

							communication.ClosePrinter();
							// An early return leaves bError false, so the completion handler only
							// closes the wait message.
							return;
						}

						//Произошла ошибка печатающего устройства.
						if ((lngStatus & (long)(Const.STATUS.NOCOVER | Const.STATUS.NOHEAD)) != 0)
						{
							Action PrinterError = delegate()
							{
								WaitForm.ShowNewWaitForm(this,
									Re6Cache.Current.GetTextElement("strErrorPrinter") /*"Произошла ошибка печатающего устройства.\nПросмотрите состояние устройства и устраните ошибку."*/,
									this.Text,
									MessageBoxButtons.OK,
									MessageBoxIcon.Question);
							};

							Invoke(PrinterError);

							communication.ClosePrinter();
							return;
						}
					
						// SetNotchCurrentStatus(true) is issued before the operation itself.
						// Characterization below uses the same order.
						communication.SetNotchCurrentStatus(true);
						communication.NotchAutosetting();
					}

					communication.ClosePrinter();
				}
				catch (WizException ex)
				{
					strErrorMessage = ex.ErrorDescription;
	
					// The printer is closed on every path, including exceptions. WizException
					// supplies its own ErrorDescription, while any other exception is reported in
					// full through ToString.
					communication.ClosePrinter();
					bError = true;
				}
				catch (Exception ex)
				{
					strErrorMessage = ex.ToString();
	
					communication.ClosePrinter();
					bError = true;
				}
			};

			//действия выполняемые по окончании операции
			bw.RunWorkerCompleted +=
			delegate(object snd, RunWorkerCompletedEventArgs ea) 
			{

				if (bError)
				{
					// NewMessageBox.Show returns the text that is then displayed by WaitForm.
					string strErrorReport = NewMessageBox.Show(Re6Cache.Current.GetTextElement("strErrorReport") /*"Сообщение об ошибке"*/, 
					                         strErrorMessage);
	
					WaitForm.ShowNewWaitForm(this,
					                         strErrorReport,
					                         Re6Cache.Current.GetTextElement("strNotchAutoSettingCaption") /*"Калибровка меток"*/,
					                         MessageBoxButtons.OK,
					                         MessageBoxIcon.Question);
				}
                				
				//окончание выполнения операции
				wo.CloseDialog();
				// The wait message is closed and disposed whether or not an error occurred.
				wo.DisposeDialog();												
			};

			//
			// Запуск операции
			//
			bw.RunWorkerAsync();
		}

		/// <summary>
		/// Characterization follows the same worker pattern as autosetting, and then lets the user
		/// adjust the threshold interactively.
		/// </summary>
		private void btnNotchCharacterization_Click(object sender,EventArgs e)
		{
			SetWorkingDirToStartup();

			bool bError = false;
			string strErrorMessage = null;

			//
			// Информирование оператора
			//
			WaitOperation wo = new WaitOperation();
			wo.ShowDialog(Re6Cache.Current.GetTextElement("strWaitMessageCharacterizationNotch")	/*Идет определение характеристик меток*/,
						Re6Cache.Current.GetTextElement("strCharacterizationNotchCaption")	/*Калибровка меток*/);			

			//Запуск потока, производящего операцию
			BackgroundWorker bw = new BackgroundWorker();	
			
			bw.DoWork += 
			delegate(object snd, DoWorkEventArgs ea)
			{
				long lngStatus;

				try
				{
					communication.OpenPrinter(strPrinterName, strPort);

					if (communication.DeviceIsNotchCharacterizationSupported()) 
					{
						int iCurrentTh;

						lngStatus = communication.GetStatus();

						if ((lngStatus & 1) != 0)
						{
							Action PrinterBusy = delegate()
							{
							    WaitForm.ShowNewWaitForm(this,
							          Re6Cache.Current.GetTextElement("strPrinterIsBusy") /*"Идет выполненение задания.\nПожалуйста, подождите."*/,
							          this.Text,
							          MessageBoxButtons.OK,
							          MessageBoxIcon.Question);
							};

							Invoke(PrinterBusy);

							communication.ClosePrinter();
							return;
						}

						//Произошла ошибка печатающего устройства.
						if ((lngStatus & (long)(Const.STATUS.NOCOVER | Const.STATUS.NOHEAD)) != 0)
						{
						    Action PrinterError = delegate()
						    {
						        WaitForm.ShowNewWaitForm(this,
						            Re6Cache.Current.GetTextElement("strErrorPrinter") /*"Произошла ошибка печатающего устройства.\nПросмотрите состояние устройства и устраните ошибку."*/,
						            this.Text,
						            MessageBoxButtons.OK,
						            MessageBoxIcon.Question);
						    };

						    Invoke(PrinterError);

							communication.ClosePrinter();
							return;
						}

						//Получить текущее пороговое значение
						iCurrentTh = communication.GetNotchThreshold();

						//Определение калибровочных данных 
						communication.SetNotchCurrentStatus(true);
						communication.NotchCharacterization();					
						
						//Открыть окно настройки порога датчика меток
						Action ColorNotchSettings = delegate()
						{
						    // The dialog receives the still-open communication object. Invoke
						    // blocks the worker until the dialog closes, so the printer stays open
						    // the whole time the user is adjusting the threshold.
						    using (NotchThresholdSettings NotchSettings = new NotchThresholdSettings(communication, iCurrentTh))
						        NotchSettings.ShowDialog(thisForm);						
						};

						Invoke(ColorNotchSettings);	

						Action CharacterizationComplete = delegate()
						{
						    WaitForm.ShowNewWaitForm(this,
						        Re6Cache.Current.GetTextElement("strNotchCharacterizationComplete") /*"Калибровка меток завершена"*/,
						           Re6Cache.Current.GetTextElement("strNotchCharacterizationCaption") /*"Калибровка"*/,
						           MessageBoxButtons.OK,
						           MessageBoxIcon.Question);
						};
						
						// The completion message appears only after the settings dialog has been
						// closed, because each Invoke waits for the one before it.
						Invoke(CharacterizationComplete);	
					}

					// The printer is closed only after both UI steps have returned.
					communication.ClosePrinter();
				}
				catch (WizException ex)
				{
					strErrorMessage = ex.ErrorDescription;
	
					communication.ClosePrinter();
					bError = true;
				}
				catch (Exception ex)
				{
					strErrorMessage = ex.ToString();
	
					communication.ClosePrinter();
					bError = true;
				}
			};

			//действия выполняемые по окончании операции
			bw.RunWorkerCompleted +=
			delegate(object snd, RunWorkerCompletedEventArgs ea) 
			{
				//если возвращено сообщение об ошибке, то показываем его
				if (bError)
				{
					// The caption used here comes from the same text key as the completion
					// message.
					string strErrorReport = NewMessageBox.Show(Re6Cache.Current.GetTextElement("strErrorReport") /*"Сообщение об ошибке"*/, 
					                          strErrorMessage);
	
					WaitForm.ShowNewWaitForm(this,
					                         strErrorReport,
					                         Re6Cache.Current.GetTextElement("strNotchCharacterizationCaption") /*"Калибровка меток"*/,
					                         MessageBoxButtons.OK,
					                         MessageBoxIcon.Question);
				}

				//окончание выполнения операции
				wo.CloseDialog();
				wo.DisposeDialog();
			};

			//
			// Запуск операции
			//
			bw.RunWorkerAsync();
		}
	}
}
