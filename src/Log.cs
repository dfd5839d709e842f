using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace RenraRix
{
	/// <summary>
	/// Log file beside the executable. A line is written only when its level is within the
	/// verbosity; verbosity 0 writes nothing.
	/// </summary>
	public static class Log
	{
		#region variables
		public const string MSG_IN = "IN";
		public const string MSG_OUT_OK = "OUT OK";
		public const string MSG_OUT = "OUT {0}";
		public const string MSG_HEXDATA = "DATA {0}";
		public const string MSG_MOTORSTOP = "Motor stopped";

		/// <summary>
		/// Highest level that is written, set from the command line
		/// </summary>
		public static byte BLogVerbosity = 0;

		private static readonly object syncLock = new object();
		#endregion

		#region public methods
		/// <summary>
		/// Name of the calling method as Class.Method
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string MFNAMECLASS()
		{
			var method = new StackFrame(1).GetMethod();
			return method.DeclaringType.Name + "." + method.Name;
		}

		public static void Write(string strWhere, int iLevel, string strText)
		{
			if (iLevel > BLogVerbosity)
				return;

			lock (syncLock)
			{
				File.AppendAllText(Path.Combine(GenericFunctions.GetCurrentPath(), "RenraRix.log"),
								   string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}{4}", DateTime.Now, iLevel, strWhere, strText, Environment.NewLine));
			}
		}

		public static void Write(string strWhere, int iLevel, object oValue)
		{
			Write(strWhere, iLevel, Convert.ToString(oValue));
		}

		/// <summary>
		/// The bytes go in the format's {0} as log text: printables as they are, others as %XX
		/// </summary>
		public static void Write(string strWhere, int iLevel, string strFormat, byte[] bData)
		{
			if (iLevel > BLogVerbosity)
				return;

			Write(strWhere, iLevel, string.Format(strFormat, GenericFunctions.ConvertBufferToLogString(bData)));
		}

		/// <summary>
		/// Error line
		/// </summary>
		public static void WriteE(string strWhere, int iLevel, string strText)
		{
			Write(strWhere, iLevel, "ERROR " + strText);
		}

		public static void LOGMSG(string strWhere, Const.LogLevel level, string strText)
		{
			Write(strWhere, (int)level, strText);
		}
		#endregion
	}
}
