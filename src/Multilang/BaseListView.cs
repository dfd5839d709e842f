using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// List views start translatable; clear the flag to keep text fixed.
	/// </summary>
	public class BaseListView : ListView, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
