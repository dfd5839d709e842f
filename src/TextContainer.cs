namespace RenraRix
{
	/// <summary>
	/// Text pass-through wrappers; the key arguments are never read.
	/// </summary>
	internal sealed class TextContainer
	{
		internal static string ႰႳ<TKey>(string text, TKey key1, int key2)
		{
			return text;
		}

		internal static TText ႫႭ<TText>(TText text, int key)
		{
			return text;
		}

		internal static TText ႩႥ<TText>(TText text, int key)
		{
			return text;
		}
	}
}
