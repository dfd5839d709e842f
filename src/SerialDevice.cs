/*
 * Holds a device's symbolic-link string and native handle as a mutable pair, which SetValues
 * copies from another instance.
 */
using System;

namespace RenraRix
{
	internal sealed class SerialDevice
	{
		private string _strSymbolicLink;
		private IntPtr _hDevice;

		static SerialDevice()
		{
			WaitOperation.Ⴈ();
		}

		public SerialDevice()
		{
			SymbolicLink = MainForm.Ⴅ(null, 3, 887126411);
			// The handle starts as IntPtr.Zero until a caller assigns one.
			Hdevice = IntPtr.Zero;
		}

		public string SymbolicLink
		{
			get
			{
				return this._strSymbolicLink;
			}
			set
			{
				this._strSymbolicLink = value;
			}
		}

		public IntPtr Hdevice
		{
			get
			{
				return this._hDevice;
			}
			set
			{
				this._hDevice = value;
			}
		}

		/// <summary>
		/// Both instances then hold the same handle value; a null argument throws.
		/// </summary>
		public void SetValues(SerialDevice serialdev)
		{
			this.SymbolicLink = serialdev.SymbolicLink;
			this.Hdevice = serialdev.Hdevice;
		}
	}
}
