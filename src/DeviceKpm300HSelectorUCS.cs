/*
 * Sends fixed byte command sequences to a printer over a ComPort to control notch sensing, and
 * parses the short replies. The constructor stores the firmware release, the feature bytes and the
 * Communication object, and marks all three notch operations as supported. Each getter writes a
 * query, then reads a 4-byte reply and checks three tag bytes before it uses the first byte. Each
 * setter copies a template, patches byte 5 and reads the reply without checking it. Autosetting
 * and characterization check a status bit through communication, send the command, then wait and
 * feed and cut.
 */
using System; 
using System.Windows.Forms;
using RenraRix.Properties;

namespace RenraRix
{
    sealed class DeviceKpm300HSelectorUCS : Device
    {
        /// <summary>
        /// These templates are public, static and mutable, so the setters copy them before patching
        /// and leave the shared arrays unchanged.
        /// </summary>
        public static byte[] Cmd_CommandGetNOTCH = new byte[] { 0x1C, 0xdD, 0x01, 0x3E, 0x00 };
        /// <summary>
        /// Index 5 is the trailing 0x00, which SetNotchStatus overwrites with the notch value.
        /// </summary>
        public static byte[] Cmd_CommandSetNOTCH = new byte[] { 0x1C, 0xdD, 0x01, 0xAE, 0x01, 0x00  };
        public static byte[] Cmd_CommandNOTCHAutosetting = new byte[] { 0x1D, 0xFF, 0x6F, 0x30, 0xBB  };
        public static byte[] Cmd_CommandNOTCHCharacterization = new byte[] { 0x1D, 0xFF, 0x70, 0x30, 0xBC};   //GS 0xFF 0x70('p') 0x30 n
        public static byte[] Cmd_CommandGetNOTCHThreshold = new byte[] { 0x1C, 0xdD, 0x01, 0x40, 0x00 };
        public static byte[] Cmd_CommandSetNOTCHThreshold = new byte[] { 0x1C, 0xdD, 0x01, 0x42, 0x01, 0x00  };

        public static byte[] Cmd_CommandCSelectorClose = new byte[] { 0x1D, (byte)'p', 0x6F };
        public static byte[] Cmd_CommandFeedAndCut = new byte[] {
            0x0A,0x0A,0x0A,0x0A,0x0A,0x0A,0x0A,0x0A,0x0A,0x0A,0x0A,0x0A, // Paper feed (leave 25mm or more)
            0x1B,(byte)'i'
        };

        //    ESC/POS mode for KP-M300
        public static byte[] Cmd_CommandSetEepromESCPOS = new byte[] { 0x1D, 0xFF, 0x12, 0x31, 0x00, 0x5f }; //Mode ESC/POS
        
        public static int[] PrinterID = { 0x75 };
        public static string MinRelease = "Ver.c01y";
        public static string DeviceName = "KP-M320";
        public static string DriverName = "OPOS Driver Ver.1.33A";
        public static int DriverLastVersion = 125;
	
        public DeviceKpm300HSelectorUCS(int iGSI, string strFwRelease,byte[] bFeatures, Communication comm)
        {
            PrinterGSI          = iGSI;
            PrinterFwRelease    = strFwRelease;
            PrinterFeatures     = bFeatures;

            ModelName     = DeviceName;
            communication = comm;

            IsNotchSupported                    = true;
            IsNotchAutosettingSupported         = true;
            IsNotchCharacterizationSupported    = true;
        }

        public override void ShowDeviceWarningMessages()
        {
            NewMessageBox msgbox;
            // Shown only when String.Compare returns a positive value for (MinRelease,
            // PrinterFwRelease).
            if (String.Compare(MinRelease,PrinterFwRelease) > 0)
            {
                msgbox = new NewMessageBox(Multilang.Re6Cache.Current.GetTextElement(Resources.WarningText),
                                           string.Format(Multilang.Re6Cache.Current.GetTextElement(Resources.MinimumVersion), MinRelease), 
                                           Multilang.Re6Cache.Current.GetTextElement(Resources.Accept));
                msgbox.ShowDialog();
            }
        }

        public override void ShowDriverWarningMessages()
        {
            NewMessageBox msgbox;

            // Shown every time this method is called, with no condition.
            msgbox = new NewMessageBox(Multilang.Re6Cache.Current.GetTextElement(Resources.WarningText),
                           Multilang.Re6Cache.Current.GetTextElement(Resources.UpdateDrivers), 
                           Multilang.Re6Cache.Current.GetTextElement(Resources.Accept));
            msgbox.ShowDialog();
        }

        public override bool GetNotchStatus(ComPort comPort)
        {
            comPort.Write(Cmd_CommandGetNOTCH);          
            byte[] bResult = comPort.Read();

            if (bResult == null)
                return false;
            // A null reply, a reply of the wrong length or a wrong tag all give false, so a failed
            // read looks the same as notch off.
            if (bResult.Length != 4)
                return false;

            if ( bResult[1] != 'N' )    // 'N'
                return false;
            if ( bResult[2] != 'e' )    // 'e'
                return false;
            if ( bResult[3] != 'n')     // 'n'
                return false;
            
            // Any first byte other than '0' counts as on.
            if ( bResult[0] == '0' )    // 'off'
                return false;           // 'on' => true;

            return true;
        }

        // (N-1)  N=1-6  bNotchStatus: 0=off , 1=on
        public override void SetNotchStatus(ComPort comPort, bool bNotchStatus)
        {
            byte[] myCmd;

            myCmd = new byte[Cmd_CommandSetNOTCH.Length];
            Array.Copy(Cmd_CommandSetNOTCH,myCmd,Cmd_CommandSetNOTCH.Length);
  
            // The value depends on the feature bits. The bit in PrinterFeatures[6] wins over the
            // one in PrinterFeatures[3], and 0x03 is the fallback. Only this branch reads
            // PrinterFeatures, and it needs at least 7 bytes there.
            if ( bNotchStatus )
            {
                if ((PrinterFeatures[6] & (int)Const.FEATURE.FEAT_GUIDE_KPM302) != 0 )
                    myCmd[5] = (byte)'\x01';
                else if ((PrinterFeatures[3] & (int)Const.FEATURE.FEAT_MEC_GUIDE6SENS) != 0 )
                    myCmd[5] = (byte)'\x06';
                else
                    myCmd[5] = (byte)'\x03';		// On
            }
            else                    myCmd[ 5] = (byte)'\x00';		// Off
            
            comPort.Write(myCmd);
            // The reply is read and discarded, which keeps it from being left behind for a later
            // Read.
            comPort.Read();            
        }

        public override void NotchAutosetting(ComPort comPort)
        {
            //---For M-300 Family
            Int64 i64_UsbStatus;
            i64_UsbStatus = communication.GetStatus();
            // The close command is sent only when bit 0x20 of the status is clear.
            if((i64_UsbStatus & 0x20) != 0x20){
                comPort.Write(Cmd_CommandCSelectorClose);
            }

            comPort.Write(Cmd_CommandNOTCHAutosetting);
            communication.WaitMotorOn(4000);

            // Sent only after WaitMotorOn returns, so the feed follows the autosetting run.
            comPort.Write(Cmd_CommandFeedAndCut);
        }
        /// <summary>
        /// Same sequence as NotchAutosetting; only the command sent in the middle differs.
        /// </summary>
        public override void NotchCharacterization(ComPort comPort)
        {
            //---For M-300 Family
            Int64 i64_UsbStatus;
            i64_UsbStatus = communication.GetStatus();
            if((i64_UsbStatus & 0x20) != 0x20){
                comPort.Write(Cmd_CommandCSelectorClose);
            }

            comPort.Write(Cmd_CommandNOTCHCharacterization);
            communication.WaitMotorOn(4000);

            comPort.Write(Cmd_CommandFeedAndCut);
        }

        public override int GetNotchThreshold(ComPort comPort)
        {
            comPort.Write(Cmd_CommandGetNOTCHThreshold);
            byte[] bResult = comPort.Read();

            if (bResult == null)
                return 0;
            if (bResult.Length != 4)
                return 0;

            if ( bResult[1] != 'N' )    // 'N'
                return 0;
            if ( bResult[2] != 't' )    // 't'
                return 0;
            if ( bResult[3] != 'h')    // 'h'
                return 0;

            // Keeps only the low nibble. For example, a first byte of 0x3A gives 10. A failed read
            // also returns 0, which cannot be told apart from a threshold of 0.
            return (bResult[0] & 0xF);  // threshold: ww = 0-15 (0x0 - 0xF)
        }

        // iThreshold: ww = 0-15 (0x0 - 0xF)
        public override void SetNotchThreshold(ComPort comPort,int iThreshold)
        {
            byte[] myCmd;

            myCmd = new byte[Cmd_CommandSetNOTCHThreshold.Length];
            Array.Copy(Cmd_CommandSetNOTCHThreshold,myCmd,Cmd_CommandSetNOTCHThreshold.Length);

            // The cast keeps only the low 8 bits and nothing checks the range. For example, 20 is
            // sent as 0x14 and 256 as 0x00.
            myCmd[5] = (byte)iThreshold;

            comPort.Write(myCmd);
            comPort.Read();
        }

        /// <summary>
        /// Nothing is sent before start on this model.
        /// </summary>
        public override void SettingsBeforeStart(ComPort comPort)
        {
        }

        public override void SettingsBeforeEnd(ComPort comPort)
        {
            // Unlike the setters, this writes the command without reading a reply.
            comPort.Write(Cmd_CommandSetEepromESCPOS);
        }
    }
}
