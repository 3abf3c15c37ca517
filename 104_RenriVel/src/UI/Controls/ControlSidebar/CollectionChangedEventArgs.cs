/*
 * Event data that pairs a changed item with its index, as sent by the sidebar collection's Added
 * and Removed events.
 */
namespace RenriVel.UI.Controls.ControlSidebar
{
    public class CollectionChangedEventArgs<T> : EventArgs
    {
        T boxInfo;
        int index;

        public T Object => this.boxInfo;

        public int Index => this.index;

        public CollectionChangedEventArgs(T box, int index)
        {
            this.boxInfo = box;
            this.index = index;
        }
    }
}
