using System;

namespace RenraRix
{
	/// <summary>
	/// Wizard custom exception
	/// </summary>
	public class WizException : Exception
	{
		/// <summary>
		/// Error code enumerator
		/// </summary>
		public enum WizError
		{
			/// <summary>
			/// ERR_NO is the default of cErrorCode, so constructors that take no code report it.
			/// </summary>
			ERR_NO							=0,
			ERR_INITCOMMUNICATION,
			ERR_DEVICECOMMUNICATION,
		}
		
		/// <summary>
		/// Error code private variable
		/// </summary>
		WizError cErrorCode;
		
		/// <summary>
		/// error code property
		/// </summary>
		public WizError CErrorCode {
			get { return cErrorCode; }
		}

		/// <summary>
		/// Left empty only by the parameterless constructor; every other constructor sets it.
		/// </summary>
		string strErrorDescription = "";

		/// <summary>
		/// Error Description property
		/// </summary>
		public string ErrorDescription {
			get { return strErrorDescription; }
		}

		public WizException() {
			 // Unlike the coded constructors, these log the exception object itself rather than
			 // code and description.
			 Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, this);
		}
		
		public WizException(string message) : base(message) {
			strErrorDescription = "Undefined error";

			Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, this);
		}

		public WizException(string message, Exception inner) : base(message, inner) {
			strErrorDescription = "Undefined error";

			Log.Write(Log.MFNAMECLASS(), (int)Const.LogLevel.LOGLEVEL_INFO, this);
		}

		public WizException(string message, Exception inner, WizError ceError) : base(message, inner)
		{
			strErrorDescription = "Undefined error";

			cErrorCode = ceError;

			// Overwrites "Undefined error", so ErrorDescription equals the message.
			strErrorDescription = message;

			Log.WriteE(Log.MFNAMECLASS(), 1, "CErrorCode= " + ceError + "| ErrorDescription= " + strErrorDescription);

		}

		/// <summary>
		/// Constructor for cumstom exception
		/// </summary>
		/// <param name="ceError"></param>
		public WizException(WizError ceError)
		{
			strErrorDescription = "Undefined error";
					
			// Derived from the enum name, e.g. ERR_DEVICECOMMUNICATION gives
			// "WizException_ERR_DEVICECOMMUNICATION".
			strErrorDescription = "WizException_" + ceError;
			
			cErrorCode = ceError;

			Log.WriteE(Log.MFNAMECLASS(), 1, String.Format("CErrorCode= {0}| ErrorDescription= {1}",ceError, strErrorDescription));
		}

		/// <summary>
		/// Constructor for cumstom exception
		/// </summary>
		/// <param name="ceError"></param>
		public WizException(WizException.WizError ceError, string strErr)
		{
			strErrorDescription = "Undefined error";
					
			// Used as given, so a null strErr leaves ErrorDescription null.
			strErrorDescription = strErr;			
			cErrorCode = ceError;

			Log.WriteE(Log.MFNAMECLASS(), 1, "CErrorCode= " + ceError + "| ErrorDescription= " + strErrorDescription);
		}

		/// <summary>
		/// Other constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected WizException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			strErrorDescription = "Undefined error";
		}
	}
}
