namespace ZALNERO.Common.CommonWpfTools.Collections
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// An observable collection with a current item; a change of the current item can be cancelled.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public class ObservableCollectionWithCurrent<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raised before the current item changes; setting Cancel keeps the old item.
        /// </summary>
        public delegate void SelectingDelegate(T oldItem, T newItem, CancelEventArgs cancelEventArgs);

        private T current;

        /// <summary>
        /// Initializes a new instance with the given items.
        /// </summary>
        public ObservableCollectionWithCurrent(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Occurs before the current item changes.
        /// </summary>
        public event SelectingDelegate Selecting;

        /// <summary>
        /// Gets or sets the current item.
        /// </summary>
        public T Current
        {
            get { return this.current; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(value, this.current))
                {
                    var cancelEventArgs = new CancelEventArgs();
                    this.Selecting?.Invoke(this.current, value, cancelEventArgs);
                    if (!cancelEventArgs.Cancel)
                    {
                        this.current = value;
                    }
                }

                // Raised also when cancelled, so a bound selector goes back to the kept item.
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Current)));
            }
        }
    }
}
