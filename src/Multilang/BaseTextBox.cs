using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Text boxes default to translatable until the flag is set false.
	/// </summary>
	public class BaseTextBox : TextBox, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
