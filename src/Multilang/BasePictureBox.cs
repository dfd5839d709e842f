/*
 * Picture box exposing an ITranslatable flag that defaults to true.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public class BasePictureBox : PictureBox, ITranslatable
	{
		public bool Translatable { get; set; } = true;
	}
}
