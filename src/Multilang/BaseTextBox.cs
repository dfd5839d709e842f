#region

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

namespace RenraRix.Multilang
{
    /// <summary>
    ///     In order to automatically manage your locals settings
    ///     This TextBox must be  used  instead of inherited  Standard Control
    /// </summary>
    public class BaseTextBox : TextBox, ITranslatable
    {
        // Hide caret wrapper
        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        /// <summary>
        ///     Indicates whether this control should process (or not) multilang treatments.
        /// </summary>
        public bool Translatable { get; set; }

        /// <summary>
        ///     Constructor
        /// </summary>
        public BaseTextBox()
        {
            this.Translatable = true;
            // The caret reappears each time the box gains focus, so it is hidden again on every
            // GotFocus rather than once.
            this.GotFocus += this.TextBoxGotFocus;
            // Tab navigation skips this box.
            this.TabStop = false;
        }

        /// <summary>
        ///     This event handler hide the caret when a TextBox get the focus
        /// </summary>
        private void TextBoxGotFocus(object sender, EventArgs args)
        {
            // Handle already exists here because the control has just received focus.
            HideCaret(this.Handle);
        }
    }
}
