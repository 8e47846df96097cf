/*
 * Extends BindingList with sorting. ApplySortCore sorts the underlying list with PropertyComparer
 * on the chosen property and raises a Reset change so bound views redraw. The _isSorted flag feeds
 * IsSortedCore.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace MinoNix.Hip.Workstation.Framework
{
    [Serializable]
    public class SortableBindingList<T> : BindingList<T>
    {
        #region Private fields
        /// <summary>
        /// Starts as Descending, so the first ApplySortCore call flips it and sorts ascending;
        /// after that each call alternates.
        /// </summary>
        ListSortDirection _direction = ListSortDirection.Descending;


        // true when the list is sorted
        bool _isSorted;
        #endregion


        #region Constructor
        public SortableBindingList()
            : base()
        {
        }
        #endregion


        #region Overriden methods
        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {   
                // flip sorting direction
            if (_direction == ListSortDirection.Descending)
            {
                _direction = ListSortDirection.Ascending;
            }
            else
            {
                _direction = ListSortDirection.Descending;
            }

                // get list to sort
            List<T> items = this.Items as List<T>;

                // apply and set the sort, if items to sort
            if (items != null) 
            {
                PropertyComparer<T> comparer = new PropertyComparer<T>(property, _direction);
                items.Sort(comparer);
                
                _isSorted = true;
            }
            else
            {
                _isSorted = false;
            }

            // Reset with index -1 tells listeners the whole list changed, so bound controls reread
            // every item; it is raised even when nothing was sorted.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }


        protected override bool SupportsSortingCore
        {
            get { return true; }
        }


        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }


        /// <summary>
        /// Only clears the flag; the items stay in their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            _isSorted = false;
        }
        #endregion
    }	// class SortableBindingList
}
