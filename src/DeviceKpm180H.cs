/*
 * Implements the printer family whose GSI appears in PrinterID by overriding Device's notch
 * operations. Each operation writes a byte command through a ComPort and, for queries, parses the
 * reply from ComPort.Read. Device.GetDevice creates this class when the GSI is in PrinterID and no
 * earlier check in it matched, and the static DriverName and DriverLastVersion feed Device's
 * driver checks. Autosetting and characterization go through the shared Communication object: they
 * call GetStatus, send the command, call WaitMotorOn and then feed and cut.
 */
#region ====== Namespaces Referenced ======
using System;
using System.Windows.Forms;
using RenraRix.Multilang;
using RenraRix.Properties;
#endregion

namespace RenraRix
{
    sealed class DeviceKpm180H : Device
    {
        #region ====== Global Variables ======
        /// <summary>
        /// These command templates are public static arrays shared by every instance, so the
        /// setters copy them before changing the value byte.
        /// </summary>
        public static byte[] Cmd_CommandGetNOTCH = { 28, 221, 1, 62, 0 };
        public static byte[] Cmd_CommandSetNOTCH = { 28, 221, 1, 174, 1, 0 };
        public static byte[] Cmd_CommandNOTCHAutosetting = { 29, 255, 111, 48, 187 };
        public static byte[] Cmd_CommandNOTCHCharacterization = { 29, 255, 112, 48, 188 };
        public static byte[] Cmd_CommandGetNOTCHThreshold = { 28, 221, 1, 64, 0 };
        public static byte[] Cmd_CommandSetNOTCHThreshold = { 28, 221, 1, 66, 1, 0 };
        public static byte[] Cmd_CommandFeedAndCut = { 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x0A, 0x1B, 0x69 };
        public static byte[] Cmd_CommandSetEepromESCPOS = { 29, 255, 18, 49, 0, 95 };
        #endregion

        /// <summary>
        /// Device.GetDevice searches this array with Array.IndexOf to decide whether to build this
        /// class.
        /// </summary>
        public static int[] PrinterID				= { 520 };
        public static string MinRelease				= Resources.KPM180H_MIN_RELEASE;
        public static string DeviceName				= Resources.KPM180H_NAME;
		#region ====== Driver versions ======
		public static string DriverName				= Resources.KPM180H_DRIVER_NAME;
		/// <summary>
		/// Device.IsDriverLastVersion takes the digits before the first space of the installed
		/// version, so "1.04 x" gives 104, and returns true when this value is less than or equal
		/// to it.
		/// </summary>
		public static int DriverLastVersion			= 104;
        #endregion

        public DeviceKpm180H(int iGSI, string strFwRelease, byte[] bFeatures, Communication comm)
        {
            PrinterGSI = iGSI;
            PrinterFwRelease = strFwRelease;
            PrinterFeatures = bFeatures;
            ModelName = DeviceName;
            communication = comm;
            // All three notch flags are set, so callers can enable every notch operation for this
            // model.
            IsNotchSupported = true;
            IsNotchAutosettingSupported = true;
            IsNotchCharacterizationSupported = true;
	    }

        #region ====== Methods ======
        public override void ShowDeviceWarningMessages()
        {
            NewMessageBox _newMessage;
            // String.Compare orders text rather than numbers, so the warning appears only when
            // MinRelease sorts after the reported firmware string.
            if (String.Compare(MinRelease, PrinterFwRelease) > 0)
            {
                _newMessage = new NewMessageBox(Re6Cache.Current.GetTextElement(Resources.CPN671), String.Format(Re6Cache.Current.GetTextElement(Resources.CPN673), MinRelease), MessageBoxButtons.OK);
                _newMessage.ShowDialog();
            }
        }

        public override void ShowDriverWarningMessages()
        {
            // Unlike the device warning, this message is shown every time with no condition.
            NewMessageBox _newMessage = new NewMessageBox(Re6Cache.Current.GetTextElement(Resources.CPN672), Re6Cache.Current.GetTextElement(Resources.CPN582), MessageBoxButtons.OK);
            _newMessage.ShowDialog();
        }

        /// <summary>Obtains de notch status from a printer</summary>
        /// <param name="comPort">Serial port used to send the command</param>
        /// <returns>Notch status</returns>
        public override bool GetNotchStatus(ComPort comPort)
        {
            byte[] bcommand = null;
            comPort.Write(DeviceKpm180H.Cmd_CommandGetNOTCH);
            bcommand = comPort.Read();
            if (bcommand != null)
            {
                // The reply must be exactly four bytes, with 'N', 'e', 'n' at indexes 1 to 3. A
                // null reply, any other length or any other character yields false.
                if (bcommand.Length != 4)
                { return false; }	 //trama incompleta por error de comunicacion
                if (bcommand[1] != 'N')
                { return false; }
                if (bcommand[2] != 'e')
                { return false; }
                if (bcommand[3] != 'n')
                { return false; }
                else
                {
                    // Byte 0 is the status: the character '0' means off, and any other value means
                    // on.
                    if (bcommand[0] == '0')
                    { return false; }
                    else
                    { return true; }
                }
            }
            else
            { return false; }
        }

        /// <summary>Sets notch status of a printer</summary>
        /// <param name="bNotchStatus">Notch status</param>
        /// <param name="comPort">Serial port used to send the command</param>
        public override void SetNotchStatus(ComPort comPort, bool bNotchStatus)
        {
            byte[] bcommand = new byte[DeviceKpm180H.Cmd_CommandSetNOTCH.Length];
            Array.Copy(DeviceKpm180H.Cmd_CommandSetNOTCH, bcommand, DeviceKpm180H.Cmd_CommandSetNOTCH.Length);
            // The template's last byte is 0, so disabling sends it unchanged and enabling writes 1
            // there.
            if (bNotchStatus)
                bcommand[5] = 1;
            comPort.Write(bcommand);
            // The reply is read and discarded without being checked.
            comPort.Read();
        }

        public override void NotchAutosetting(ComPort comPort)
        {
            // The loop runs once because of the break, so GetStatus, the command and
            // WaitMotorOn(4000) each run a single time, and then the feed-and-cut command is sent.
            while (true)
            {
                communication.GetStatus();
                comPort.Write(Cmd_CommandNOTCHAutosetting);
                communication.WaitMotorOn(4000);
                break;
            }
            comPort.Write(Cmd_CommandFeedAndCut);
        }

        public override void NotchCharacterization(ComPort comPort)
        {
            // Same order as autosetting, except that WaitMotorOn follows the loop instead of
            // sitting inside it.
            while (true)
            {
                communication.GetStatus();
                comPort.Write(Cmd_CommandNOTCHCharacterization);
                break;
            }
            communication.WaitMotorOn(4000);
            comPort.Write(Cmd_CommandFeedAndCut);
        }

        /// <summary>Obtains the notch threshold of a printer</summary>
        /// <param name="comPort">Serial port used to send the command</param>
        /// <returns>Notch threshold</returns>
        public override int GetNotchThreshold(ComPort comPort)
        {
            byte[] bcommand = null;
            comPort.Write(DeviceKpm180H.Cmd_CommandGetNOTCHThreshold);
            bcommand = comPort.Read();
            if (bcommand != null)
            {
                // The reply has the same four-byte layout as the status reply, but with 'N', 't',
                // 'h' at indexes 1 to 3.
                if (bcommand.Length != 4)
                { return 0; }	 //trama incompleta por error de comunicacion
                if (bcommand[1] != 'N')
                { return 0; }
                if (bcommand[2] != 't')
                { return 0; }
                if (bcommand[3] != 'h')
                { return 0; }
                else
                { return bcommand[0] & 15; }
            }
            else
            { return 0; }
        }

        /// <summary>Sets notch threshold of a printer</summary>
        /// <param name="iThreshold">Threshold to set</param>
        /// <param name="comPort">Serial port used to send the command</param>
        public override void SetNotchThreshold(ComPort comPort, int iThreshold)
        {
            byte[] bcommand = new byte[DeviceKpm180H.Cmd_CommandSetNOTCHThreshold.Length];
            Array.Copy(DeviceKpm180H.Cmd_CommandSetNOTCHThreshold, bcommand, DeviceKpm180H.Cmd_CommandSetNOTCHThreshold.Length);
            // The value is not range-checked, and the cast keeps only the low 8 bits, so 300 is
            // sent as 44.
            bcommand[5] = (byte)iThreshold;
            comPort.Write(bcommand);
            comPort.Read();
        }


        /// <summary>
        /// No device operations are needed before start
        /// </summary>
        /// <param name="comPort"></param>
        public override void SettingsBeforeStart(ComPort comPort)
        {
            return;
        }


        /// <summary>
        /// Restore eeprom parameters to its original values
        /// </summary>
        /// <param name="comPort"></param>
        public override void SettingsBeforeEnd(ComPort comPort)
        {
            // The command is written, but no reply is read.
            comPort.Write(Cmd_CommandSetEepromESCPOS);
        }
            
		#endregion
	}
}
