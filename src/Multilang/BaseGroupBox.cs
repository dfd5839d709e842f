using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// The flag lives on the group box's resource, not the control.
	/// </summary>
	public class BaseGroupBox : GroupBox, ITranslatable
	{
		private BaseResource _resource;

		public bool Translatable
		{
			get
			{
				return _resource.Translatable;
			}
			set
			{
				_resource.Translatable = value;
			}
		}
	}
}
