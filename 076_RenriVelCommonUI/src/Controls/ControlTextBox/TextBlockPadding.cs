/*
 * Mutable pair of left and right amounts for a text block; Total is their sum, so 4 and 6 give 10,
 * and Empty has both at zero.
 */
namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    public struct TextBlockPadding
    {
        public static readonly TextBlockPadding Empty = new(0, 0);

        private int left, right;

        public TextBlockPadding(int left, int right)
        {
            this.left = left;
            this.right = right;
        }

        public int Left
        {
            get => left;
            set => left = value;
        }

        public int Right
        {
            get => right;
            set => right = value;
        }

        public int Total => left + right;
    }
}
