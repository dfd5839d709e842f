using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Grids default to translatable until the flag is cleared.
	/// </summary>
	public class BaseDataGridView : DataGridView, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
