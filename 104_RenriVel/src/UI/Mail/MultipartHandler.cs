/*
 * Displays a multipart MIME part through the first subpart that one of its handlers can show.
 */
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
	public class MultipartHandler : IDisplayHandler
	{
		#region IDisplayHandler Members

		public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain = false)
		{
			// Subparts are tried in order; subparts with no registered handler are skipped, and
			// the first result with a positive AlternativeScore is returned. If none qualifies, a
			// DummyDisplayInformation is returned.
			foreach (IMimePart subpart in part.Subparts)
			{
				IDisplayHandler displayHandler = DisplayHandlerRegistry.Instance.Get(subpart.ContentType.MediaType);
				if (displayHandler != null)
				{
					IDisplayInformation information = displayHandler.GetDisplayInformation(subpart, makePlain);
					if (information.AlternativeScore > 0.0f)
					{
						return information;
					}
				}
			}

			return new DummyDisplayInformation();
		}
		#endregion
	}
}
