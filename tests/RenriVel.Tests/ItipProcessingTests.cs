/*
 * Runs iTIP messages through ItipProcessor against an in-memory store. In the first test the user
 * is the attendee. A REQUEST is classified as an invite and stored, and a REQUEST with a higher
 * sequence and an earlier start counts as a reschedule. The original REQUEST then counts as
 * identical. In the second test the user is the organizer. A REPLY below the stored sequence is
 * outdated and changes nothing, one at the stored sequence updates the attendee's status, and a
 * REPLY for an event the store lacks is invalid.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Itip;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using Xunit;

namespace RenriVel.Tests;

// Job C4: an invitation (REQUEST) is processed against the user's store and stored; the organizer's copy takes the
// attendee's answer from a REPLY, unless the reply is older than the stored sequence.
public class ItipProcessingTests
{
    /// <summary>
    /// Keeps schedule objects in a list, with lookups that match on the component UID. Synchronize
    /// calls its callback at once, so storing completes before the test continues.
    /// </summary>
    sealed class Store : ItipStore
    {
        public readonly List<IScheduleObject> Objects = new();
        public IScheduleObject FindScheduleObject(string uid) => Objects.FirstOrDefault(o => o.ComponentUid == uid);
        /// <summary>
        /// Looks the object up by the component's UID, cast to string.
        /// </summary>
        public IScheduleObject FindScheduleObject(ScheduleComponent component) => FindScheduleObject((string)component.Uid);
        public IEnumerable<IScheduleObject> FindAll(string uid) => Objects.Where(o => o.ComponentUid == uid);
        public IScheduleObject AddScheduleObject(IScheduleObject item) { Objects.Add(item); return item; }
        public void RemoveScheduleObject(IScheduleObject item, bool addExceptions) => Objects.Remove(item);
        public void Synchronize(Action completed) => completed();
    }

    static readonly Uri Anna = new("mailto:anna@example.org"), Bob = new("mailto:bob@example.org");

    /// <summary>
    /// Builds a one-event calendar with a fixed UID, organizer and single attendee. Only the
    /// method, sequence, start time and the attendee's status vary between calls.
    /// </summary>
    static Calendar Message(string method, int sequence, string start, string partStat) => new(new StringReader(
        "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nMETHOD:" + method + "\r\nBEGIN:VEVENT\r\nUID:m1@example.org\r\n" +
        "SEQUENCE:" + sequence + "\r\nDTSTAMP:20260101T080000Z\r\nDTSTART:" + start + "\r\nDTEND:20260110T110000Z\r\n" +
        "SUMMARY:Review\r\nORGANIZER:mailto:anna@example.org\r\n" +
        "ATTENDEE;PARTSTAT=" + partStat + ";RSVP=TRUE:mailto:bob@example.org\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));

    /// <summary>
    /// Single throws unless exactly one attendee matches the address by Uri equality.
    /// </summary>
    static StandardAttendeePartStatus StatusOf(IScheduleObject item, Uri who) =>
        item.Attendees.Single(a => a.AttendeeAddress == who).PartStatus.PartStatus;

    [Fact]
    public void InvitationIsStoredAndALaterRescheduleIsRecognised()
    {
        var store = new Store();
        var context = ItipProcessor.CreateContext(store, "Bob", Bob, ItipContextFlags.None, Anna, true);

        var invite = ItipProcessor.ProcessMessage(Message("REQUEST", 0, "20260110T100000Z", "NEEDS-ACTION"), "m1@example.org", context);
        Assert.Equal(ItipType.RequestAll, invite.Type);
        Assert.Equal(ItipMessageObject.Event, invite.ObjectType);
        Assert.Equal(ItipMessageItemType.RequestInvite, invite.MasterItem.Type);
        Assert.Equal(ScheduleUserRole.Attendee, invite.MasterItem.Role);

        // The next assertion shows the stored attendee still at NEEDS-ACTION after storing with an
        // accept action.
        ItipProcessor.StoreComponents(invite, new ItipAction(ItipActionType.ReplyAccept));
        var stored = Assert.Single(store.Objects);
        Assert.Equal("Review", stored.Summary);
        Assert.Equal(StandardAttendeePartStatus.NeedsAction, StatusOf(stored, Bob));

        // Sequence 1, with the start half an hour earlier than the stored copy.
        var moved = ItipProcessor.ProcessMessage(Message("REQUEST", 1, "20260110T093000Z", "NEEDS-ACTION"), "m1@example.org", context);
        Assert.Equal(ItipMessageItemType.RequestReschedule, moved.MasterItem.Type);
        // Compared against the stored sequence-0 copy, because the reschedule was only processed
        // and never stored.
        var old = ItipProcessor.ProcessMessage(Message("REQUEST", 0, "20260110T100000Z", "NEEDS-ACTION"), "m1@example.org", context);
        Assert.Equal(ItipMessageItemType.Identical, old.MasterItem.Type);
    }

    [Fact]
    public void ReplyUpdatesTheOrganizersAttendeeUnlessItIsOutdated()
    {
        var store = new Store();
        var context = ItipProcessor.CreateContext(store, "Anna", Anna, ItipContextFlags.None, Bob, false);
        // The organizer's own copy at sequence 2 is stored first, so later replies have something
        // to update.
        ItipProcessor.StoreComponents(ItipProcessor.ProcessMessage(Message("REQUEST", 2, "20260110T100000Z", "NEEDS-ACTION"), "m1@example.org", context),
            new ItipAction(ItipActionType.Request));
        var mine = Assert.Single(store.Objects);

        // Sequence 1 is below the stored 2, so the DECLINED answer must not reach the stored
        // attendee.
        var outdated = ItipProcessor.ProcessMessage(Message("REPLY", 1, "20260110T100000Z", "DECLINED"), "m1@example.org", context);
        Assert.Equal(ItipMessageItemType.Outdated, outdated.MasterItem.Type);
        Assert.Equal(StandardAttendeePartStatus.NeedsAction, StatusOf(mine, Bob));

        // At the stored sequence, ACCEPTED is written into the stored object itself, which shows
        // through the earlier reference mine.
        var reply = ItipProcessor.ProcessMessage(Message("REPLY", 2, "20260110T100000Z", "ACCEPTED"), "m1@example.org", context);
        Assert.Equal(ItipType.Reply, reply.Type);
        Assert.Equal(ItipMessageItemType.Reply, reply.MasterItem.Type);
        Assert.Equal(ScheduleUserRole.Organizer, reply.MasterItem.Role);
        Assert.Equal(StandardAttendeePartStatus.Accepted, StatusOf(mine, Bob));

        // A fresh empty store has no event with this UID for the reply to update.
        var unknown = ItipProcessor.CreateContext(new Store(), "Anna", Anna, ItipContextFlags.None, Bob, false);
        Assert.Equal(ItipMessageItemType.Invalid,
            ItipProcessor.ProcessMessage(Message("REPLY", 2, "20260110T100000Z", "ACCEPTED"), "m1@example.org", unknown).MasterItem.Type);
    }
}
