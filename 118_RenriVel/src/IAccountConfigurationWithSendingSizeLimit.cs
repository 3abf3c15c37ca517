/*
 * Read-only sending limits: whole mail size, total and single attachment size, and attachment
 * count; a null value leaves that limit unset.
 */
using System.ComponentModel;

namespace RenriVel;

public interface IAccountConfigurationWithSendingSizeLimit : RenriVel.Accounts.IAccountConfiguration, INotifyPropertyChanged, RenriVel.Sync.IEmSyncEntity
{
    long? MaximumMailSendingSize
    {
        get;
    }
    long? MaximumTotalAttachmentsSize
    {
        get;
    }
    long? MaximumAttachmentSize
    {
        get;
    }
    int? MaximumAttachments
    {
        get;
    }
}
