/*
 * Items source that holds no items but can report header and footer positions, so a view can show
 * only its header and footer. The header takes index 0 and the footer the next index.
 */
using Microsoft.Maui.Controls.Handlers.Items;
using System;

namespace RenriVel.Mobile.Droid.Handlers.CollectionView
{
    internal class EmptySource : IItemsViewSource
    {
        public int Count => 0;

        public bool HasHeader { get; set; }

        public bool HasFooter { get; set; }

        public void Dispose()
        {
        }

        public bool IsHeader(int index) => HasHeader && index == 0;

        /// <summary>
        /// With both header and footer, index 0 is the header and 1 the footer; with only a footer,
        /// the footer is at 0.
        /// </summary>
        public bool IsFooter(int index)
        {
            if (!HasFooter)
                return false;

            if (HasHeader)
                return index == 1;
            else
                return index == 0;
        }

        public int GetPosition(object item) => -1;

        /// <summary>
        /// Every position throws, because there are no items to return.
        /// </summary>
        public object GetItem(int position)
        {
            throw new IndexOutOfRangeException("IItemsViewSource is empty");
        }
    }
}
