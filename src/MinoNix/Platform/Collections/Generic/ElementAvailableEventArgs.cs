namespace MinoNix.Platform.Collections.Generic
{
    using System;

    // This is the delegate the caller can register with to be informed of new incoming
    // items.
    public delegate void ElementAvailable<T>(object sender, ElementAvailableEventArgs<T> ea);

    // A helper class to carry the item of type T.
    // NOTE: Things could get really bad in a high-frequency environment as this
    // class instantiates a new object for every new incoming item. We'll have to
    // see if this becomes a memory management bottleneck...
    public sealed class ElementAvailableEventArgs<T> : EventArgs
    {
        private T m_Item;

        /// <summary>
        /// Stores the item as given; one instance is allocated per item raised, so high event rates
        /// mean one allocation each.
        /// </summary>
        public ElementAvailableEventArgs( T item ) { this.m_Item = item; }

        public T Item { get { return this.m_Item; } }

    }
}
