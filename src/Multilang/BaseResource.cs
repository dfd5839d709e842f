using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	/// <summary>
	/// Translation flag of a translatable element; on until cleared.
	/// </summary>
	public class BaseResource
	{
		public bool Translatable { get; set; } = true;
	}

	/// <summary>
	/// Resource of one subject on a form: each entry maps a property name to the action that sets
	/// that property from its text.
	/// </summary>
	public class BaseResource<T> : BaseResource
	{
		protected Dictionary<string, Action<string>> Controls { get; } = new Dictionary<string, Action<string>>();

		protected BaseResource(Form form, ref T subject)
		{
		}
	}
}
