using System;
using System.IO;
using Microsoft.Win32;
using RenraRix.Properties;

namespace RenraRix
{
	/// <summary>
	/// USB printing port of the printer.
	/// </summary>
	internal sealed class ComPortUsb : ComPort
	{
		#region variables
		/// <summary>
		/// Where Windows records the USB printing ports: one subkey per device, holding the path
		/// of the device (value SymbolicLink of its "#" subkey) and its port ("#\Device Parameters":
		/// Base Name "USB" and Port Number 1 make "USB001").
		/// </summary>
		private const string USBPRINT_CLASS_KEY = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";

		private USBDevice usbDevice = new USBDevice();
		private FileStream fsWrite = null;
		private FileStream fsRead = null;
		#endregion

		#region public methods
		/// <summary>
		/// Opens, for writing and for reading, the USB device whose port is the printer's port.
		/// </summary>
		public override void Open(string strPrinterName)
		{
			string strPort = ManagePrinters.GetInstalledPrinterPortName(strPrinterName);
			string strLink = GetSymbolicLink(strPort);

			// No device on the port: the same error as a printer that does not answer.
			if (null == strLink)
				throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION,
									   Resources.ERR_CONNECTIONERROR);

			try
			{
				fsWrite = new FileStream(strLink, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
				fsRead = new FileStream(strLink, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			}
			catch (IOException)
			{
				Close();
				throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION,
									   Resources.ERR_CONNECTIONERROR);
			}

			usbDevice.SymbolicLink = strLink;
			usbDevice.HWrite = fsWrite.SafeFileHandle.DangerousGetHandle();
			usbDevice.HRead = fsRead.SafeFileHandle.DangerousGetHandle();
		}

		public override void Close()
		{
			if (null != fsWrite)
			{
				fsWrite.Close();
				fsWrite = null;
			}

			if (null != fsRead)
			{
				fsRead.Close();
				fsRead = null;
			}

			usbDevice.HWrite = IntPtr.Zero;
			usbDevice.HRead = IntPtr.Zero;
		}

		/// <summary>
		/// Writes the whole buffer and flushes it.
		/// </summary>
		/// <returns>Bytes written</returns>
		public override int Write(byte[] bBuffer)
		{
			return WriteFlushed(fsWrite, bBuffer);
		}

		/// <summary>
		/// Reply of the printer, empty when none arrives in time.
		/// </summary>
		public override byte[] Read()
		{
			return ReadTimed(fsRead);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Path of the USB printing device on port strPort, null if there is none.
		/// </summary>
		private static string GetSymbolicLink(string strPort)
		{
			using (RegistryKey rkClass = Registry.LocalMachine.OpenSubKey(USBPRINT_CLASS_KEY))
			{
				if (null == rkClass)
					return null;

				foreach (string strDevice in rkClass.GetSubKeyNames())
				{
					using (RegistryKey rkInterface = rkClass.OpenSubKey(strDevice + @"\#"))
					using (RegistryKey rkParameters = rkClass.OpenSubKey(strDevice + @"\#\Device Parameters"))
					{
						if (null == rkInterface || null == rkParameters)
							continue;

						string strDevicePort = rkParameters.GetValue("Base Name")
											 + Convert.ToInt32(rkParameters.GetValue("Port Number", 0)).ToString("000");

						if (strDevicePort == strPort)
							return rkInterface.GetValue("SymbolicLink") as string;
					}
				}
			}

			return null;
		}
		#endregion

		#region hidden strings
		// The code hides its own strings behind these calls. These stand-ins decode nothing: each
		// returns its key as decimal text.
		internal static string Ⴃ(int iKey, int iArg1, int iArg2)
		{
			return iKey.ToString();
		}

		internal static string GetString(int iArg1, long lArg2, int iKey, string strArg)
		{
			return iKey.ToString();
		}

		internal static string GetTextKey(int iArg1, long lArg2, int iKey, string strArg)
		{
			return iKey.ToString();
		}

		internal static string ႰႭ(int iArg1, long lArg2, int iKey, string strArg)
		{
			return iKey.ToString();
		}
		#endregion
	}
}
