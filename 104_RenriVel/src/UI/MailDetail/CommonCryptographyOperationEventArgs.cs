using System;

namespace RenriVel.UI.MailDetail
{
    /// <summary>
    /// Tells that a cryptographic operation on a shown message (its signature's or encryption's
    /// key) changed; the sender is the decoder's cryptographic info.
    /// </summary>
    public class CommonCryptographyOperationEventArgs : EventArgs
    {
    }
}
