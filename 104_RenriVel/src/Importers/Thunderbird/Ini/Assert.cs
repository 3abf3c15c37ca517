/*
 * Reports whether a string lacks the space character; tabs still pass.
 */
using System;

namespace RenriVel.Importers.Thunderbird.Ini
{
    internal static class Assert
    {
        internal static bool StringHasNoBlankSpaces(string s)
        {
            return !s.Contains(" ");
        }
    }
}
