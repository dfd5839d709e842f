using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Tab controls default to true, so they are translated unless excluded.
	/// </summary>
	public class BaseTabControl : TabControl, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
