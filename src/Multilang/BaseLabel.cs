/*
 * Label implementing ITranslatable; the Translatable flag is stored in a field initialised to
 * true.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public class BaseLabel : Label, ITranslatable
	{
		public BaseLabel()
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
