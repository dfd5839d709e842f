namespace RenraRix.Multilang
{
	/// <summary>
	/// Manager of the wizard buttons.
	/// </summary>
	internal sealed class ButtonsManager
	{
		/// <summary>
		/// Culture-sensitive text comparison; the char arguments are never read.
		/// </summary>
		internal static int Compare<TFirst, TSecond>(TFirst first, TSecond second, char key1, char key2) where TFirst : class where TSecond : class
		{
			return string.Compare((string)(object)first, (string)(object)second);
		}
	}
}
