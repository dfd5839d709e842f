using System;
using System.IO;
using RenraRix.Properties;

namespace RenraRix
{
	/// <summary>
	/// Serial (COM) port of the printer, opened as a device file.
	/// </summary>
	internal sealed class ComPortSerial : ComPort
	{
		#region variables
		private SerialDevice serialDevice = new SerialDevice();
		private FileStream fsPort = null;
		#endregion

		#region public methods
		/// <summary>
		/// Opens the printer's port as a device file in the current directory. A trailing ':' of
		/// the spooler's port name ("COM3:") is dropped.
		/// </summary>
		public override void Open(string strPrinterName)
		{
			string strPort = ManagePrinters.GetInstalledPrinterPortName(strPrinterName);
			string strPath = Path.GetFullPath(strPort.TrimEnd(':'));

			try
			{
				fsPort = new FileStream(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
			}
			catch (IOException)
			{
				// No device behind the port: the same error as a printer that does not answer.
				throw new WizException(WizException.WizError.ERR_DEVICECOMMUNICATION,
									   Resources.ERR_CONNECTIONERROR);
			}

			serialDevice.SymbolicLink = strPath;
			serialDevice.Hdevice = fsPort.SafeFileHandle.DangerousGetHandle();
		}

		public override void Close()
		{
			if (null != fsPort)
			{
				fsPort.Close();
				fsPort = null;
			}

			serialDevice.Hdevice = IntPtr.Zero;
		}

		/// <summary>
		/// Writes the whole buffer and flushes it.
		/// </summary>
		/// <returns>Bytes written</returns>
		public override int Write(byte[] bBuffer)
		{
			return WriteFlushed(fsPort, bBuffer);
		}

		/// <summary>
		/// Reply of the printer, empty when none arrives in time.
		/// </summary>
		public override byte[] Read()
		{
			return ReadTimed(fsPort);
		}
		#endregion
	}
}
