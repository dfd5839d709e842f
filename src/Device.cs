#region ====== Namespaces Referenced ======
using System;
using System.IO.Ports;
using System.ComponentModel;
#endregion

namespace RenraRix
{
    /// <summary>
    /// Base printer family. Every operation is a virtual no-op with neutral defaults (notch off,
    /// threshold 0), so a family only overrides what it supports.
    /// </summary>
    public class Device
	{
		#region ====== Global Variables ======
		/// <summary >Holds communication with the printer</summary >
		public Communication communication;

        private string		_strModelName;
		private int			_iPrinterGSI;
		private string		_strPrinterFwRelease;
		private byte[]		_bPrinterFeatures;
		private bool		_bIsNotchSupported		= false;
        private bool		_bIsNotchAutosettingSupported		= false;
		private bool		_bIsNotchCharacterizationSupported	= false;
		#endregion

		#region ====== Properties ======
		public string ModelName				{ get	{return _strModelName;}
												set		{_strModelName = value;}}
		
		public int PrinterGSI					{ get	{return _iPrinterGSI;}
													set	{_iPrinterGSI = value;}}

		public string PrinterFwRelease			{ get	{return _strPrinterFwRelease;}
													set	{_strPrinterFwRelease = value;}}

		public byte[] PrinterFeatures			{ get	{return _bPrinterFeatures;}
													set	{_bPrinterFeatures = value;}}
		[DefaultValue(false)]
		public bool IsNotchSupported			{ get	{return _bIsNotchSupported;}
													set	{_bIsNotchSupported = value;}}
        [DefaultValue(false)]
		public bool IsNotchAutosettingSupported	{ get	{return _bIsNotchAutosettingSupported;}
													set	{_bIsNotchAutosettingSupported = value;}}
		[DefaultValue(false)]
		public bool IsNotchCharacterizationSupported {get {return _bIsNotchCharacterizationSupported;}
														set {_bIsNotchCharacterizationSupported = value;}}
		#endregion
		

		#region ====== Methods ======
		/// <summary >Get notch status</summary >
		/// <param name="comPort">comPort</param >
		/// <returns>Notch status</returns >
		public virtual bool GetNotchStatus(ComPort comPort)
		{ return false; }

		/// <summary >Set printer notch status</summary >
		/// <param name="comPort">comPort</param >
		/// <param name="bNotchStatus">bNotchStatus</param >
		public virtual void SetNotchStatus(ComPort comPort, bool bNotchStatus)
		{ }

        /// <summary >Notch autosetting</summary >
        public virtual void NotchAutosetting(ComPort comPort)
        { }

        /// <summary >Notch characterization</summary >
        public virtual void NotchCharacterization(ComPort comPort)
		{ }

		/// <summary >Get notch threshold</summary >
		/// <param name="comPort">comPort</param >
		/// <returns>Notch threshold</returns >
		public virtual int GetNotchThreshold(ComPort comPort)
		{ return 0; }

		/// <summary >Set printer notch threshold</summary >
		/// <param name="comPort">comPort</param >
        /// <param name="iThreshold">iThreshold</param>
		public virtual void SetNotchThreshold(ComPort comPort, int iThreshold)
		{ }

        /// <summary >Device operations necessary before printer opereations</summary >
        /// <param name="comPort">comPort</param>
        public virtual void SettingsBeforeStart(ComPort comPort)
        { }

        /// <summary >Device operations necessary after printer operations</summary >
        /// <param name="comPort">comPort</param>
        public virtual void SettingsBeforeEnd(ComPort comPort)
		{ }

		/// <summary >Show warning if there are needed messages for the printer</summary >
		public virtual void ShowDeviceWarningMessages() 
		{ }

		/// <summary >Show warning if there are needed messages for the driver</summary >
		public virtual void ShowDriverWarningMessages() 
		{ }

        /// <summary >Method to get the device depending on the printer's GSI</summary >
        /// <param name="iGSI">Printer Gsi</param >
        /// <param name="strFwRelease">Printer firmware release</param >
        /// <param name="bFeatures">Printer features</param>
        /// <param name="comm">Instance of communication</param >
        /// <returns>Object that is the family of the printer</returns >
        public static Device GetDevice(int iGSI, string strFwRelease, byte[] bFeatures, Communication comm)
        {
            // The 300H selector family is matched only when the GSI is in its list and bit 6
            // (value 64) of feature byte 3 is set. Features shorter than 4 bytes or null skip it,
            // and the GSI falls through to the later lists. This check must stay first.
            if (Array.IndexOf(DeviceKpm300HSelectorUCS.PrinterID, iGSI) != -1
                && bFeatures != null && bFeatures.Length >= 4 && (bFeatures[3] & (int)Const.FEATURE.FEAT_MEC_SELECTOR) != 0)
            {
                return new DeviceKpm300HSelectorUCS(iGSI, strFwRelease, bFeatures, comm);
            }

            else if (Array.IndexOf(DeviceTk302.PrinterID, iGSI) != -1)
            {
                return new DeviceTk302(iGSI, strFwRelease, bFeatures, comm);
            }
            else if (Array.IndexOf(DeviceKpm180H.PrinterID, iGSI) != -1)
            {
                return new DeviceKpm180H(iGSI, strFwRelease, bFeatures, comm);
            }
            // Null when the GSI matches no family, so callers must check before use.
            return null;
        }

        /// <summary>
        /// Check if driver is supported by the application
        /// </summary>
        /// <param name="strDriverFound">Driver installed in the system</param>
        /// <returns>True if supported. False if not found</returns>
        public static bool IsDriverSupported(string strDriverFound)
        {
            // Exact, case-sensitive match against each family's driver name.
            if   (DeviceKpm300HSelectorUCS.DriverName == strDriverFound) return true;
            else if (DeviceTk302.DriverName == strDriverFound) return true;
            else if (DeviceKpm180H.DriverName == strDriverFound) return true;
            else return false;
        }

        /// <summary>
        /// Check if driver is last version to be supported for by the device
        /// </summary>
        /// <param name="strDriverFound">Driver installed in the system</param>
        /// <param name="strDriverLastVersion">Version of the installed driver</param>
        /// <returns>True if last version. False if not</returns>
        public static bool IsDriverLastVersion(string strDriverFound, string strDriverLastVersion)
        {
            // Builds the version from the digits before the first space and skips any other
            // character. For example, "1.04 build 7" gives 104 and an empty string gives 0. A null
            // string throws, and a long run of digits overflows int without an error.
            int iVer = 0;
            foreach (char chDigit in strDriverLastVersion)
            {
                if (chDigit == ' ')
                    break;

                if (chDigit >= '0' && chDigit <= '9')
                    iVer = iVer * 10 + (chDigit - '0');
            }
            // Each family is checked on its own. It passes when the parsed version is equal to or
            // above that family's DriverLastVersion, and an unknown driver name gives false.
            if (DeviceKpm300HSelectorUCS.DriverName == strDriverFound)
            {
                if (DeviceKpm300HSelectorUCS.DriverLastVersion <= iVer)
                    return true;
            }
            if (DeviceTk302.DriverName == strDriverFound)
            {
                if (DeviceTk302.DriverLastVersion <= iVer)
                    return true;
            }
            if (DeviceKpm180H.DriverName == strDriverFound)
            {
                if (DeviceKpm180H.DriverLastVersion <= iVer)
                    return true;
            }
            return false;
        }
        #endregion
    }
}
