#region ====== Namespaces Referenced ======
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using Microsoft.Win32;
#endregion

namespace RenraRix
{
    /// <summary>
    /// Installed printers, read from the Windows printer configuration in the registry, and
    /// printing on them.
    /// </summary>
    public static class ManagePrinters
    {
        #region ====== Global Variables ======
        /// <summary>One subkey per installed printer</summary>
        private const string strPrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";
        /// <summary>One subkey per installed driver</summary>
        private const string strDriversKey = @"SYSTEM\CurrentControlSet\Control\Print\Environments\Windows x64\Drivers\Version-3";

        /// <summary>Printer attribute bits</summary>
        private const int iAttributeNetwork = 0x10;
        private const int iAttributeLocal = 0x40;

        /// <summary>Printer read by the last GetPrinterDriverInfo</summary>
        private static string _strPrinterName = string.Empty;
        private static string _strPortName = string.Empty;
        #endregion

        #region ====== Properties ======
        /// <summary>Folder of the driver files; a relative Driver value lives here</summary>
        private static string SpoolDriversFolder
        {
            get { return Path.Combine(Environment.SystemDirectory, "spool", "drivers", "x64", "3"); }
        }
        #endregion

        #region ====== Methods ======
        /// <summary>Names of the installed printers</summary>
        /// <param name="bLocal">Take the local printers</param>
        /// <param name="bNetwork">Take the network printers</param>
        /// <param name="bSupportedOnly">Take only the printers whose driver is supported</param>
        /// <returns>Printer names, empty when none</returns>
        public static List<string> ListInstalledPrinters(bool bLocal, bool bNetwork, bool bSupportedOnly)
        {
            List<string> strPrinters = new List<string>();

            using (RegistryKey printersKey = Registry.LocalMachine.OpenSubKey(strPrintersKey))
            {
                if (printersKey == null)
                    return strPrinters;

                // Key names are lowered on disk, so the name comes from the Name value.
                foreach (string strKey in printersKey.GetSubKeyNames())
                {
                    using (RegistryKey printerKey = printersKey.OpenSubKey(strKey))
                    {
                        string strName = printerKey.GetValue("Name") as string;
                        if (string.IsNullOrEmpty(strName))
                            continue;

                        int iAttributes = Convert.ToInt32(printerKey.GetValue("Attributes", 0));
                        bool bKind = (bLocal && (iAttributes & iAttributeLocal) != 0)
                                  || (bNetwork && (iAttributes & iAttributeNetwork) != 0);
                        if (!bKind)
                            continue;

                        string strDriver = printerKey.GetValue("Printer Driver") as string ?? string.Empty;
                        if (bSupportedOnly && !Device.IsDriverSupported(strDriver))
                            continue;

                        strPrinters.Add(strName);
                    }
                }
            }

            return strPrinters;
        }

        /// <summary>Driver name of an installed printer, empty when unknown</summary>
        public static string GetInstalledPrinterDriverName(string strPrinterName)
        {
            return GetPrinterValue(strPrinterName, "Printer Driver");
        }

        /// <summary>Port name of an installed printer, empty when unknown</summary>
        public static string GetInstalledPrinterPortName(string strPrinterName)
        {
            return GetPrinterValue(strPrinterName, "Port");
        }

        /// <summary>File version of a driver's file</summary>
        /// <param name="strDriverName">Installed driver name</param>
        /// <returns>The FileVersion, empty when the driver, its file or its version is missing</returns>
        public static string GetFileVersion(string strDriverName)
        {
            if (string.IsNullOrEmpty(strDriverName))
                return string.Empty;

            string strDriverFile;
            using (RegistryKey driverKey = Registry.LocalMachine.OpenSubKey(strDriversKey + @"\" + strDriverName))
            {
                if (driverKey == null)
                    return string.Empty;
                strDriverFile = driverKey.GetValue("Driver") as string;
            }
            if (string.IsNullOrEmpty(strDriverFile))
                return string.Empty;

            // An absolute Driver value is kept as is by Path.Combine.
            string strPath = Path.Combine(SpoolDriversFolder, strDriverFile);
            if (!File.Exists(strPath))
                return string.Empty;

            return FileVersionInfo.GetVersionInfo(strPath).FileVersion ?? string.Empty;
        }

        /// <summary>Driver, port and driver version of a printer, which is kept for GetDeviceInformation</summary>
        public static void GetPrinterDriverInfo(string strPrinterName, ref string strDriverName, ref string strPort, ref string strDriverVersion)
        {
            strDriverName = GetInstalledPrinterDriverName(strPrinterName);
            strPort = GetInstalledPrinterPortName(strPrinterName);
            strDriverVersion = GetFileVersion(strDriverName);

            _strPrinterName = strPrinterName;
            _strPortName = strPort;
        }

        /// <summary>Model, firmware release and notch status of the printer read by the last GetPrinterDriverInfo</summary>
        /// <param name="strModelName">Model name</param>
        /// <param name="strFwRelease">Firmware release</param>
        /// <param name="bNotchStatus">Notch status, null without a notch sensor</param>
        public static void GetDeviceInformation(ref string strModelName, ref string strFwRelease, ref bool? bNotchStatus)
        {
            Communication communication = new Communication();
            // Errors reach the caller; the printer is closed on every path.
            try
            {
                communication.OpenPrinter(_strPrinterName, _strPortName);
                bNotchStatus = communication.GetNotchCurrentStatus();
                strModelName = communication.device.ModelName;
                strFwRelease = communication.device.PrinterFwRelease;
            }
            finally
            {
                communication.ClosePrinter();
            }
        }

        /// <summary>Prints an image as one page, drawn at the page's width</summary>
        /// <param name="strPrinterName">Printer (print queue) name</param>
        /// <param name="image">Image to print</param>
        public static void PrintImageToRollPage(string strPrinterName, Image image)
        {
            using (PrintDocument document = new PrintDocument())
            {
                document.PrinterSettings.PrinterName = strPrinterName;
                document.PrintPage += delegate(object sender, PrintPageEventArgs e)
                {
                    int iWidth = e.PageBounds.Width;
                    int iHeight = image.Height * iWidth / image.Width;
                    e.Graphics.DrawImage(image, 0, 0, iWidth, iHeight);
                    e.HasMorePages = false;
                };
                document.Print();
            }
        }

        /// <summary>A value of an installed printer's key, empty when the printer or value is missing</summary>
        private static string GetPrinterValue(string strPrinterName, string strValueName)
        {
            using (RegistryKey printersKey = Registry.LocalMachine.OpenSubKey(strPrintersKey))
            {
                if (printersKey == null)
                    return string.Empty;

                foreach (string strKey in printersKey.GetSubKeyNames())
                {
                    using (RegistryKey printerKey = printersKey.OpenSubKey(strKey))
                    {
                        // Printer names compare without case, as in Windows.
                        if (string.Equals(printerKey.GetValue("Name") as string, strPrinterName, StringComparison.OrdinalIgnoreCase))
                            return printerKey.GetValue(strValueName) as string ?? string.Empty;
                    }
                }
            }

            return string.Empty;
        }
        #endregion

        #region ====== Nested Classes ======
        /// <summary>Operating system information</summary>
        public static class OSManager
        {
            /// <summary>Version of the operating system</summary>
            public static string GetSystemVersion()
            {
                return Environment.OSVersion.VersionString;
            }
        }
        #endregion
    }
}
