/*
 * Button whose Translatable flag, exposed through ITranslatable, starts out true.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public class BaseButton : Button, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
