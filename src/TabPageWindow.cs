/*
 * Pairs an integer ID with a Windows Forms TabPage; both values stay settable after construction.
 */
using System;

using System.Security.Principal;
using System.Management;

using System.Windows.Forms;

namespace RenraRix
{
    public class TabPageWindow
    {
        private Int32 _TabPageID;
        private TabPage _TabPageObj;

        public Int32 TabPageID
        {
            get { return this._TabPageID; }
            set { this._TabPageID = value; }
        }

        public TabPage TabPageObj
        {
            get { return this._TabPageObj; }
            set { this._TabPageObj = value; }
        }

        /// <summary>
        /// Stores both values through the public properties, with no check on the ID's range or on
        /// a null tab page.
        /// </summary>
        public TabPageWindow(Int32 tabPageID, TabPage tabPageObj)
        {
            this.TabPageID = tabPageID;
            this.TabPageObj = tabPageObj;
        }
    }
}
