/*
 * Reports which note fields the account does not support.
 */
using RenriVel.Note;

namespace RenriVel;

public interface INoteAccount
{
    UnsupportedFields UnsupportedNoteFields { get; }
}
