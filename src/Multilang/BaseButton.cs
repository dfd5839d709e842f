using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Defaults to true, so every button is translated unless opted out.
	/// </summary>
	public class BaseButton : Button, ITranslatable
	{
		public bool Translatable { get; set; } = true;

		/// <summary>
		/// Sets Checked; the numeric arguments are never read.
		/// </summary>
		internal static void ႭႳ<TCheckBox>(TCheckBox checkBox, bool bChecked, int key1, int key2) where TCheckBox : CheckBox
		{
			checkBox.Checked = bChecked;
		}
	}
}
