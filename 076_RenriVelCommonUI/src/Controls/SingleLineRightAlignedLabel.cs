using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// A <see cref="SingleLineLabel"/> whose text is aligned to the right (e.g. a caption standing left of
/// the field it names).
/// </summary>
public class SingleLineRightAlignedLabel : SingleLineLabel
{
    public SingleLineRightAlignedLabel()
    {
        TextAlign = ContentAlignment.MiddleRight;
    }

    [DefaultValue(ContentAlignment.MiddleRight)]
    public override ContentAlignment TextAlign
    {
        get { return base.TextAlign; }
        set { base.TextAlign = value; }
    }
}
