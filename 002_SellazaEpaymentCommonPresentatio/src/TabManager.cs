/*
 * Maps tab indexes to objects and passes a focus request on to the object stored under that index,
 * which must itself be an ITabManager.
 */
using System;
using System.Collections.Generic;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class TabManager : ITabManager
    {
        /// <summary>
        /// Starts at 1; nothing in this class reads it.
        /// </summary>
        private Int32 firstFocus = 1;

        private Dictionary<int, Object> tabTable = new Dictionary<int, Object>();

        public Int32 FirstFocus
        {
            get { return firstFocus; }
            set { firstFocus = value; }
        }
        
        public Dictionary<int, Object> TabTable
        {
            get { return tabTable; }
            set { tabTable = value; }
        }

        /// <summary>
        /// A missing index throws KeyNotFoundException, so check ContainsTabIndex first.
        /// </summary>
        public void SetFocus(int tabIndex)
        {
            (TabTable[tabIndex] as ITabManager).SetFocus(tabIndex);
        }

        public bool ContainsTabIndex(int tabIndex)
        {
            return tabTable.ContainsKey(tabIndex);
        }
    }
}
