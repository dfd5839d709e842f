namespace RenraRix.Multilang {
	public class BaseRadioButton : System.Windows.Forms.RadioButton, ITranslatable {
		private bool translatable;

		public bool Translatable {
			get { return this.translatable; }
			set { this.translatable = value; }
		}

		/// <summary>
		/// Invalidates the control; the other arguments are never read.
		/// </summary>
		internal static void ႠႭ<TControl>(TControl control, int key1, char key2) where TControl : System.Windows.Forms.Control {
			control.Invalidate();
		}

		public BaseRadioButton() {
			// Without this, the field's default false would mark the text as not to be translated.
			this.Translatable = true;
		}
	}
}
