/*
 * Enumerates three address choices numbered from 1, so a zero value names no member.
 */
namespace RenriVel.Settings;

public enum EmailForRepliesAndForwardsOption
{
    MainEmailAddress = 1,
    EmailAddressAndAliases = 2,
    RecipientEmailAddress = 3,
}
