using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    /// <summary>
    /// Tab control translated by default; set Translatable false to skip it.
    /// </summary>
    public class BaseTabControl : TabControl, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }
    }
}
