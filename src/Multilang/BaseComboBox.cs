using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Starts true, so combo boxes are translated unless explicitly excluded.
	/// </summary>
	public class BaseComboBox : ComboBox, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
