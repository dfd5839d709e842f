using System;
using System.Windows.Forms;

namespace RenraRix.Multilang
{
    /// <summary>
    /// List view; the field starting true makes translation opt-out.
    /// </summary>
    public class BaseListView : ListView, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }
    }
}
