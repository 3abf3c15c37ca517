/*
 * Result of checking a message against the attachment-count limit and the size limits, which come
 * in soft and hard variants.
 */
namespace RenriVel.UI.Mail;

public enum CheckMailSizeResult
{
    OK,
    AttachmentsCountLimitExceeded,
    MessageSizeLimitExceeded,
    MessageSizeHardLimitExceeded,
    AttachmentsSizeHardLimitExceeded,
    AttachmentsSizeLimitExceeded
}
