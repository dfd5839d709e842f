using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Translatable tab page.
	/// </summary>
	public partial class BaseTabPage : System.Windows.Forms.TabPage, ITranslatable
	{


		#region ITranslatable interface

		/// <summary>
		/// New tab pages are marked translatable unless a caller clears this.
		/// </summary>
		bool		translatable = true;

		/// <summary>
		/// Translatable property
		/// </summary>
		public bool Translatable {
			get { return translatable; }
			set { translatable = value; }
		}
		#endregion

		public BaseTabPage()
		{
		}
	}
}
