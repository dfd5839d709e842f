/*
 * Combo box implementing ITranslatable; the backing field is set to true in the constructor rather
 * than at its declaration.
 */
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    public class BaseComboBox : ComboBox, ITranslatable
    {
        private bool translatable;

        public bool Translatable { get { return translatable; } set { translatable = value; } }
    
        public BaseComboBox() : base()
        {
            translatable = true;
        }
    }
}
