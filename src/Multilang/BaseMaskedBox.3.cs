using System;
using Microsoft.VisualBasic.PowerPacks;

namespace RenraRix.Multilang
{
    /// <summary>
    /// A Power Packs RectangleShape rather than a Windows Forms control, yet still translated by
    /// default.
    /// </summary>
    public class BaseMaskedBox : RectangleShape, ITranslatable
    {
        private Boolean translatable = true;

        public Boolean Translatable
        {
            get { return this.translatable; }
            set { this.translatable = value; }
        }
    }
}
