/*
 * Lets a bound grid sort a BindingList by one property. ApplySortCore reorders the underlying list
 * in place and records the property and direction, which the Core properties report back.
 * RemoveSortCore clears only the sorted flag and the property.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ControlLibrary2015.Collections
{
    /// <summary>
    /// A binding list that a grid can sort by clicking a column header.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _sorted;
        private ListSortDirection _direction;
        private PropertyDescriptor _property;

        public SortableBindingList()
        { }

        public SortableBindingList(List<T> list) : base(list)
        { }

        protected override bool SupportsSortingCore => true;
        protected override bool IsSortedCore => _sorted;
        protected override ListSortDirection SortDirectionCore => _direction;
        protected override PropertyDescriptor SortPropertyCore => _property;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // The cast holds because the base class builds a List<T> or wraps the list passed in,
            // so sorting also reorders the caller's list.
            var items = (List<T>)Items;
            // OrderBy is stable, so rows with equal values keep their relative order. The sorted
            // copy is taken before the Clear below empties the source.
            var sorted = direction == ListSortDirection.Ascending ? items.OrderBy(x => prop.GetValue(x)).ToList() : items.OrderByDescending(x => prop.GetValue(x)).ToList();
            items.Clear();
            items.AddRange(sorted);
            _property = prop;
            _direction = direction;
            _sorted = true;
            // Clear and AddRange went to the raw list and raised no events. A Reset with index -1
            // makes bound controls reread the whole list.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The items keep their current order; only the reported sort state is dropped.
            _sorted = false;
            _property = null;
        }
    }
}
