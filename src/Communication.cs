using System;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.Management;
using RenraRix.Properties;

namespace RenraRix
{
	/// <summary>
	/// This class allows to manage the communications with the printer.
	/// It actually handles both standards, serial and USB
	/// </summary>
	public class Communication
    {
        #region variables
        /// <summary>
        /// Device specific class
        /// </summary>
		public Device device					= null;

        private ComPort cPort					= null;
		private string strPrinterName			= string.Empty;
		private string strPortName				= string.Empty;
        #endregion

        #region constructor and destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Communication()
		{
		}
        #endregion

        #region public methods

        /// <summary>
		/// This function opens the communications whit a printer
		/// </summary>
		/// <param name="_strPrinterName">printer name</param>
		/// <param name="_strPortName">printer port</param>
		/// <returns>void</returns>
		public void OpenPrinter(string _strPrinterName, string _strPortName)
		{			
			// Any device and port left from an earlier open are dropped first, so a second call
			// does not leave the old port open.
			Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, Log.MSG_IN);

			if (null != device)
				device = null;

			if(null != cPort)
			{
				cPort.Close();
				cPort = null;
			}

            // USB is matched only by the exact formatted USB port label. Every other name is
            // treated as a serial port.
            if (IsComPort(_strPortName))
            {
                cPort = new ComPortSerial();
				Log.Write(Log.MFNAMECLASS(), 
						  5, 
						  string.Format(Resources.ERR_INVALIDPRINTERPORT, _strPrinterName, _strPortName));
			}
			else if(true == IsUsbPort(_strPortName))
			{
				cPort = new ComPortUsb();
				Log.Write(Log.MFNAMECLASS(),
						  5,
						  string.Format(Resources.ERR_INVALIDPRINTERPORT, Resources.MSG_USBPORT, _strPortName));
			}
			else
			{
				throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION, 
									   Resources.ERR_INVALIDPRINTERPORT);
			}
			
			Log.Write(Log.MFNAMECLASS(), 
					  5, 
					  string.Format(Resources.ERR_INVALIDPRINTERPORT, _strPrinterName, null));
			
			// The steps run in a fixed order: ID, then firmware release, then features. All three
			// are passed to Device.GetDevice. An ID of 0 means the ID query failed, not a real
			// model.
			cPort.Open(_strPrinterName);
			int iPrinterID = this.GetPrinterID();
			switch (iPrinterID)
			{
				case 0: throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION, 
											   Resources.ERR_CONNECTIONERROR);

				default:
					string strFWRelease = this.GetFWRelease();

					if(strFWRelease == null || strFWRelease.Length == 0)
					{
						throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION, 
											   Resources.ERR_FWREL);
					}

					// This is null when the reply length does not match its header, and it is
					// passed on unchanged.
					byte[] bFeatures = this.GetFeatures();
					this.device = Device.GetDevice(iPrinterID, strFWRelease, bFeatures, this);

					if(this.device == null)
					{
						throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION, 
											   Resources.ERR_UNKNOWNPRINTERCODE);
					}
					break;
			}

			// The name and port are stored only after the device has been identified.
			this.strPrinterName = _strPrinterName;
			this.strPortName = _strPortName;
						
			Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, Log.MSG_OUT_OK);
		}

		/// <summary>
		/// This function closes the communications whit a printer
		/// </summary>
		/// <returns>void</returns>
		public void ClosePrinter()
		{
			Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, Log.MSG_IN);

			if(null != device)
				device = null;

			if (null != cPort)
			{
				cPort.Close();
				cPort = null;
			}

			strPrinterName = string.Empty;
			strPortName = string.Empty;

			Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, Log.MSG_OUT_OK);
        }

        /// <summary>
        /// This function returns the status of the "Notch" of the label
        /// </summary>
        /// <returns>Return the notch status, null if this feature is unsupported</returns>
        public bool? GetNotchCurrentStatus()
        {
            // This needs a successful OpenPrinter, because device is null before that and again
            // after ClosePrinter. It returns null, not false, when the sensor is absent.
            if (device.IsNotchSupported)
                return (device.GetNotchStatus(cPort));

            return (null);
        }

        /// <summary>
		/// This function enables or disables the label "notch"
		/// </summary>
		/// <param name="bNotchStatus">Notch status</param>
		public void SetNotchCurrentStatus(bool bNotchStatus)
        {
			if (!DeviceIsNotchSupported())
				return;

			device.SetNotchStatus(cPort, bNotchStatus);
		}

        /// <summary>
        /// This function runs the "Notch autosetting procedure"
        /// </summary>
		public void NotchAutosetting()
        {
            if (!DeviceIsNotchAutosettingSupported())
				return;

			device.NotchAutosetting(cPort);
        }

        /// <summary>
        /// This function runs the "Notch characterization procedure"
        /// </summary>
		public void NotchCharacterization()
        {
            if (!DeviceIsNotchCharacterizationSupported())
				return;

			device.NotchCharacterization(cPort);
        }

        /// <summary>
        /// This function returns true if the printer mounts a "notch" sensor 
        /// </summary>
        /// <returns>Returns true if the printer mounts a "notch" sensor</returns>
        public bool DeviceIsNotchSupported()
        {
            return device.IsNotchSupported;
        }

        /// <summary>
        /// This function returns true if the printer supports the "Notch characterization" 
        /// </summary>
        /// <returns>Returns true if the printer supports the "Notch characterization"</returns>
        public bool DeviceIsNotchCharacterizationSupported()
        {
            return device.IsNotchCharacterizationSupported;
        }

        /// <summary>
        /// This function returns true if the printer supports the "Notch autosetting" 
        /// </summary>
        /// <returns>Returns true if the printer supports the "Notch autosetting"</returns>
        public bool DeviceIsNotchAutosettingSupported()
        {
            return device.IsNotchAutosettingSupported;
        }

        /// <summary>
        /// This function returns the threshold for the notch sensor
        /// </summary>
        /// <returns>Returns threshold for the notch sensor</returns>
        public int GetNotchThreshold()
        {
            return device.GetNotchThreshold(cPort);
        }

        /// <summary>
        /// This function sets the threshold for the notch sensor
        /// </summary>
        /// <param name="iTh">Threshold</param>
        public void SetNotchThreshold(int iTh)
        {
            device.SetNotchThreshold(cPort, iTh);
        }

        /// <summary>
        /// Shows a warning message on the device side, if present
        /// </summary>
        public void ShowDeviceWarningMessages()
        {
            device.ShowDeviceWarningMessages();
        }

        /// <summary>
        /// Shows a warning message on the driver side, if present
        /// </summary>
        public void ShowDriverWarningMessages()
        {
            device.ShowDriverWarningMessages();
        }

        /// <summary>
		/// This function performs the operations needed before the settings are updated.
		/// </summary>
        public void SettingsBeforeStart()
        {
            device.SettingsBeforeStart(cPort);
        }

        /// <summary>
		/// This function performs the operations needed after the settings have been updated.
		/// </summary>
        public void SettingsBeforeEnd()
        {
            device.SettingsBeforeEnd(cPort);
        }
        #endregion

        #region private methods

        /// <summary>
        /// This funtion gets the printer ID from printer
		/// </summary>
		/// <returns>Printer ID, 0 if error</returns>
		private int GetPrinterID()
		{
			byte[] bData;
			int iPrinterID = 0;

			cPort.Write(CommonCommands.Cmd_CommandSetESCPOSforSV);

			cPort.Write(CommonCommands.Cmd_CommandGetGSI);
			bData = cPort.Read();

			// An empty reply to the one-byte query falls back to the two-byte form. A reply of any
			// other length, or 0xFF from the short form, gives 0, and OpenPrinter rejects that.
			if(bData.Length == 0)
			{
				cPort.Write(CommonCommands.Cmd_CommandGetGSIFF);
				bData = cPort.Read();

				if(bData.Length == 0)
					return (0);

				if(bData.Length != 2)
					return (0);

				// The two bytes are big-endian: 0x01 0x2C gives 0x012C, which is 300.
				iPrinterID = (bData[0] << 8) + bData[1];
			}
			else
			{
				if(bData.Length > 1)
					return (0);

				if(0x00FF == bData[0])
					return (0);

				iPrinterID = bData[0];
			}

			Log.Write(Log.MFNAMECLASS(), 5, string.Format(Log.MSG_OUT, iPrinterID));

			return (iPrinterID);
		}

		/// <summary>
		/// This function returns the firmware release stored into the printer
		/// </summary>
		/// <returns></returns>
		private string GetFWRelease()
		{
			byte[] bData;
			string strFWRelease = Resources.MSG_UNKNOWN;
			UTF8Encoding converter = new UTF8Encoding();

			cPort.Write(CommonCommands.Cmd_CommandCAN);

			cPort.Write(CommonCommands.Cmd_CommandGetFWREL);
			bData = cPort.Read();

			// Only a 4-byte reply is decoded as UTF-8. Anything else returns the MSG_UNKNOWN text
			// instead of null.
			if(bData.Length != 4)
			{
				return Resources.MSG_UNKNOWN;
			}
			else
			{
				strFWRelease = converter.GetString(bData);
			}

			Log.Write(Log.MFNAMECLASS(), 5, string.Format(Resources.MSG_FWREL, strFWRelease));

			return strFWRelease;
		}

        /// <summary>
		/// This function returns the printer features (interfaces, sensor, internal mechanism and addin)
		/// stored into the printer
		/// </summary>
		/// <returns></returns>
		private byte[] GetFeatures()
		{
			byte[] bFeatures;

			cPort.Write(CommonCommands.Cmd_CommandCAN);

			cPort.Write(CommonCommands.Cmd_CommandGetPrnFeatures);
			bFeatures = cPort.Read();

			// The low nibble of the first byte counts the bytes that follow it. A first byte of
			// 0x23 gives 3, so the reply must be 4 bytes long. The high nibble is ignored.
			if (0 == bFeatures.Length ||
				(((bFeatures[0] & 0xF) + 1) != bFeatures.Length))
			{
				return null;
			}

			Log.Write(Log.MFNAMECLASS(), 5, Log.MSG_OUT, bFeatures);

			return bFeatures;
		}

		/// <summary>
		/// Get the printer general status
		/// </summary>
		/// <returns>Status bit field</returns>
		public Int64 GetStatus()
		{
			byte[] bData;
			Int64 iStatus = 0;

			cPort.Write(CommonCommands.Cmd_CommandGetStatus);
			bData = cPort.Read();

			// A missing or wrongly sized reply returns 0, which cannot be told apart from a status
			// with no bits set.
			if(bData.Length == 0)
			{
				return 0;
			}

			if (bData.Length != 6)
			{
				return 0;
			}

			// Bytes 0 and 1 are ignored, and bytes 2 to 5 are read little-endian. A reply ending
			// 00 08 00 00 gives 0x0800, the PAPERROLLING bit.
			iStatus = (bData[5] << 24)
				+ (bData[4] << 16)
				+ (bData[3] << 8)
				+ (bData[2]);

			Log.Write(Log.MFNAMECLASS(), 5, Log.MSG_HEXDATA, bData);

			Log.Write(Log.MFNAMECLASS(), 5, string.Format(Resources.MSG_STATUS, iStatus));

			return iStatus;
		}
		
		/// <summary>
		/// This function waits until the device sends the MOTOR ON status or the timeout expires
		/// </summary>
		/// <returns>false if the timeout expired</returns>
		public bool WaitMotorOn(int iTimeOut)
		{
			Int64 iStatus = 0;
			Int64 iTime1 = Environment.TickCount;
			Int64 iTime2 = iTime1;

			while (true)
			{
				// The loop polls every 40 ms. The motor bit is checked before the timeout, so a
				// poll that lands after the deadline still counts. A failed status read returns 0,
				// so the loop just keeps waiting.
				Thread.Sleep(40);
				iStatus = GetStatus();

				iTime2 = Environment.TickCount;
				if (0 != (iStatus & (Int64)Const.STATUS.PAPERROLLING))
					break;

				if (iTime1 + iTimeOut <= iTime2)
					return false;
			}

			return true;
		}

		/// <summary>
		/// This function polls the device status every 10 ms; the timer restarts
		/// whenever the motor is seen engaged
		/// </summary>
		/// <returns>void</returns>
		public void WaitMotorOff(int iTime)
		{
			Int64 iStatus;
			int iTime1 = Environment.TickCount;
			int iTime2 = iTime1;

			while (true)
			{
				Thread.Sleep(10);
				iStatus = GetStatus();
				iTime2 = Environment.TickCount;

				// While the device is spooling and the motor is idle, the exit check below is
				// skipped and polling continues.
				if (0 != (iStatus & (Int64)Const.STATUS.PAPERROLLING))
					iTime1 = iTime2;
				else if (0 != (iStatus & (Int64)Const.STATUS.SPOOLING))
					continue;

				if (iTime2 - iTime1 >= iTime)
					break;
			}

			Log.Write(Log.MFNAMECLASS(), 2, Log.MSG_MOTORSTOP);
		}

		/// <summary>
		/// This must stay the exact opposite of IsUsbPort so that OpenPrinter picks one port type.
		/// </summary>
		private static bool IsComPort(string strCommunicationPort)
		{
			if(strCommunicationPort == string.Format(Resources.MSG_COMMUNICATIONPORT, Resources.MSG_USBPORT))
				return false;

			return true;
		}

		private static bool IsUsbPort(string strCommunicationPort)
		{
			if(strCommunicationPort == string.Format(Resources.MSG_COMMUNICATIONPORT, Resources.MSG_USBPORT))
				return true;

			return false;
		}
    }
    #endregion
}
