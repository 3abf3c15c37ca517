/*
 * Toast event data that adds the activation argument string to the toast's group and tag.
 */
namespace RenriVel.UI.Notifications
{
    public class ActivatedEventArgs : ToastEventArgs
    {
        public string Arguments { get; private set; }

        public ActivatedEventArgs(string group, string tag, string arguments)
            : base(group, tag)
        {
            this.Arguments = arguments;
        }
    }
}
