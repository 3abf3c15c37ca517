/*
 * Models a received attachment that is only a cloud shared link; it takes its file name from the
 * link and refuses another cloud upload.
 */
using RenriVel.Attachments;
using System.Text.Json.Serialization;

namespace RenriVel.Mail
{
    public class ReceivedCloudAttachment : Attachment
    {
        #region Properties

        /// <summary>
        /// Read from the link on every access, so replacing SharedLink changes the name.
        /// </summary>
        public override string RawFileName => SharedLink.Filename;

        public override bool CanBeUploadedToCloud => false;

        [JsonInclude] public RenriVel.Attachments.CloudAttachment.SentSharedLink SharedLink { get; set; }

        #endregion

        #region Constructors

        public ReceivedCloudAttachment(RenriVel.Attachments.CloudAttachment.SentSharedLink sharedLink)
        {
            SharedLink = sharedLink;
        }

        #endregion
    }
}
