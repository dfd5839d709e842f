/*
 * Base control classes that add behaviour to standard WinForms controls. They include a recursive
 * walk over a form's control tree and a Format alias for the mask of a masked text box. There is a
 * grid whose RowCount leaves out a row being added, and a list view that copies an item's text
 * into a matching text box before label editing. The tab control draws its own headers.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;


namespace RenraRix.Multilang
{
    public partial class BaseForm : Form
    {
        /// <summary>
        /// Recurses into each child's Controls before handling ctlcol itself, so the deepest
        /// collections are reached first. The reflection call is made only for read-only
        /// collections.
        /// </summary>
        private void runAllCall(Control.ControlCollection ctlcol)
        {
            foreach (Control item in ctlcol)
            {
                runAllCall(item.Controls);
            }

            if (ctlcol.IsReadOnly) ctlcol.GetType().InvokeMember("SetChildIndex", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance, null, ctlcol, null);
        }

    }

    public partial class BaseMaskedBox : MaskedTextBox
    {
        /// <summary>
        /// Reads and writes Mask directly, so the two properties always hold the same value.
        /// </summary>
        public string Format
        {
            get
            {
                return this.Mask;
            }
            set
            {
                this.Mask = value;
            }
        }
    }

    public partial class BaseDataGridView : DataGridView
    {
        /// <summary>
        /// Public string fields for the grid's new-row text, menu captions and paste error text,
        /// set here to their English defaults.
        /// </summary>
        public string NewRowText = ""; // text in bottom row
        public string MenuStringAdd = "Add";
        public string MenuStringClear = "Clear";
        public string MenuStringDelete = "Delete";
        public string MenuStringCopy = "Copy";
        public string MenuStringPaste = "Paste";
        public string MenuStringMoveUp = "Move up";
        public string MenuStringMoveDown = "Move down";
        public string PasteErrorString = "There are more columns in the clipboard than this grid";

        public new int RowCount
        {
            get
            {
                // Reads DataGridView's private _newRowAdding flag and drops that row from the
                // count. For example, 5 rows with a row being added give 4. Because the property
                // is declared with new, only calls through a BaseDataGridView reference see this
                // count.
                return ((bool)typeof(DataGridView).InvokeMember("_newRowAdding", BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Instance, null, this, null)) ? base.Rows.Count - 1 : base.Rows.Count;
            }
        }
    }

    public partial class BaseListView : ListView
    {
        public string InputBoxCaption = "";

        public BaseListView() : base()
        {
            if (this.DesignMode) return;
            this.LabelEdit = true;
        }

        protected override void OnBeforeLabelEdit(LabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            // Searches only the parent's direct children for a control named oldValue_<hash of
            // InputBoxCaption>_<item index>_lvi. For item 3 the name ends in _3_lvi.
            Control[] ctls = this.Parent.Controls.Find(String.Format("oldValue_{0}_{1}_lvi", this.InputBoxCaption.GetHashCode(), e.Item), false);

            // A match must be a TextBox, since it is cast without a check. It receives the item's
            // text as it was before the edit.
            if (ctls.Length == 1)
            {
                ((TextBox)ctls[0]).Clear();
                ((TextBox)ctls[0]).Text = this.Items[e.Item].Text;
            }
        }
    }

    public partial class BaseTabControl : TabControl
    {
        public BaseTabControl() : base()
        {
            if (this.DesignMode) return;
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            // Owner drawing requires a DrawItem handler. Move and Resize repaint the tab headers.
            this.DrawItem += new DrawItemEventHandler(this.OnDrawItem);
            this.Move += new EventHandler(this.DoDraw);
            this.Resize += new EventHandler(this.DoDraw);
        }

        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Draws the tab's text in the tab's own bounds, font and foreground colour on the
            // background drawn just before it.
            TextRenderer.DrawText(e.Graphics, this.TabPages[e.Index].Text, e.Font, e.Bounds, e.ForeColor);
        }

        private void DoDraw(object sender, EventArgs e)
        {
            // Invalidates each tab header rectangle, from the last tab to the first, so every
            // header is redrawn.
            for (int n = TabCount - 1; n >= 0; n--)
            {
                this.Invalidate(this.GetTabRect(n));
            }
        }
    }

    public partial class BaseTabPage : TabPage
    {
        public string Tag2String;
    }
}
