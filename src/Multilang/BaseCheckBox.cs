/*
 * Check box implementing ITranslatable; its Translatable flag is backed by a field starting true.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public class BaseCheckBox : CheckBox, ITranslatable
	{
		public BaseCheckBox()
		{
		}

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
