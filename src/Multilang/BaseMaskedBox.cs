using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Masked boxes default to translatable unless the flag is cleared.
	/// </summary>
	public class BaseMaskedBox : MaskedTextBox, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
