/*
 * Builds the "Symbols" top-level group with fourteen subgroups, each a readonly field tagged with
 * its EmojiGroupType value and a hyphenated label. The constructor adds them to Subgroups one by
 * one, so code that walks that list sees TransportSign first and Geometric last.
 */
using System.Collections.Generic;

namespace RenriVel.Emoji;

public class Symbols : EmojiGroup
{
    public readonly EmojiGroup TransportSign = new EmojiGroup(EmojiGroupType.SymbolsTransportSign, "transport-sign");
    public readonly EmojiGroup Warning = new EmojiGroup(EmojiGroupType.SymbolsWarning, "warning");
    public readonly EmojiGroup Arrow = new EmojiGroup(EmojiGroupType.SymbolsArrow, "arrow");
    public readonly EmojiGroup Religion = new EmojiGroup(EmojiGroupType.SymbolsReligion, "religion");
    public readonly EmojiGroup Zodiac = new EmojiGroup(EmojiGroupType.SymbolsZodiac, "zodiac");
    public readonly EmojiGroup AvSymbol = new EmojiGroup(EmojiGroupType.SymbolsAvSymbol, "av-symbol");
    public readonly EmojiGroup Gender = new EmojiGroup(EmojiGroupType.SymbolsGender, "gender");
    /// <summary>
    /// Inside this class, the field named Math hides System.Math, so any math call written here
    /// must spell out System.Math.
    /// </summary>
    public readonly EmojiGroup Math = new EmojiGroup(EmojiGroupType.SymbolsMath, "math");
    public readonly EmojiGroup Punctuation = new EmojiGroup(EmojiGroupType.SymbolsPunctuation, "punctuation");
    public readonly EmojiGroup Currency = new EmojiGroup(EmojiGroupType.SymbolsCurrency, "currency");
    public readonly EmojiGroup OtherSymbol = new EmojiGroup(EmojiGroupType.SymbolsOtherSymbol, "other-symbol");
    public readonly EmojiGroup Keycap = new EmojiGroup(EmojiGroupType.SymbolsKeycap, "keycap");
    public readonly EmojiGroup Alphanum = new EmojiGroup(EmojiGroupType.SymbolsAlphanum, "alphanum");
    public readonly EmojiGroup Geometric = new EmojiGroup(EmojiGroupType.SymbolsGeometric, "geometric");

    /// <summary>
    /// The base constructor receives a new empty list, and Subgroups holds nothing until the Add
    /// calls below run.
    /// </summary>
    public Symbols() : base(EmojiGroupType.Symbols, "Symbols", new List<EmojiGroup>())
    {
        Subgroups.Add(TransportSign);
        Subgroups.Add(Warning);
        Subgroups.Add(Arrow);
        Subgroups.Add(Religion);
        Subgroups.Add(Zodiac);
        Subgroups.Add(AvSymbol);
        Subgroups.Add(Gender);
        Subgroups.Add(Math);
        Subgroups.Add(Punctuation);
        Subgroups.Add(Currency);
        Subgroups.Add(OtherSymbol);
        // Keycap, Alphanum and Geometric are added after OtherSymbol, so the catch-all group is
        // not at the end of the list.
        Subgroups.Add(Keycap);
        Subgroups.Add(Alphanum);
        Subgroups.Add(Geometric);
    }
}
