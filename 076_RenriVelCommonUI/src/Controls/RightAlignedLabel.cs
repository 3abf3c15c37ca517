using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// A label whose text stands at its right edge, as used for field captions in front of the
    /// input they name (in two-column option tables).
    /// </summary>
    public class RightAlignedLabel : LabelEx
    {
        public RightAlignedLabel()
        {
            TextAlign = ContentAlignment.MiddleRight;
            MacAlignment = MacTextAlignment.Right;
        }

        [DefaultValue(ContentAlignment.MiddleRight)]
        public override ContentAlignment TextAlign
        {
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }
    }
}
