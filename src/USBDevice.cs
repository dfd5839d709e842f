/*
 * Holds a device's symbolic link and two native handles, one for writing and one for reading. A
 * new instance starts with an empty link and zero handles; SetValues copies all three from another
 * instance.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32.SafeHandles;

namespace RenraRix
{
    /// <summary>
    /// Stores information about a USB Dev
    /// Store USB Dev Symbolic Name
    /// </summary>
    internal sealed class USBDevice
    {
        //Store USB Dev Symbolic Name
        private string _strSymbolicLink;

        /// <summary>
        /// IntPtr.Zero until assigned, so zero here means no handle has been set.
        /// </summary>
        private IntPtr _hWrite;
        private IntPtr _hRead;

        public string SymbolicLink
        {
            get { return _strSymbolicLink; }
            set { _strSymbolicLink = value; }
        }

        public IntPtr HWrite
        {
            get { return _hWrite; }
            set { _hWrite = value; }
        }

        public IntPtr HRead
        {
            get { return _hRead; }
            set { _hRead = value; }
        }

        public USBDevice()
        {
            this.SymbolicLink = "";
            this.HWrite = IntPtr.Zero;
            this.HRead = IntPtr.Zero;
        }

        /// <summary>
        /// Copies the handle values only, so both instances then hold the same handles; a null
        /// argument throws NullReferenceException.
        /// </summary>
        public void SetValues(USBDevice usbdev)
        {
            this.SymbolicLink = usbdev.SymbolicLink;
            this.HWrite = usbdev.HWrite;
            this.HRead = usbdev.HRead;
        }
    }
}
