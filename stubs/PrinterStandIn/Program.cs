// Stand-in for a ticket printer and for its installation by the Windows spooler: registers the
// printer in the registry as the spooler would, adds a CUPS queue of the same name, makes a
// pseudo-terminal with socat (the COM port or USB device link) and answers on it as the firmware
// of the chosen family.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace PrinterStandIn
{
	internal static class Program
	{
		private const string PRINT_KEY = @"SYSTEM\CurrentControlSet\Control\Print";
		private const string PRINTERS_KEY = PRINT_KEY + @"\Printers";
		private const string DRIVERS_KEY = PRINT_KEY + @"\Environments\Windows x64\Drivers\Version-3";
		private const string USBPRINT_GUID = "{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
		private const string USBPRINT_KEY = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\" + USBPRINT_GUID;
		/// <summary>Location value that marks the printers installed by this program.</summary>
		private const string LOCATION = "PrinterStandIn";

		private const string USAGE =
@"Stand-in printer: installs a printer as the Windows spooler would, then answers as its firmware.
  mono PrinterStandIn.exe install [options]   install and answer until stopped (Ctrl-C, kill)
  mono PrinterStandIn.exe remove NAME         uninstall a printer (registry, CUPS queue)
  mono PrinterStandIn.exe clear               uninstall every printer installed by it
  --name NAME           printer and CUPS queue name (StandInPrinter)
  --model MODEL         kpm180h (GSI 520), tk302 (GSI 0x75), kpm300h (0x75 with selector) (tk302)
  --usb                 USB device on port USB001 instead of a COM port
  --port PORT           spooler port (COM3:, USB001 with --usb), e.g. LPT1:
  --dir DIR             folder of the COM link and of the driver file (current folder)
  --fw TEXT             firmware release, four characters (1.00)
  --status HEX          status bits always set, e.g. 0x200 cover open, 1 busy (0)
  --driver NAME         driver name (the family's DriverName in RenraRix.exe)
  --driver-version VER  FileVersion of the driver file (1.27; 1.00 is out of date)
  --mute                never answer";

		private static readonly Dictionary<string, string> dFamilies = new Dictionary<string, string>
			{ { "kpm180h", "DeviceKpm180H" }, { "tk302", "DeviceTk302" }, { "kpm300h", "DeviceKpm300HSelectorUCS" } };

		private static int Main(string[] args)
		{
			Dictionary<string, string> dOptions = new Dictionary<string, string>();
			for (int i = 1; i < args.Length; i++)
			{
				if (!args[i].StartsWith("--"))
					dOptions[""] = args[i];
				else if (args[i] == "--usb" || args[i] == "--mute")
					dOptions[args[i].Substring(2)] = "";
				else if (i + 1 < args.Length)
					dOptions[args[i].Substring(2)] = args[++i];
			}
			Func<string, string, string> Option = (strName, strDefault) => dOptions.ContainsKey(strName) ? dOptions[strName] : strDefault;

			string strModel = Option("model", "tk302");
			string strCommand = args.Length > 0 ? args[0] : "";
			if (strCommand == "remove" && dOptions.ContainsKey("") || strCommand == "clear")
			{
				Remove(Option("", null));
				return 0;
			}
			if (strCommand != "install" || !dFamilies.ContainsKey(strModel))
			{
				Console.WriteLine(USAGE);
				return 2;
			}

			string strPrinter = Option("name", "StandInPrinter");
			bool bUsb = dOptions.ContainsKey("usb");
			string strPort = Option("port", bUsb ? "USB001" : "COM3:");
			string strDir = Path.GetFullPath(Option("dir", "."));
			// The driver name that the wizard checks is a static field of the family's class.
			string strDriver = Option("driver", null) ?? (string)Type.GetType("RenraRix." + dFamilies[strModel] + ", RenraRix", true)
																	.GetField("DriverName").GetValue(null);
			string strDriverFile = MakeDriverFile(strDir, Option("driver-version", "1.27"));
			string strLink = Path.Combine(strDir, bUsb ? strPrinter + ".usb" : strPort.TrimEnd(':'));

			Remove(strPrinter);
			using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(PRINTERS_KEY + @"\" + strPrinter))
			{
				rk.SetValue("Name", strPrinter);
				rk.SetValue("Port", strPort);
				rk.SetValue("Printer Driver", strDriver);
				rk.SetValue("Attributes", 0x40, RegistryValueKind.DWord);	// local
				rk.SetValue("Location", LOCATION);
			}
			using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(DRIVERS_KEY + @"\" + strDriver))
				rk.SetValue("Driver", strDriverFile);
			if (bUsb)
			{
				using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(UsbDeviceKey(strPrinter) + @"\#"))
					rk.SetValue("SymbolicLink", strLink);
				using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(UsbDeviceKey(strPrinter) + @"\#\Device Parameters"))
				{
					rk.SetValue("Base Name", "USB");
					rk.SetValue("Port Number", 1, RegistryValueKind.DWord);
				}
			}
			Console.WriteLine("installed " + strPrinter + ": port " + strPort + ", driver " + strDriver + " (" + strDriverFile + ")");

			string strError = Run("lpadmin", "-p \"" + strPrinter + "\" -E -v file:///dev/null");
			if (null != strError)
				Console.WriteLine("CUPS queue not added (is cupsd running?): " + strError);

			return new Firmware(strModel, bUsb, Option("fw", "1.00"), Convert.ToInt64(Option("status", "0"), 16),
								dOptions.ContainsKey("mute")).Serve(strLink);
		}

		/// <summary>
		/// Removes a printer (with null, every printer installed here), its USB entry and its
		/// queue. Drivers stay installed, as in Windows.
		/// </summary>
		private static void Remove(string strPrinter)
		{
			using (RegistryKey rkPrinters = Registry.LocalMachine.CreateSubKey(PRINTERS_KEY))
			{
				foreach (string strKey in rkPrinters.GetSubKeyNames())
				{
					string strName;
					using (RegistryKey rk = rkPrinters.OpenSubKey(strKey))
					{
						strName = rk.GetValue("Name") as string;
						if (null == strPrinter ? rk.GetValue("Location") as string != LOCATION
											   : !string.Equals(strName, strPrinter, StringComparison.OrdinalIgnoreCase))
							continue;
					}
					rkPrinters.DeleteSubKeyTree(strKey);
					Registry.LocalMachine.DeleteSubKeyTree(UsbDeviceKey(strName), false);
					Run("lpadmin", "-x \"" + strName + "\"");
					Console.WriteLine("removed " + strName);
				}
			}
		}

		private static string UsbDeviceKey(string strName)
		{
			return USBPRINT_KEY + @"\##?#USB#STANDIN#" + strName + "#" + USBPRINT_GUID;
		}

		/// <summary>Makes (once per version) the driver file: an empty assembly of that FileVersion.</summary>
		private static string MakeDriverFile(string strDir, string strVersion)
		{
			string strFile = "standin-driver-" + strVersion + ".dll";
			if (File.Exists(Path.Combine(strDir, strFile)))
				return Path.Combine(strDir, strFile);

			AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(
				new AssemblyName(Path.GetFileNameWithoutExtension(strFile)), AssemblyBuilderAccess.Save, strDir);
			ab.SetCustomAttribute(new CustomAttributeBuilder(
				typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { strVersion }));
			ab.DefineVersionInfoResource();
			ab.DefineDynamicModule(strFile, strFile);
			ab.Save(strFile);
			return Path.Combine(strDir, strFile);
		}

		/// <summary>Runs a command: null when it succeeds, else its error text.</summary>
		private static string Run(string strFile, string strArguments)
		{
			ProcessStartInfo psi = new ProcessStartInfo(strFile, strArguments);
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			try
			{
				using (Process p = Process.Start(psi))
				{
					string strError = p.StandardError.ReadToEnd().Trim();
					p.WaitForExit();
					return 0 == p.ExitCode ? null : strError;
				}
			}
			catch (Win32Exception ex)
			{
				return strFile + ": " + ex.Message;
			}
		}
	}

	/// <summary>The printer's firmware: answers the commands it receives and keeps what they set.</summary>
	internal sealed class Firmware
	{
		private sealed class Command { public string Name; public byte[] Prefix; public int Length; public Func<byte[], byte[]> Reply; }

		private readonly List<Command> lCommands = new List<Command>();
		private readonly bool bMute;
		private byte bNotch = (byte)'0';
		private byte bThreshold = (byte)'7';
		private DateTime dtMotorOffAt = DateTime.MinValue;

		public Firmware(string strModel, bool bUsb, string strFwRelease, long lStatus, bool bMuteFirmware)
		{
			int iGSI = strModel == "kpm180h" ? 520 : 0x75;
			// Count of following bytes, interfaces, sensors (paper, notch), mechanism (cutter, and
			// the selector 0x40 for kpm300h), add-ins, software, description.
			byte[] bFeatures = { 0x06, (byte)(bUsb ? 0x02 : 0x01), 0x03, (byte)(strModel == "kpm300h" ? 0x41 : 0x01), 0, 0, 0 };
			bMute = bMuteFirmware;

			Add("CAN", 1, null, 0x18);
			Add("ESC/POS mode for SV", 8, null, 0x1C, 0x3C, 0x45, 0x50, 0x4F, 0x53, 0x3E, 0x18);
			// The one-byte query cannot carry a GSI above 255: no answer then.
			Add("get GSI", 3, b => iGSI <= 0xFF ? new[] { (byte)iGSI } : null, 0x1D, 0x49, 0x01);
			Add("get GSI (two bytes)", 3, b => new[] { (byte)(iGSI >> 8), (byte)iGSI }, 0x1D, 0x49, 0xFF);
			Add("get firmware release", 3, b => Encoding.ASCII.GetBytes(strFwRelease.PadRight(4).Substring(0, 4)), 0x1D, 0x49, 0x03);
			Add("get features", 5, b => bFeatures, 0x1C, 0xDD, 0x01, 0xFF, 0x00);
			// Two header bytes, then the status bits little-endian; the motor runs for a moment
			// after autosetting or characterization.
			Add("get status", 3, b =>
			{
				long lBits = lStatus | (DateTime.Now < dtMotorOffAt ? 0x800L : 0L);
				return new[] { (byte)0x10, (byte)0x0F, (byte)lBits, (byte)(lBits >> 8), (byte)(lBits >> 16), (byte)(lBits >> 24) };
			}, 0x10, 0x04, 0x14);
			Add("get notch", 5, b => new[] { bNotch, (byte)'N', (byte)'e', (byte)'n' }, 0x1C, 0xDD, 0x01, 0x3E, 0x00);
			Add("set notch", 6, b => { bNotch = (byte)('0' + b[5]); return new byte[] { 0x06 }; }, 0x1C, 0xDD, 0x01, 0xAE, 0x01);
			Add("get threshold", 5, b => new[] { bThreshold, (byte)'N', (byte)'t', (byte)'h' }, 0x1C, 0xDD, 0x01, 0x40, 0x00);
			Add("set threshold", 6, b => { bThreshold = (byte)(0x30 | (b[5] & 0xF)); return new byte[] { 0x06 }; }, 0x1C, 0xDD, 0x01, 0x42, 0x01);
			Add("notch autosetting", 5, b => { dtMotorOffAt = DateTime.Now.AddMilliseconds(500); return null; }, 0x1D, 0xFF, 0x6F, 0x30, 0xBB);
			Add("notch characterization", 5, b => { dtMotorOffAt = DateTime.Now.AddMilliseconds(500); return null; }, 0x1D, 0xFF, 0x70, 0x30, 0xBC);
			Add("selector close", 3, null, 0x1D, 0x70, 0x6F);
			Add("line feed", 1, null, 0x0A);
			Add("cut", 2, null, 0x1B, 0x69);
			Add("EEPROM write: ESC/POS mode", 6, null, 0x1D, 0xFF, 0x12, 0x31, 0x00, 0x5F);
		}

		private void Add(string strName, int iLength, Func<byte[], byte[]> reply, params byte[] bPrefix)
		{
			lCommands.Add(new Command { Name = strName, Prefix = bPrefix, Length = iLength, Reply = reply });
		}

		/// <summary>
		/// Makes the port with socat (a pseudo-terminal at strLink, relayed to this program's pipes,
		/// so socat ends with it), then prints and answers the commands until stopped. Commands
		/// may come split or joined: an incomplete one waits for more bytes, a byte that starts
		/// none is skipped.
		/// </summary>
		public int Serve(string strLink)
		{
			ProcessStartInfo psi = new ProcessStartInfo("socat", "\"pty,rawer,link=" + strLink + "\" STDIO");
			psi.UseShellExecute = false;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			Process socat = Process.Start(psi);
			for (int i = 0; i < 100 && !File.Exists(strLink) && !socat.HasExited; i++)
				Thread.Sleep(50);
			if (!File.Exists(strLink))
			{
				Console.WriteLine("socat made no port " + strLink);
				return 1;
			}
			Console.WriteLine("ready: " + strLink);

			Stream sToPort = socat.StandardInput.BaseStream;
			List<byte> lReceived = new List<byte>();
			// More than the pipe stream's buffer, so that each read returns all it takes.
			byte[] bChunk = new byte[65536];
			int iCount;
			while ((iCount = socat.StandardOutput.BaseStream.Read(bChunk, 0, bChunk.Length)) > 0)
			{
				lReceived.AddRange(bChunk.Take(iCount));
				while (lReceived.Count > 0)
				{
					Command cmdFound = null;
					bool bPartial = false;
					foreach (Command cmd in lCommands)
					{
						int iMatch = 0;
						while (iMatch < cmd.Prefix.Length && iMatch < lReceived.Count && lReceived[iMatch] == cmd.Prefix[iMatch])
							iMatch++;
						if (iMatch == cmd.Prefix.Length && lReceived.Count >= cmd.Length)
						{
							cmdFound = cmd;
							break;
						}
						bPartial |= iMatch == cmd.Prefix.Length || iMatch == lReceived.Count;
					}
					if (null == cmdFound && bPartial)
						break;

					int iLength = null == cmdFound ? 1 : cmdFound.Length;
					// A run of line feeds is shown as one command.
					while (0x0A == lReceived[0] && iLength < lReceived.Count && 0x0A == lReceived[iLength])
						iLength++;
					byte[] bCommand = lReceived.GetRange(0, iLength).ToArray();
					lReceived.RemoveRange(0, iLength);
					Console.WriteLine((null == cmdFound ? "unknown" : cmdFound.Name) + ": " + BitConverter.ToString(bCommand).Replace('-', ' '));

					byte[] bReply = null == cmdFound || null == cmdFound.Reply ? null : cmdFound.Reply(bCommand);
					if (null != bReply && !bMute)
					{
						sToPort.Write(bReply, 0, bReply.Length);
						sToPort.Flush();
					}
				}
			}
			return 0;
		}
	}
}
