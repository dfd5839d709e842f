/*
 * Form whose Translatable flag lives in its resource object, which must be assigned before the
 * flag is read or written.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public partial class BaseForm : Form, ITranslatable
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
