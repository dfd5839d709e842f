/*
 * Models one receipt printer type: static command byte templates and model strings are set once,
 * and each instance holds the printer's GSI, firmware release and feature bytes. Notch methods
 * send a command on the given ComPort and, for queries and settings, read a single reply. Queries
 * check that the reply is four bytes with fixed marker bytes. Setters copy a template and patch
 * its last byte. Autosetting and characterization call communication.GetStatus first, then send
 * the command, wait on the motor and finish with feed-and-cut.
 */
using System;
using RenraRix.Multilang;

namespace RenraRix
{
	internal sealed class DeviceTk302 : Device
	{
		public static byte[] Cmd_CommandGetNOTCH;
		public static byte[] Cmd_CommandSetNOTCH;
		public static byte[] Cmd_CommandNOTCHAutosetting;
		public static byte[] Cmd_CommandNOTCHCharacterization;
		public static byte[] Cmd_CommandGetNOTCHThreshold;
		public static byte[] Cmd_CommandSetNOTCHThreshold;
		public static byte[] Cmd_CommandFeedAndCut;
		public static byte[] Cmd_CommandSetEepromESCPOS;
		public static int[] PrinterID;
		public static string MinRelease;
		public static string DeviceName;
		public static string DriverName;
		public static int DriverLastVersion;

		static DeviceTk302()
		{
			WaitOperation.Initialize();
			Cmd_CommandGetNOTCH = new byte[] { 28, 221, 1, 62, 0 };
			Cmd_CommandSetNOTCH = new byte[] { 28, 221, 1, 174, 1, 0 };
			Cmd_CommandNOTCHAutosetting = new byte[] { 29, 255, 111, 48, 187 };
			Cmd_CommandNOTCHCharacterization = new byte[] { 29, 255, 112, 48, 188 };
			Cmd_CommandGetNOTCHThreshold = new byte[] { 28, 221, 1, 64, 0 };
			Cmd_CommandSetNOTCHThreshold = new byte[] { 28, 221, 1, 66, 1, 0 };
			Cmd_CommandFeedAndCut = new byte[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 27, 105 };
			Cmd_CommandSetEepromESCPOS = new byte[] { 29, 255, 18, 49, 0, 95 };
			PrinterID = new int[] { 117 };
			MinRelease = ComPortUsb.GetString(1, 14L, 1762055108, null);
			DeviceName = ComPortUsb.GetString(0, 4L, 1762055100, null);
			DriverName = ComPortUsb.GetString(0, 7L, 1762055092, null);
			DriverLastVersion = 127;
		}

		/// <summary>
		/// Marks notch detection, autosetting and characterization as supported for every instance.
		/// </summary>
		public DeviceTk302(int iGSI, string strFwRelease, byte[] bFeatures, Communication comm)
		{
			PrinterGSI = iGSI;
			PrinterFwRelease = strFwRelease;
			PrinterFeatures = bFeatures;
			ModelName = DeviceName;
			communication = comm;
			IsNotchSupported = true;
			IsNotchAutosettingSupported = true;
			IsNotchCharacterizationSupported = true;
		}

		public override void ShowDeviceWarningMessages()
		{
			// String.Compare compares text, not version numbers, so the warning appears when
			// MinRelease sorts after the firmware string; a null PrinterFwRelease sorts before any
			// string, so it also triggers the warning.
			if (String.Compare(MinRelease, PrinterFwRelease) > 0)
			{
				NewMessageBox messageBox = new NewMessageBox(
					Re6Cache.Current.GetTextElement(Properties.Resources.GetKey(1447733261, 4, 18)),
					string.Concat(Re6Cache.Current.GetTextElement(Properties.Resources.GetKey(1447733299, 4, 5)), MinRelease),
					BaseMenuStrip.GetValue(890, '\u0305'));
				messageBox.ShowDialog();
			}
		}

		public override void ShowDriverWarningMessages()
		{
			NewMessageBox messageBox = new NewMessageBox(
				Re6Cache.Current.GetTextElement(Properties.Resources.GetKey(1447733260, 5, 20)),
				Re6Cache.Current.GetTextElement(ComPortUsb.GetTextKey(0, 0L, 1984951820, null)),
				BaseMenuStrip.GetValue(516, '\u027B'));
			messageBox.ShowDialog();
		}

		public override bool GetNotchStatus(ComPort comPort)
		{
			comPort.Write(Cmd_CommandGetNOTCH);
			byte[] response = comPort.Read();
			// A missing reply or any length other than four is reported as notch off rather than
			// as an error.
			if (response == null || response.Length != 4)
			{
				return false;
			}
			if (response[1] != 'N' || response[2] != 'e' || response[3] != 'n')
			{
				return false;
			}
			// Any first byte other than the character '0' counts as enabled.
			return response[0] != '0';
		}

		public override void SetNotchStatus(ComPort comPort, bool bNotchStatus)
		{
			// Builds a copy so that patching byte 5 never changes the shared static template that
			// later calls reuse.
			byte[] command = new byte[Cmd_CommandSetNOTCH.Length];
			Array.Copy(Cmd_CommandSetNOTCH, command, Cmd_CommandSetNOTCH.Length);
			// When disabling, byte 5 stays 0 from the template. When enabling, the feature bit in
			// PrinterFeatures[6] wins over the one in PrinterFeatures[3], and 3 is used when
			// neither bit is set.
			if (bNotchStatus)
			{
				if ((PrinterFeatures[6] & (int)Const.FEATURE.FEAT_GUIDE_KPM302) != 0)
				{
					command[5] = 1;
				}
				else if ((PrinterFeatures[3] & (int)Const.FEATURE.FEAT_MEC_GUIDE6SENS) != 0)
				{
					command[5] = 6;
				}
				else
				{
					command[5] = 3;
				}
			}
			comPort.Write(command);
			// Reads and discards the reply so it is not left pending for the next command's Read.
			comPort.Read();
		}

		public override void NotchAutosetting(ComPort comPort)
		{
			// The order is status query, command, motor wait, then feed-and-cut. The feed runs
			// only after the wait returns.
			communication.GetStatus();
			comPort.Write(Cmd_CommandNOTCHAutosetting);
			communication.WaitMotorOn(4000);
			comPort.Write(Cmd_CommandFeedAndCut);
		}

		public override void NotchCharacterization(ComPort comPort)
		{
			communication.GetStatus();
			comPort.Write(Cmd_CommandNOTCHCharacterization);
			communication.WaitMotorOn(4000);
			comPort.Write(Cmd_CommandFeedAndCut);
		}

		public override int GetNotchThreshold(ComPort comPort)
		{
			comPort.Write(Cmd_CommandGetNOTCHThreshold);
			byte[] response = comPort.Read();
			if (response == null || response.Length != 4)
			{
				return 0;
			}
			if (response[1] != 'N' || response[2] != 't' || response[3] != 'h')
			{
				return 0;
			}
			// Keeps the low four bits, so the result is 0 to 15; for example, a first byte of 0x37
			// gives 7. A malformed reply also gives 0.
			return response[0] & 15;
		}

		public override void SetNotchThreshold(ComPort comPort, int iThreshold)
		{
			byte[] command = new byte[Cmd_CommandSetNOTCHThreshold.Length];
			Array.Copy(Cmd_CommandSetNOTCHThreshold, command, Cmd_CommandSetNOTCHThreshold.Length);
			// The cast keeps only the low eight bits, so 300 becomes 44.
			command[5] = (byte)iThreshold;
			comPort.Write(command);
			comPort.Read();
		}

		public override void SettingsBeforeStart(ComPort comPort)
		{
		}

		public override void SettingsBeforeEnd(ComPort comPort)
		{
			// Unlike the other setters, this one does not read a reply after writing.
			comPort.Write(Cmd_CommandSetEepromESCPOS);
		}
	}
}
