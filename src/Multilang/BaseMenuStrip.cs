using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public class BaseMenuStrip : MenuStrip, ITranslatable
	{
		/// <summary>
		/// Defaults to true, so menu texts are translated unless switched off.
		/// </summary>
		private bool translatable = true;
		
		public bool Translatable
		{
			get { return translatable; }
			set { translatable = value; }
		}
		
		public BaseMenuStrip()
		{
		}
	}
}
