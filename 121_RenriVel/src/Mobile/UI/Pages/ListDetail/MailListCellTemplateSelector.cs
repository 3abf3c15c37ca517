using RenriVel.Storage;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using Microsoft.Maui.Controls;

namespace RenriVel.Mobile.UI.Pages.ListDetail;

/// <summary>
/// The mail list cell template selector class.
/// </summary>
public class MailListCellTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// The template for conversation items (for incoming folders).
    /// </summary>
    public DataTemplate ConversationItemTemplate { get; }
    
    /// <summary>
    /// The template for mail item (for incoming folders).
    /// </summary>
    public DataTemplate MailItemTemplate { get; }
    
    /// <summary>
    /// The template for conversation items (for outgoing folders).
    /// </summary>
    public DataTemplate ConversationItemTemplateOutgoing { get; }
    
    /// <summary>
    /// The template for mail item (for outgoing folders).
    /// </summary>
    public DataTemplate MailItemTemplateOutgoing { get; }
    
    /// <summary>
    /// Creates new instance of <see cref="MailListCellTemplateSelector"/>.
    /// </summary>
    /// <param name="page">The mails page.</param>
    /// <param name="conversationItemTemplate">The conversation item template.</param>
    /// <param name="mailItemTemplate">The mail item template.</param>
    /// <param name="conversationItemTemplateOutgoing">The outgoing folder conversation template.</param>
    /// <param name="mailItemTemplateOutgoing">The outgoing folder mail template.</param>
    public MailListCellTemplateSelector(
        MailsPage page,
        DataTemplate conversationItemTemplate,
        DataTemplate mailItemTemplate,
        DataTemplate conversationItemTemplateOutgoing,
        DataTemplate mailItemTemplateOutgoing
    )
    {
        // The page is kept only to ask it, at selection time, whether its current folder holds
        // outgoing mail.
        this.page = page;
        ConversationItemTemplate = conversationItemTemplate;
        MailItemTemplate = mailItemTemplate;
        ConversationItemTemplateOutgoing = conversationItemTemplateOutgoing;
        MailItemTemplateOutgoing = mailItemTemplateOutgoing;
    }
    
    /// <summary>
    /// The mails page.
    /// </summary>
    private MailsPage page;

    /// <inheritdoc />
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // The folder direction is read from the page on every call rather than stored, so
        // switching the page between incoming and outgoing folders changes the layout of rows
        // created afterwards without rebuilding the selector.
        bool outgoing = page.IsOutgoingFolder;
            
        // Conversations are tested before single mails; if a type were both, it would get the
        // conversation layout.
        if (item is ConversationItem)
        {
            if (outgoing)   return ConversationItemTemplateOutgoing;
            else            return ConversationItemTemplate;
        }
        if (item is MailItem)
        {
            if (outgoing)   return MailItemTemplateOutgoing;
            else            return MailItemTemplate;
        }
        
        // Any item that is neither a conversation nor a mail gets no template, and the list is
        // left to handle a null result itself.
        return null;
    }
}
