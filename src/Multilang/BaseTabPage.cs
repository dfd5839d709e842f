using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Each tab page starts translatable; clear the flag to opt out.
	/// </summary>
	public class BaseTabPage : TabPage, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
