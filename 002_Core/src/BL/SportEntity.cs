/*
 * Base for named entities that form a tree through Parent and report changes of Name to
 * data-binding listeners through INotifyPropertyChanged. Only the Name setter raises
 * PropertyChanged; Id, Order, LocalOrder, Parent and IsDeleted change silently. Subscribing and
 * unsubscribing need no lock, so listeners can attach from several threads.
 */
namespace Core.BL
{
    using Core.DL;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading;

    [Serializable]
    public abstract class SportEntity : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept out of serialization, so a deserialized entity starts with no listeners and raises
        /// nothing until they subscribe again.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;
        protected string name;

        public SportEntity(long id = 0L, SportEntity parent = null)
        {
            this.Id = id;
            this.Parent = parent;
        }

        /// <summary>
        /// Does nothing when no one is subscribed or when the property name is null, empty or
        /// whitespace.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            if ((handler != null) && !string.IsNullOrWhiteSpace(propertyName))
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public long Id { get; set; }

        public long Order { get; set; }

        public long LocalOrder { get; set; }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Assigning the current value, compared by string content, raises no event.
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public SportEntity Parent { get; set; }

        public bool IsDeleted { get; set; }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Compare-and-swap loop: if another thread replaced the list between the read and
                // the swap, CompareExchange returns that newer list and the combine is retried on
                // it, so no concurrent subscription is lost.
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler current = this.propertyChanged;
                do
                {
                    handler = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(handler, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, handler);
                }
                while (current != handler);
            }
            remove
            {
                // Same retry loop for removal; removing a handler that is not subscribed leaves
                // the list unchanged.
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler current = this.propertyChanged;
                do
                {
                    handler = current;
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)Delegate.Remove(handler, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, remaining, handler);
                }
                while (current != handler);
            }
        }
    }
}
