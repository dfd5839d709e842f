/*
 * A Windows Forms radio button implementing ITranslatable, whose Translatable flag starts true on
 * construction.
 */
namespace RenraRix.Multilang {
	public class BaseRadioButton : System.Windows.Forms.RadioButton, ITranslatable {
		private bool translatable;

		public bool Translatable {
			get { return this.translatable; }
			set { this.translatable = value; }
		}

		public BaseRadioButton() {
			this.Translatable = true;
		}
	}
}
