/*
 * Builds the "Activities" top-level emoji group with five subgroups, each held in a readonly field
 * that is set before the constructor body runs, so none is null when it is added.
 */
using System.Collections.Generic;

namespace RenriVel.Emoji;

public class Activities : EmojiGroup
{
    public readonly EmojiGroup Event = new EmojiGroup(EmojiGroupType.ActivitiesEvent, "event");
    public readonly EmojiGroup AwardMedal = new EmojiGroup(EmojiGroupType.ActivitiesAwardMedal, "award-medal");
    public readonly EmojiGroup Sport = new EmojiGroup(EmojiGroupType.ActivitiesSport, "sport");
    public readonly EmojiGroup Game = new EmojiGroup(EmojiGroupType.ActivitiesGame, "game");
    public readonly EmojiGroup ArtsCrafts = new EmojiGroup(EmojiGroupType.ActivitiesArtsCrafts, "arts & crafts");

    /// <summary>
    /// The base constructor receives a new empty list. The body then adds the subgroups in a fixed
    /// order, so Event comes first and ArtsCrafts last.
    /// </summary>
    public Activities() : base(EmojiGroupType.Activities, "Activities", new List<EmojiGroup>())
    {
        Subgroups.Add(Event);
        Subgroups.Add(AwardMedal);
        Subgroups.Add(Sport);
        Subgroups.Add(Game);
        Subgroups.Add(ArtsCrafts);
    }
}
