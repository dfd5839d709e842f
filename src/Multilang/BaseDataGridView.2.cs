using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    /// <summary>
    /// Data grid view, translated unless Translatable is turned off.
    /// </summary>
    public class BaseDataGridView : DataGridView, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }
    }
}
