/*
 * Builds the "Objects" top-level group with eighteen subgroups, running from clothing through
 * other-object. Each subgroup is a readonly field paired with its EmojiGroupType value and a text
 * label. The constructor appends every one of them to Subgroups. The order of that list follows
 * the Add calls, not the order of the field declarations.
 */
using System.Collections.Generic;

namespace RenriVel.Emoji;

public class Objects : EmojiGroup
{
    /// <summary>
    /// Labels are passed exactly as written. Most are hyphenated, but LightVideo's label is "light
    /// &amp; video", with spaces and an ampersand.
    /// </summary>
    public readonly EmojiGroup Clothing = new EmojiGroup(EmojiGroupType.ObjectsClothing, "clothing");
    // sound
    public readonly EmojiGroup Sound = new EmojiGroup(EmojiGroupType.ObjectsSound, "sound");
    public readonly EmojiGroup Music = new EmojiGroup(EmojiGroupType.ObjectsMusic, "music");
    public readonly EmojiGroup MusicalInstrument = new EmojiGroup(EmojiGroupType.ObjectsMusicalInstrument, "musical-instrument");
    public readonly EmojiGroup Phone = new EmojiGroup(EmojiGroupType.ObjectsPhone, "phone");
    public readonly EmojiGroup Computer = new EmojiGroup(EmojiGroupType.ObjectsComputer, "computer");
    public readonly EmojiGroup LightVideo = new EmojiGroup(EmojiGroupType.ObjectsLightVideo, "light & video");
    public readonly EmojiGroup BookPaper = new EmojiGroup(EmojiGroupType.ObjectsBookPaper, "book-paper");
    public readonly EmojiGroup Money = new EmojiGroup(EmojiGroupType.ObjectsMoney, "money");
    public readonly EmojiGroup Mail = new EmojiGroup(EmojiGroupType.ObjectsMail, "mail");
    public readonly EmojiGroup Writing = new EmojiGroup(EmojiGroupType.ObjectsWriting, "writing");
    public readonly EmojiGroup Office = new EmojiGroup(EmojiGroupType.ObjectsOffice, "office");
    public readonly EmojiGroup Lock = new EmojiGroup(EmojiGroupType.ObjectsLock, "lock");
    public readonly EmojiGroup Tool = new EmojiGroup(EmojiGroupType.ObjectsTool, "tool");
    public readonly EmojiGroup Science = new EmojiGroup(EmojiGroupType.ObjectsScience, "science");
    public readonly EmojiGroup Medical = new EmojiGroup(EmojiGroupType.ObjectsMedical, "medical");
    public readonly EmojiGroup Household = new EmojiGroup(EmojiGroupType.ObjectsHousehold, "household");
    public readonly EmojiGroup OtherObject = new EmojiGroup(EmojiGroupType.ObjectsOtherObject, "other-object");

    /// <summary>
    /// The base constructor is handed a new empty list, so an Objects instance has no subgroups
    /// until the Add calls below have run.
    /// </summary>
    public Objects() : base(EmojiGroupType.Objects, "Objects", new List<EmojiGroup>())
    {
        // Keep these calls in step with the fields. A field that is declared but not added here
        // can still be reached by name, but it is missing from Subgroups.
        Subgroups.Add(Clothing);
        Subgroups.Add(Sound);
        Subgroups.Add(Music);
        Subgroups.Add(MusicalInstrument);
        Subgroups.Add(Phone);
        Subgroups.Add(Computer);
        Subgroups.Add(LightVideo);
        Subgroups.Add(BookPaper);
        Subgroups.Add(Money);
        Subgroups.Add(Mail);
        Subgroups.Add(Writing);
        Subgroups.Add(Office);
        Subgroups.Add(Lock);
        Subgroups.Add(Tool);
        Subgroups.Add(Science);
        Subgroups.Add(Medical);
        Subgroups.Add(Household);
        Subgroups.Add(OtherObject);
    }
}
