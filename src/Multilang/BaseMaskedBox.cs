/*
 * Masked text box implementing ITranslatable; its constructor sets the flag true through the
 * property setter.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang {
	public partial class BaseMaskedBox : MaskedTextBox, ITranslatable {
		private bool translatable;

		public bool Translatable {
			get { return this.translatable; }
			set { this.translatable = value; }
		}

		public BaseMaskedBox() {
			this.Translatable = true;
		}
	}
}
