using RenriVel.Emoticons.Emoticons;

namespace RenriVel.UI.Controls.Emoticons;

/// <summary>
/// Used as argument in event <see cref="ControlEmoticons.EmoticonSelected"/>.
/// </summary>
public class EmoticonSelectedEventArgs : EventArgs
{
    /// <summary>
    /// Emoticon identificator.
    /// </summary>
    public readonly Emoticon Emoticon;

    /// <summary>
    /// New instance of <see cref="EmoticonSelectedEventArgs"/> for specified emoticon.
    /// </summary>
    /// <param name="emoticon"><see cref="Emoticons.Emoticon"/>.</param>
    public EmoticonSelectedEventArgs(Emoticon emoticon)
    {
        // The value is stored exactly as passed; null is not checked.
        Emoticon = emoticon;
    }
}
