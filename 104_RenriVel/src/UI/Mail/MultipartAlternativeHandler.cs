using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Handles the multipart/alternative display type.
    /// </summary>
    /// <remarks>
    /// MIME type: multipart/alternative 
    /// </remarks>
    public class MultipartAlternativeHandler : IDisplayHandler
    {
        /// <see cref="IDisplayHandler.GetDisplayInformation"/>
        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain = false)
        {
            // since we could have a highest alternative and all the other return 
            // zero as a score
            double max = 0;

            // Stays null unless some subpart scores above zero, so parts scoring zero are never
            // chosen.
            IDisplayInformation returnValue = null;

            foreach (var subpart in part.Subparts)
            {
                // Subparts whose media type has no registered handler are skipped.
                var handler = DisplayHandlerRegistry.Instance.Get(subpart.ContentType.MediaType);
                if (handler != null)
                {
                    var dr = handler.GetDisplayInformation(subpart, makePlain);
                    // Strict comparison: on equal scores the earlier subpart wins.
                    if (dr.AlternativeScore > max)
                    {
                        max = dr.AlternativeScore;
                        returnValue = dr;
                    }
                }
            }
            // Also reached when there are no subparts or every score is zero or less.
            if (returnValue != null)
                return returnValue;
            // we didn't know how to display any of the alternatives, return a dummy
            return new DummyDisplayInformation();
        }
    }
}
