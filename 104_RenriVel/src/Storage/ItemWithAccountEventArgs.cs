namespace RenriVel.Storage
{
    using System.Collections.Generic;
    using System.Linq;
    using RenriVel.Accounts;

    /// <summary>
    /// Allows to pass a collection of items in an event argument.
    /// </summary>
    /// <typeparam name="T">The type of item.</typeparam>
    public class ItemWithAccountEventArgs<T> : ItemEventArgs<T>
    {
        /// <summary>
        /// Holds the account the items belong to; every constructor sets it and it can be null.
        /// </summary>
        private IAccount account;

        /// <summary>
        /// Gets the account.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
        public IAccount Account
        {
            get
            {
                return this.account;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithAccountEventArgs{T}"/> class.
        /// </summary>
        protected ItemWithAccountEventArgs(IAccount account)
        {
            // The base's protected constructor starts with an empty list, so subclasses fill the
            // items themselves.
            this.account = account;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithAccountEventArgs{T}"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemWithAccountEventArgs(IAccount account, T item) : base(item)
        {
            this.account = account;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithAccountEventArgs{T}"/> class.
        /// </summary>
        /// <param name="enumerator">Collection enumerator</param>
        public ItemWithAccountEventArgs(IAccount account, System.Collections.Generic.IEnumerator<T> enumerator) : base(enumerator)
        {
            this.account = account;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithAccountEventArgs{T}"/> class.
        /// </summary>
        /// <param name="items">The collection of items.</param>
        public ItemWithAccountEventArgs(IAccount account, IEnumerable<T> items) : base(items)
        {
            this.account = account;
        }

        public static ItemWithAccountEventArgs<T> FromList<S>(IAccount account, IEnumerable<S> items) where S : T
        {
            // Same as the base FromList, but keeps the account; using the base version would give
            // an event with no account.
            return new ItemWithAccountEventArgs<T>(account, items.Cast<T>());
        }
    }
}
