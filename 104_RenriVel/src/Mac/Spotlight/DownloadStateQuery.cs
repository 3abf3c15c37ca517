/*
 * Builds a query that matches items whose "downloadState" field equals the given download state,
 * cast to ulong.
 */
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Mac.Spotlight
{
	class DownloadStateQuery : FieldQuery<ulong>
	{
		public DownloadStateQuery(MailDownloadState state)
			: base("downloadState", (ulong)state)
		{ }
	}
}
