/*
 * Builds the "Flags" top-level group and fills its Subgroups with three child groups in the order
 * Flag, CountryFlag, SubdivisionFlag. Each child is a readonly field that is initialized before
 * the constructor body runs.
 */
using System.Collections.Generic;

namespace RenriVel.Emoji;

public class Flags : EmojiGroup
{
    public readonly EmojiGroup Flag = new EmojiGroup(EmojiGroupType.FlagsFlag, "flag");
    public readonly EmojiGroup CountryFlag = new EmojiGroup(EmojiGroupType.FlagsCountryFlag, "country-flag");
    public readonly EmojiGroup SubdivisionFlag = new EmojiGroup(EmojiGroupType.FlagsSubdivisionFlag, "subdivision-flag");

    public Flags() : base(EmojiGroupType.Flags, "Flags", new List<EmojiGroup>())
    {
        Subgroups.Add(Flag);
        Subgroups.Add(CountryFlag);
        Subgroups.Add(SubdivisionFlag);
    }
}
