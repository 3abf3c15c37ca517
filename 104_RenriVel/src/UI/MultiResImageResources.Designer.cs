using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using Resources = System.Resources;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        public static ImageList ReplyConversationGray
        {
            get
            {
                if (replyConversationGray == null)
                {
                    replyConversationGray = new ImageList();

                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_16, ImageListSize.Size16x16); // 16
                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_20, ImageListSize.Size20x20); // 20
                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_24, ImageListSize.Size24x24); // 24
                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_32, ImageListSize.Size32x32); // 32
                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_48, ImageListSize.Size48x48); // 48
                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_64, ImageListSize.Size64x64); // 64
                    replyConversationGray.AddImage(() => Resources_MultiResImages.ReplyConv_gray_128, ImageListSize.Size128x128); // 128
                }

                return replyConversationGray;
            }
        }

        public static ImageList ReplyConversation
        {
            get
            {
                if (replyConversation == null)
                {
                    replyConversation = new ImageList();

                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_16, ImageListSize.Size16x16); // 16
                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_20, ImageListSize.Size20x20); // 20
                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_24, ImageListSize.Size24x24); // 24
                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_32, ImageListSize.Size32x32); // 32
                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_48, ImageListSize.Size48x48); // 48
                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_64, ImageListSize.Size64x64); // 64
                    replyConversation.AddImage(() => Resources_MultiResImages.ReplyConv_128, ImageListSize.Size128x128); // 128
                }

                return replyConversation;
            }
        }

        public static ImageList ReplyAll
        {
            get
            {
                if (replyAll == null)
                {
                    replyAll = new ImageList();

                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_16, ImageListSize.Size16x16); // 16
                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_20, ImageListSize.Size20x20); // 20
                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_24, ImageListSize.Size24x24); // 24
                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_32, ImageListSize.Size32x32); // 32
                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_48, ImageListSize.Size48x48); // 48
                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_64, ImageListSize.Size64x64); // 64
                    replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_128, ImageListSize.Size128x128); // 128
                }

                return replyAll;
            }
        }

        public static ImageList ForwardGray
        {
            get
            {
                if (forwardGray == null)
                {
                    forwardGray = new ImageList();

                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_16, ImageListSize.Size16x16); // 16
                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_20, ImageListSize.Size20x20); // 20
                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_24, ImageListSize.Size24x24); // 24
                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_32, ImageListSize.Size32x32); // 32
                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_48, ImageListSize.Size48x48); // 48
                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_64, ImageListSize.Size64x64); // 64
                    forwardGray.AddImage(() => Resources_MultiResImages.Forward_gray_128, ImageListSize.Size128x128); // 128

                }

                return forwardGray;
            }
        }

        public static ImageList Forward
        {
            get
            {
                if (forward == null)
                {
                    forward = new ImageList();

                    forward.AddImage(() => Resources_MultiResImages.Forward_16, ImageListSize.Size16x16); // 16
                    forward.AddImage(() => Resources_MultiResImages.Forward_20, ImageListSize.Size20x20); // 20
                    forward.AddImage(() => Resources_MultiResImages.Forward_24, ImageListSize.Size24x24); // 24
                    forward.AddImage(() => Resources_MultiResImages.Forward_32, ImageListSize.Size32x32); // 32
                    forward.AddImage(() => Resources_MultiResImages.Forward_48, ImageListSize.Size48x48); // 48
                    forward.AddImage(() => Resources_MultiResImages.Forward_64, ImageListSize.Size64x64); // 64
                    forward.AddImage(() => Resources_MultiResImages.Forward_128, ImageListSize.Size128x128); // 128

                }

                return forward;
            }
        }

        public static ImageList ForwardAsAttachment
        {
            get
            {
                if (forwardAsAttachment == null)
                {
                    forwardAsAttachment = new ImageList();

                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_16, ImageListSize.Size16x16); // 16
                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_20, ImageListSize.Size20x20); // 20
                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_24, ImageListSize.Size24x24); // 24
                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_32, ImageListSize.Size32x32); // 32
                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_48, ImageListSize.Size48x48); // 48
                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_64, ImageListSize.Size64x64); // 64
                    forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_128, ImageListSize.Size128x128); // 128
                }

                return forwardAsAttachment;
            }
        }

        public static ImageList Attachment
        {
            get
            {
                if (attachment == null)
                {
                    attachment = new ImageList();
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_16, ImageListSize.Size16x16); // 16
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_20, ImageListSize.Size20x20); // 20
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_24, ImageListSize.Size24x24); // 24
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_32, ImageListSize.Size32x32); // 32
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_48, ImageListSize.Size48x48); // 48
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_64, ImageListSize.Size64x64); // 64
                    attachment.AddImage(() => Resources_MultiResImages.Attachment_128, ImageListSize.Size128x128); // 128
                }

                return attachment;
            }
        }

        public static ImageList AttachmentGray
        {
            get
            {
                if (attachmentGray == null)
                {
                    attachmentGray = new ImageList();

                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_16, ImageListSize.Size16x16); // 16
                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_20, ImageListSize.Size20x20); // 20
                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_24, ImageListSize.Size24x24); // 24
                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_32, ImageListSize.Size32x32); // 32
                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_48, ImageListSize.Size48x48); // 48
                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_64, ImageListSize.Size64x64); // 64
                    attachmentGray.AddImage(() => Resources_MultiResImages.Attachment_gray_128, ImageListSize.Size128x128); // 128
                    
                    }

                return attachmentGray;
            }
        }

        public static ImageList AttachmentSmall
        {
            get
            {
                if (attachmentSmall == null)
                {
                    attachmentSmall = new ImageList();

                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_16, ImageListSize.Size16x16); // 16
                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_20, ImageListSize.Size20x20); // 20
                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_24, ImageListSize.Size24x24); // 24
                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_32, ImageListSize.Size32x32); // 32
                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_48, ImageListSize.Size48x48); // 48
                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_64, ImageListSize.Size64x64); // 64
                    attachmentSmall.AddImage(() => Resources_MultiResImages.Attachment_small_128, ImageListSize.Size128x128); // 128
                }

                return attachmentSmall;
            }
        }

        public static ImageList ArrowsBothGray
        {
            get
            {
                if (arrowsBothGray == null)
                {
                    arrowsBothGray = new ImageList();

                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_16, ImageListSize.Size16x16); // 16
                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_20, ImageListSize.Size20x20); // 20
                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_24, ImageListSize.Size24x24); // 24
                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_32, ImageListSize.Size32x32); // 32
                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_48, ImageListSize.Size48x48); // 48
                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_64, ImageListSize.Size64x64); // 64
                    arrowsBothGray.AddImage(() => Resources_MultiResImages.Both_gray_128, ImageListSize.Size128x128); // 128
                }

                return arrowsBothGray;
            }
        }

        public static ImageList Info
        {
            get
            {
                if (info == null)
                {
                    info = new ImageList();

                    info.AddImage(() => Resources_MultiResImages.Info_16, ImageListSize.Size16x16); // 16
                    info.AddImage(() => Resources_MultiResImages.Info_20, ImageListSize.Size20x20); // 20
                    info.AddImage(() => Resources_MultiResImages.Info_24, ImageListSize.Size24x24); // 24
                    info.AddImage(() => Resources_MultiResImages.Info_32, ImageListSize.Size32x32); // 32
                    info.AddImage(() => Resources_MultiResImages.Info_48, ImageListSize.Size48x48); // 48
                    info.AddImage(() => Resources_MultiResImages.Info_64, ImageListSize.Size64x64); // 64
                    info.AddImage(() => Resources_MultiResImages.Info_128, ImageListSize.Size128x128); // 128
                }

                return info;
            }
        }

        public static ImageList FolderOpen
        {
            get
            {
                if (folderOpen == null)
                {
                    folderOpen = new ImageList();

                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_16, ImageListSize.Size16x16); // 16
                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_20, ImageListSize.Size20x20); // 20
                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_24, ImageListSize.Size24x24); // 24
                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_32, ImageListSize.Size32x32); // 32
                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_48, ImageListSize.Size48x48); // 48
                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_64, ImageListSize.Size64x64); // 64
                    folderOpen.AddImage(() => Resources_MultiResImages.Folder_open_128, ImageListSize.Size128x128); // 128
                }

                return folderOpen;
            }
        }

        public static ImageList AddUserGray
        {
            get
            {
                if (addUserGray == null)
                {
                    addUserGray = new ImageList();

                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_16, ImageListSize.Size16x16); // 16
                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_20, ImageListSize.Size20x20); // 20
                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_24, ImageListSize.Size24x24); // 24
                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_32, ImageListSize.Size32x32); // 32
                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_48, ImageListSize.Size48x48); // 48
                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_64, ImageListSize.Size64x64); // 64
                    addUserGray.AddImage(() => Resources_MultiResImages.AddUser_gray_128, ImageListSize.Size128x128); // 128
                }

                return addUserGray;
            }
        }

        public static ImageList ImportanceGray
        {
            get
            {
                if (importanceGray == null)
                {
                    importanceGray = new ImageList();

                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_16, ImageListSize.Size16x16); // 16
                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_20, ImageListSize.Size20x20); // 20
                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_24, ImageListSize.Size24x24); // 24
                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_32, ImageListSize.Size32x32); // 32
                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_48, ImageListSize.Size48x48); // 48
                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_64, ImageListSize.Size64x64); // 64
                    importanceGray.AddImage(() => Resources_MultiResImages.Importance_gray_128, ImageListSize.Size128x128); // 128
                }

                return importanceGray;
            }
        }

        public static ImageList Mail
        {
            get
            {
                if (mail == null)
                {
                    mail = new ImageList();

                    mail.AddImage(() => Resources_MultiResImages.Mail_16, ImageListSize.Size16x16); // 16
                    mail.AddImage(() => Resources_MultiResImages.Mail_20, ImageListSize.Size20x20); // 20
                    mail.AddImage(() => Resources_MultiResImages.Mail_24, ImageListSize.Size24x24); // 24
                    mail.AddImage(() => Resources_MultiResImages.Mail_32, ImageListSize.Size32x32); // 32
                    mail.AddImage(() => Resources_MultiResImages.Mail_48, ImageListSize.Size48x48); // 48
                    mail.AddImage(() => Resources_MultiResImages.Mail_64, ImageListSize.Size64x64); // 64
                    mail.AddImage(() => Resources_MultiResImages.Mail_128, ImageListSize.Size128x128); // 128
                    mail.AddImage(() => Resources_MultiResImages.Mail_256, ImageListSize.Size256x256); // 256
                }

                return mail;
            }
        }

        public static ImageList MailGray
        {
            get
            {
                if (mailGray == null)
                {
                    mailGray = new ImageList();

                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_16, ImageListSize.Size16x16); // 16
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_20, ImageListSize.Size20x20); // 20
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_24, ImageListSize.Size24x24); // 24
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_32, ImageListSize.Size32x32); // 32
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_48, ImageListSize.Size48x48); // 48
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_64, ImageListSize.Size64x64); // 64
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_128, ImageListSize.Size128x128); // 128
                    mailGray.AddImage(() => Resources_MultiResImages.Mail_gray_256, ImageListSize.Size256x256); // 256
                }

                return mailGray;
            }
        }

        public static ImageList MailIncoming
        {
            get
            {
                if (mailIncoming == null)
                {
                    mailIncoming = new ImageList();

                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_16, ImageListSize.Size16x16); // 16
                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_20, ImageListSize.Size20x20); // 20
                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_24, ImageListSize.Size24x24); // 24
                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_32, ImageListSize.Size32x32); // 32
                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_48, ImageListSize.Size48x48); // 48
                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_64, ImageListSize.Size64x64); // 64
                    mailIncoming.AddImage(() => Resources_MultiResImages.Mail_incoming_128, ImageListSize.Size128x128); // 128
                }

            return mailIncoming;
            }
        }
    }
}
