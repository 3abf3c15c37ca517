/*
 * Builds display information for a MIME part by wrapping the part in a new DisplayInformation; the
 * makePlain argument does not affect the result.
 */
using System.Drawing.Imaging;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    public partial class TiffImageHandler : IDisplayHandler
    {
        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain)
        {
            return new DisplayInformation(part);
        }
    }
}
