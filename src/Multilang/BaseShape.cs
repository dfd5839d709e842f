/*
 * PowerPacks shape exposing an ITranslatable flag that defaults to true.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic.PowerPacks;

namespace RenraRix.Multilang
{
	public class BaseShape : Shape, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
