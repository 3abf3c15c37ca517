#region Usings

using RenriVel.Collections;

using System;
using System.Collections;
using System.Collections.Generic;

#endregion


namespace RenriVel.Storage.Views {

    /// <summary>
    /// Represents an editable collection of objects with the following features.
    /// </summary>
    /// 
    /// <remarks>
    /// You can sort with complex sort. For example, first sort by the first field, and then by the second, all in ascending order or mixed with some field in descending.
    /// Thru SortDescription class you can also set column from SortDescription that should be prefered in sorting.
    /// 
    /// You can notify all attached objects about changes in collection in case you change some property.
    /// 
    /// You can automatically group items based on given field. Field is specified throu GroupedBy.
    /// EmptyGroupText speciefies text that should be displayed if grouped field contents no data.
    /// 
    /// IsGrouped returns true if list is being filtered by some field.
    /// 
    /// You can disable update by DisableUpdate. This is used mostly for inserting items, so it does not notify about every item added but
    /// rather one per one item adding. When all is inserted you should call EnableUpdate as well as Resort.
    /// 
    /// Besides standart adding there is applicative insert. What is the different? Inserting with applicative ensures that inserting item
    /// is searched with binarry search and inserted at determined place. Normal insert places item at the end, like List does. Binarry
    /// search is quite faster in case of thousands items, in case of items count which is less than thousand, normal search is faster.
    /// Running inserting with update enabled is faster than with disabled update.
    /// </remarks>
    /// 
    /// <example>
    /// The example shows how to use ICollectionView with its main features.
    /// 
    /// Imagine having object containing typical current customer withs its name and age. We want to create an interface where we can sort by name property and by age property, and combine those sortings.
    /// 
    /// 
    /// public class Customer {
    /// 
    ///     public string Name {
    ///         get;
    ///         set;
    ///     }
    /// 
    ///     public int Age {
    ///         get;
    ///         set;
    ///     }
    /// }
    /// 
    /// 
    /// Now, lets populate our object with data and bind it to some ListView.
    /// 
    /// 
    /// public partial class Form1 : Form {
    ///     private CustomerSmod mCustomerSmod = new CustomerSmod();
    ///     private ICollectionView<Customer> mCustomers;
    /// 
    ///     public Form1() {
    ///         InitializeComponent();
    ///     }
    /// 
    ///     private void Form1_Load(object sender, EventArgs e) {
    ///         mCustomerSmod.Add("John", 18);
    ///         mCustomerSmod.Add("Brad", 23);
    ///         mCustomerSmod.Add("Andrew", 22);
    ///         mCustomerSmod.Add("Jack", 18);
    ///         mCustomerSmod.Add("Eric", 21);
    ///         mCustomerSmod.Add("Adam", 23);
    ///         mCustomerSmod.Add("Charles", 18);
    /// 
    ///         SortDescription sn = new SortDescription("Name", true);
    ///         SortDescription sa = new SortDescription("Age", false);
    /// 
    ///         mCustomers = mCustomerSmod.CreateView(sn, sa);
    /// 
    ///         listView1.SetObjects(mCustomers);
    ///     }
    /// }
    /// 
    /// 
    /// When run Form1, we will get customers listed by age in descending order, and by name in ascending order.
    /// It will look like this:
    /// 
    ///     Age     Name
    ///      23     Adam
    ///      23     Brad
    ///      22     Andrew
    ///      21     Eric
    ///      18     Charles
    ///      18     Jack
    ///      18     John
    /// 
    /// 
    /// In case we want to predefine that it might look this way:
    /// 
    /// 
    /// public partial class Form1 : Form {
    ///     private CustomerSmod mCustomerSmod = new CustomerSmod();
    ///     private ICollectionView<Customer> mCustomers;
    /// 
    ///     public Form1() {
    ///         InitializeComponent();
    ///     }
    /// 
    ///     private void Form1_Load(object sender, EventArgs e) {
    ///         mCustomerSmod.Add("John", 18);
    ///         mCustomerSmod.Add("Brad", 23);
    ///         mCustomerSmod.Add("Andrew", 22);
    ///         mCustomerSmod.Add("Jack", 18);
    ///         mCustomerSmod.Add("Eric", 21);
    ///         mCustomerSmod.Add("Adam", 23);
    ///         mCustomerSmod.Add("Charles", 18);
    ///         
    ///         SortDescription sn = new SortDescription("Name", true);
    ///         SortDescription sa = new SortDescription("Age", true);
    /// 
    ///         sa.ColumnPreferred = true;
    ///         
    ///         mCustomers = mCustomerSmod.CreateView(sn, sa);
    ///         
    ///         listView1.SetObjects(mCustomers);
    ///     }
    /// }
    /// 
    /// 
    /// Now we get again customers listed by age in ascending order, and by name in ascending order as well,
    /// but this times in reversed order of columns. It will look like this:
    /// 
    ///     Name     Age
    ///     Adam      23
    ///     Brad      23
    ///     Andrew    22
    ///     Eric      21
    ///     Charles   18
    ///     Jack      18
    ///     John      18
    /// </example>
    public interface ICollectionView<TItem> : IBindableList<TItem>, IList<TItem>, INotifyCollectionChanged<TItem>, IDisposable {

        /// <summary>
        /// Gets <see cref="IList{T}"/> containing active <see cref="SortKey"/>s.
        /// </summary>
        IList<SortKey> SortKeys {
            // Each key sorts by one field, and the order of keys sets precedence. In the
            // documented example the keys Name and then Age (descending) give the rows ordered by
            // Age first, with Name breaking ties, so the effective precedence comes from the keys
            // together with the ColumnPreferred flag and not from the list position alone.
            get;
        }

        /// <summary>
        /// Gets an <see cref="IComparer{T}"/> used to sort items in the list.
        /// </summary>
        IComparer<SortKey> SortKeyComparer {
            // This comparer orders SortKey values rather than items. Items must be mapped through
            // CreateSortKey before they are compared, so a key built under an older SortKeys list
            // is not comparable with one built under the current list.
            get;
        }

        /// <summary>
        /// Resorts the collection.
        /// </summary>
        void Resort();

        /// <summary>
        /// Creates the <see cref="SortKey"/> based on <see cref="SortKeys"/> and specified <see cref="TItem"/>.
        /// </summary>
        /// <param name="item">View item from which we retrieve sort keys.</param>
        /// <returns>Sort key based on on <see cref="SortKeys"/> and specified <see cref="TItem"/>.</returns>
        SortKey CreateSortKey(TItem item);
    }
}
