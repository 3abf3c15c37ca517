/*
 * Holds a dictionary of custom emoji with an on/off flag and raises EmojiListChanged when a
 * different dictionary is assigned.
 */
namespace RenriVel.UI.Controls.Chat
{
    public class CustomEmojiList
    {
        public CustomEmojiList(IReadOnlyDictionary<string, string> customEmoji)
        {
            this.list = customEmoji;
        }

        public bool Enabled { get; set; }

        public IReadOnlyDictionary<string, string> List
        {
            get => this.list;
            set
            {
                // This is a reference comparison: reassigning the same instance raises no event,
                // and the constructor sets the field without raising one.
                if (this.list != value)
                {
                    this.list = value;
                    this.EmojiListChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private IReadOnlyDictionary<string, string> list;

        public event EventHandler EmojiListChanged;
    }
}
