/*
 * Adds in-place sorting to ObservableCollection, raising a single Reset notification on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace DORLATO.Utils
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort(IComparer<T> comparer)
        {
            Sort(0, Count, comparer);
        }

        /// <summary>
        /// Sorts the backing list directly, raising no per-item events; List.Sort is unstable, so
        /// equal items may change order.
        /// </summary>
        public void Sort(int index, int count, IComparer<T> comparer)
        {
            (Items as List<T>).Sort(index, count, comparer);
            if (Deployment.Current.Dispatcher.CheckAccess())
            {
                OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));

            }
            else
            {
                // Off the UI thread the Reset is queued, so views refresh after this method
                // returns.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                    });
            }
        }
    }
}
