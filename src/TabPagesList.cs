using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenraRix
{
    public class TabPagesList
    {
        #region public methods
        /// <summary>
        /// Call order sets the step order used by GetTabPos, IsTheFirst and IsTheLast; duplicate
        /// IDs are not rejected.
        /// </summary>
        public void Add(Const.WIZARDSTEP tabPageID, TabPage tabPageObj)
        {
            ListTabPageWindow.Add (new TabPageWindow(( int)tabPageID,tabPageObj));
        }
        /// <summary>
        /// Remove all listed TabPages from the TabControl
        /// </summary>
        /// <param name="tControl"></param>
        public void RemoveAllTabFromTabControl(TabControl tControl)
        {
            
            foreach (TabPageWindow tabPage in ListTabPageWindow)
            {
                if (tControl.TabPages.Contains(tabPage.TabPageObj)) {
                    tControl.TabPages.Remove(tabPage.TabPageObj);
                
                }
            }
        }
        public void RemoveAllTabFromTabControlEccept(TabControl tControl, TabPage tabPageObj)
        {

            foreach (TabPageWindow tabPage in ListTabPageWindow)
            {
                // Reference comparison, so only this exact page object stays in the control.
                if (tabPage.TabPageObj == tabPageObj) continue;

                if (tControl.TabPages.Contains(tabPage.TabPageObj))
                {
                    tControl.TabPages.Remove(tabPage.TabPageObj);

                }
            }
        }
        /// <summary>
        /// Get by TabPage ID
        /// </summary>
        /// <param name="itabPageID"></param>
        public TabPageWindow GetTab(int itabPageID)
        {
            foreach (TabPageWindow item in ListTabPageWindow)
            {
                // With duplicate IDs the earliest added entry wins; no match returns null.
                if (itabPageID == item.TabPageID)
                {

                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Get by position
        /// </summary>
        /// <param name="itabPos">TabPage position Index value start from 0</param>
        /// <returns></returns>
        public TabPageWindow GetTabPos(int itabPos)
        {
            // Only the upper bound is checked; a negative position throws
            // ArgumentOutOfRangeException.
            if (itabPos >= ListTabPageWindow.Count)
            {
                return null;
            }
            return ListTabPageWindow[itabPos];
        }
        /// <summary>
        /// How may Items added
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return ListTabPageWindow.Count();
        }
        /// <summary>
        /// Is this object the first one
        /// </summary>
        /// <param name="itabPageID"></param>
        /// <returns></returns>
        public bool IsTheFirst(int itabPageID)
        {
            // An empty list throws ArgumentOutOfRangeException here rather than returning false.
            TabPageWindow tbw = ListTabPageWindow[0];
            return (tbw.TabPageID == itabPageID);
        }
        /// <summary>
        /// Is this object the last one
        /// </summary>
        /// <param name="itabPageID"></param>
        /// <returns></returns>
        public bool IsTheLast(int itabPageID)
        {
            // Same on an empty list: Count-1 is -1 and the indexer throws.
            TabPageWindow tbw = ListTabPageWindow[ListTabPageWindow.Count-1];
            return (tbw.TabPageID == itabPageID);
        }
        #endregion
        #region Private declaration
        private List<TabPageWindow> ListTabPageWindow = new List<TabPageWindow>();
        #endregion

    }
}
