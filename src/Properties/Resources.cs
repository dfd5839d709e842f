namespace RenraRix.Properties
{
	internal partial class Resources
	{
		#region hidden strings
		// The code hides its own strings behind these calls. These stand-ins decode nothing: each
		// returns its key as decimal text.
		internal static string Ⴈ(int iKey, int iArg1, int iArg2)
		{
			return iKey.ToString();
		}

		internal static string GetKey(int iKey, int iArg1, int iArg2)
		{
			return iKey.ToString();
		}
		#endregion
	}
}
