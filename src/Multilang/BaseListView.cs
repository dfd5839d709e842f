/*
 * List view implementing ITranslatable through a field-backed flag that starts as true.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public partial class BaseListView : ListView, ITranslatable
	{
		public bool Translatable
		{
			get
			{
				return this.translatable;
			}
			set
			{
				this.translatable = value;
			}
		}

		private bool translatable = true;
	}
}
