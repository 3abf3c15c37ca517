using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Wizard;

/// <summary>
/// One page of a <see cref="Wizard"/>. The wizard raises ShowFromNext/ShowFromBack when it shows
/// the page and CloseFromNext/CloseFromBack when the user leaves it.
/// </summary>
public class WizardPage : UserControl
{
    private string description = string.Empty;

    public WizardPage()
    {
        Dock = DockStyle.Fill;
    }

    /// <summary>Raised before the wizard leaves this page forward; may cancel or redirect.</summary>
    public event PageEventHandler? CloseFromNext;

    /// <summary>Raised before the wizard leaves this page backward; may cancel or redirect.</summary>
    public event PageEventHandler? CloseFromBack;

    /// <summary>Raised when the page is shown by moving forward.</summary>
    public event EventHandler? ShowFromNext;

    /// <summary>Raised when the page is shown by moving back.</summary>
    public event EventHandler? ShowFromBack;

    /// <summary>
    /// Whether this is the last page: the wizard's Next button reads Finish and closes the wizard.
    /// </summary>
    [DefaultValue(false)]
    public bool IsFinishPage { get; set; }

    /// <summary>
    /// Whether the wizard draws its line above the buttons while this page is shown.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowFooterSeparator { get; set; } = true;

    /// <summary>
    /// The page's description.
    /// </summary>
    [DefaultValue(""), Localizable(true)]
    public string Description
    {
        get { return description; }
        set
        {
            if (description != value)
            {
                description = value ?? string.Empty;
                OnDescriptionChanged();
            }
        }
    }

    /// <summary>
    /// Called when Description changes.
    /// </summary>
    protected virtual void OnDescriptionChanged()
    {
    }

    internal void RaiseCloseFromNext(PageEventArgs e) => CloseFromNext?.Invoke(this, e);

    internal void RaiseCloseFromBack(PageEventArgs e) => CloseFromBack?.Invoke(this, e);

    internal void RaiseShowFromNext() => ShowFromNext?.Invoke(this, EventArgs.Empty);

    internal void RaiseShowFromBack() => ShowFromBack?.Invoke(this, EventArgs.Empty);
}
