/*
 * AI feature settings; each is a nullable bool, so null is kept apart from an explicit true or
 * false.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

public interface IAccountConfigurationWithAISettings : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    bool? ShowAISummarizeButton { get; set; }

    bool? EnableContextualReplies { get; set; }

    bool? EnableAITaskDetection { get; set; }

    bool? EnableAIEventDetection { get; set; }
}
