/*
 * Checks the list extensions that pick display reminders out of a mixed reminder list. It also
 * checks how legacy single-reminder fields update or remove the primary one. All times are
 * relative to one fixed UTC start.
 */
using RenriVel.Schedule;
using Xunit;

namespace RenriVel.Tests;

public class ScheduleReminderTests
{
    static readonly DateTime Start = new(2026, 5, 4, 11, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The action is passed with spaces and in lowercase; the display queries below still treat
    /// these as display reminders, while "AUDIO" is left out.
    /// </summary>
    static ScheduleReminder Display(TimeSpan advance, DateTime next, string description = null) =>
        new(" display ", advance, next, description: description);

    [Fact]
    public void PrimaryIsTheLargestRelativeAdvanceAndDueOnesFollowTheClock()
    {
        var quarter = Display(TimeSpan.FromMinutes(15), Start.AddMinutes(-15));
        var hour = Display(TimeSpan.FromHours(1), Start.AddHours(-1));
        // A one-tick negative advance makes this reminder not relative, so only quarter and hour
        // compete for the relative primary.
        var absolute = Display(new TimeSpan(-1), Start.AddHours(-2));
        var audio = new ScheduleReminder("AUDIO", TimeSpan.FromDays(1), Start.AddDays(-1));
        var reminders = new List<ScheduleReminder> { quarter, absolute, audio, hour };

        Assert.Same(hour, reminders.GetPrimaryDisplayReminder());
        Assert.Same(hour, reminders.GetPrimaryRelativeDisplayReminder());
        // At Start − 30 min, absolute (−2 h) and hour (−1 h) are due but quarter (−15 min) is not.
        // They come back in list order, without audio.
        Assert.Equal(new[] { absolute, hour }, reminders.DueDisplayReminders(Start.AddMinutes(-30)).ToArray());
        // The next reminder is absolute's time, Start − 2 h, even though the audio reminder's time
        // is a day before Start.
        Assert.Equal(Start.AddHours(-2), reminders.GetNextReminder());
        Assert.Equal(new[] { quarter, absolute }, reminders.SecondaryDisplayReminders(hour).ToArray());
    }

    [Fact]
    public void LegacyFieldsReplaceOnlyThePrimaryTiming()
    {
        var primary = Display(TimeSpan.FromHours(1), Start.AddHours(-1), "call");
        var secondary = Display(TimeSpan.FromMinutes(5), Start.AddMinutes(-5));
        var reminders = new List<ScheduleReminder> { secondary, primary };

        // Legacy values change only the primary's advance, from 1 h to 30 min; its description
        // stays.
        var synced = reminders.SyncPrimaryDisplayReminderFromLegacy(TimeSpan.FromMinutes(30), Start.AddMinutes(-30));
        Assert.Same(primary, synced);
        Assert.Equal(TimeSpan.FromMinutes(30), primary.ReminderAdvance);
        Assert.Equal("call", primary.Description);

        // A negative legacy advance returns null and removes the primary, leaving only the
        // secondary; FromLegacy likewise gives null for such values.
        Assert.Null(reminders.SyncPrimaryDisplayReminderFromLegacy(new TimeSpan(-1), DateTime.MaxValue));
        Assert.Equal(new[] { secondary }, reminders.ToArray());
        Assert.Null(ScheduleReminder.FromLegacy(new TimeSpan(-1), DateTime.MinValue));
    }
}
