using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    /// <summary>
    /// Group box whose texts are translated unless Translatable is set false.
    /// </summary>
    public partial class BaseGroupBox : GroupBox, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }

        /// <summary>
        /// Sets Enabled; the numeric arguments are never read.
        /// </summary>
        internal static void ႰႰ<TControl>(TControl control, bool enabled, int key1, int key2) where TControl : Control
        {
            control.Enabled = enabled;
        }

        /// <summary>
        /// Closes the form; the numeric arguments are never read.
        /// </summary>
        internal static void Ⴃ<TForm>(TForm form, int key1, int key2) where TForm : Form
        {
            form.Close();
        }
    }
}
