using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// New check boxes start translatable; set the flag false to keep text.
	/// </summary>
	public class BaseCheckBox : CheckBox, ITranslatable
	{
		public bool Translatable
		{
			get;
			set;
		} = true;
	}
}
