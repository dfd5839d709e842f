/*
 * Group box implementing ITranslatable, with a field-backed Translatable flag that defaults to
 * true.
 */
using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    public class BaseGroupBox : GroupBox, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }
    }
}
