using System;

namespace RenraRix
{
	internal sealed class SerialDevice
	{
		private string ca;
		private IntPtr cb;

		static SerialDevice()
		{
			WaitOperation.Ⴈ();
		}

		public SerialDevice()
		{
			SymbolicLink = MainForm.Ⴅ(null, 3, 887126411);
			// Stays zero until a handle is assigned.
			Hdevice = IntPtr.Zero;
		}

		public string SymbolicLink
		{
			get
			{
				return this.ca;
			}
			set
			{
				this.ca = value;
			}
		}

		public IntPtr Hdevice
		{
			get
			{
				return this.cb;
			}
			set
			{
				this.cb = value;
			}
		}

		/// <summary>
		/// Afterward both records hold the same handle value; a null argument throws
		/// NullReferenceException.
		/// </summary>
		public void SetValues(SerialDevice usbdev)
		{
			this.SymbolicLink = usbdev.SymbolicLink;
			this.Hdevice = usbdev.Hdevice;
		}
	}
}
