using System.Collections.Generic;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.MailDetail;

/// <summary>
/// This interface defines a contract that shall be implemented by all controls a tend to presenting and
/// working with full messages. The main goal is that only one implementation shall be used because there will be
/// multiple using places.
/// </summary>
public interface IMailDetailView
{
    /// <summary>
    /// Chosen order of messages in the view.
    /// </summary>
    bool LatestOnTop { get; }
    
    CommonMessageDisplayInfo CurrentMessageInfo { get; }
    
    /// <summary>
    /// Number of messages loaded per step when more are fetched.
    /// </summary>
    int ChunkSize { get; }
    
    int MaxUnreadMessagesCount { get; }
    
    //For Mail and instant messages.
    List<CommonMessageDisplayInfo> GetCurrentMessages();
    
    string FindMessageIdByInfo(CommonMessageDisplayInfo messageInfo);
    
    CommonMailDisplayInfo CreateDisplayInfo(IMail mail);
    
    /// <summary>
    /// The string results look like script text for the view, in the same way as
    /// ChangeDynamicMessageLoadingCount.
    /// </summary>
    Task<string> InsertMessage(CommonMessageDisplayInfo info, int index);
    Task<string> RemoveMessage(CommonMessageDisplayInfo message);
    
    Task<string> AddMessage(CommonMessageDisplayInfo info, bool showPopup);
    
    void SendReadReceipt(MailItem message, string messageId);
    
    /// <summary>
    /// Runs script inside the message view and completes when the call returns.
    /// </summary>
    Task ExecuteJS(string js);

    /// <summary>
    /// Sets how many older and newer messages load on demand; GetDynamicMessageLoadingCounts
    /// returns the same pair.
    /// </summary>
    string ChangeDynamicMessageLoadingCount(int oldest, int latest);
    
    (int oldest, int latest) GetDynamicMessageLoadingCounts();
}
