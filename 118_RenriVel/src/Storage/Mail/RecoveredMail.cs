/*
 * Holds a recovered message's required id and optional sender, subject, receipt time.
 */
namespace RenriVel.Storage.Mail;

public record RecoveredMail
{
	public required string Id { get; set; }

	public string? From { get; set; }

	public string? Subject { get; set; }

	public DateTime? Received { get; set; }
}
