/*
 * Dialog resource base that registers an AutoScaleMode setter for the subject control.
 */
using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
	public abstract class BaseDialogResource<T> : BaseResource<T> where T : ContainerControl
	{
		protected BaseDialogResource(Form form, ref T subject) : base(form, ref subject)
		{
			T target = subject;
			base.Controls.Add("AutoScaleMode", delegate (string? input)
			{
				// Bad input becomes None, and masking Dpi off turns Dpi into None and Inherit into
				// Font.
				target.AutoScaleMode = (((Enum.TryParse<AutoScaleMode>(input, out var result) && (int)result < 4) ? result : AutoScaleMode.None) & ~AutoScaleMode.Dpi);
			});
		}
	}
}
