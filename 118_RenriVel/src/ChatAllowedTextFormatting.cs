/*
 * Formatting that chat text may use. Each value is one bit, so values combine; All is a bit of its
 * own, not the union of the others.
 */
namespace RenriVel;

[Flags]
public enum ChatAllowedTextFormatting
{
    None       = 0,
    All        = 1,
    Bold       = 2,
    Italic     = 4,
    Underline  = 8,
    Strikeout  = 16,
    Emoticons  = 32,
    Font       = 64,
    JustifyText = 128,
    InsertTable = 256,
    InsertIndent = 512,
    RemoveIndent = 1024,
    OrderedList = 2048,
    UnorderedList = 4096,
    Link = 8192,
    Colors = 16384,
    Images = 32768,
    Markdown = 65536,
    UploadedFiles = 131072,

}
