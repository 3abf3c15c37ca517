using System.ComponentModel;

namespace RenriVel.UI.Wizard;

/// <summary>
/// Arguments of a page's CloseFromNext and CloseFromBack events: the page the wizard moves to,
/// which a handler may change, and Cancel to stay on the current page.
/// </summary>
public class PageEventArgs : CancelEventArgs
{
    public PageEventArgs(WizardPage? page)
    {
        Page = page;
    }

    /// <summary>
    /// The page the wizard activates next; a handler may point it at another page.
    /// </summary>
    public WizardPage? Page { get; set; }
}
