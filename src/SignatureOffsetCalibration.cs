namespace RenraRix
{
	/// <summary>
	/// Text pass-through wrapper; the key argument is never read.
	/// </summary>
	internal sealed class SignatureOffsetCalibration
	{
		internal static TText ႡႲ<TText>(TText text, int key)
		{
			return text;
		}
	}
}
