using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// The label forwards its flag to the resource that holds it.
	/// </summary>
	public class BaseLabel : Label, ITranslatable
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
