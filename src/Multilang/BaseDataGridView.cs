using System.Windows.Forms;
using System.ComponentModel;

namespace RenraRix.Multilang
{
    /// <summary>
    /// A <see cref="DataGridView"/> object supporting a culture-aware multilanguage user interface
    /// </summary>
    public partial class BaseDataGridView : DataGridView, ITranslatable
    {
        /// <summary>
        /// <b>True</b> if content should be translated, <b>false</b> otherwise
        /// </summary>
        [DefaultValue(true), Category("Behavior")]
        public bool Translatable { get { return translatable; } set { translatable = value; } }
        /// <summary>
        /// Kept equal to DefaultValue(true), so the designer treats true as unchanged and skips
        /// serializing it.
        /// </summary>
        private bool translatable = true;
    }

}
