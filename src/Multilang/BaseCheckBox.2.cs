using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public partial class BaseCheckBox : CheckBox, ITranslatable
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

		/// <summary>
		/// Starts true, so every new check box is translated unless switched off.
		/// </summary>
		private bool translatable = true;

		/// <summary>
		/// Sets the control's text; the numeric arguments are never read.
		/// </summary>
		internal static void Ⴍ<TText, TControl>(TControl control, TText text, int key1, int key2) where TText : class where TControl : Control
		{
			control.Text = (string)(object)text;
		}
	}
}
