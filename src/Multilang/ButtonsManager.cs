namespace RenraRix.Multilang
{
	/// <summary>
	/// Manager of the wizard buttons.
	/// </summary>
	internal sealed class ButtonsManager
	{
	}
}
