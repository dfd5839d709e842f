/*
 * Tab control implementing ITranslatable; Translatable simply reads and writes a private field
 * that starts as true.
 */
#region ====== Namespaces Referenced ======
using System.Windows.Forms;
#endregion

namespace RenraRix.Multilang
{
    public partial class BaseTabControl : TabControl, ITranslatable
    {
        private bool translatable = true;

        public bool Translatable
        {
            get { return translatable; }
            set { translatable = value; }
        }
    }
}
