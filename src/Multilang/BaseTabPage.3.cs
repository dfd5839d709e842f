using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    /// <summary>
    /// Tab page; clear Translatable to keep its text untranslated.
    /// </summary>
    public class BaseTabPage : TabPage, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }
    }
}
