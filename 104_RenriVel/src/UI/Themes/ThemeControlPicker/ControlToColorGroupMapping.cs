/*
 * Maps a control picked in the UI to the theme color group that styles it. MapControl climbs from
 * the picked control to the nearest ancestor-or-self whose type is registered in the type-to-group
 * table, stopping early at a form. It then hands a few nested cases up to their container.
 * FindGroupByControl turns such a control into a group name. It tries rules based on the hosting
 * form, the sidebar and buttons first, then falls back to the table, and returns null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlLinkLabel;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.ThemeEditor.Model;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.ControlWidgetManager;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.Controls.IndexedAttachment;
using RenriVel.UI.Controls.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.NotificationForms;
using RenriVel.UI.Wizard;

namespace RenriVel.UI.Themes.ThemeControlPicker;

public static class ControlToColorGroupMapping
{
    /// <summary>
    /// Keys are matched with IsAssignableFrom, so subclasses of a key type also match. Several keys
    /// can share one group, as both attachment controls do. If a type is assignable to more than
    /// one key, the key met first while enumerating the dictionary wins.
    /// </summary>
    private static Dictionary<Type, string> basicControlTypeToGroup = new Dictionary<Type, string>
    {
        { typeof(ControlToggle), ColorGroupType.ElementaryToggle },
        { typeof(ControlCategoryClouds), ColorGroupType.SpecialCategories },
        { typeof(ControlDateSelector), ColorGroupType.SpecialDateSelector },
        { typeof(ControlToolStripButton), ColorGroupType.ElementaryButtonsGeneralButtons },
        { typeof(ControlToolStripSeparator), ColorGroupType.ElementaryButtonsToolStripSeparator },
        { typeof(ControlDataGrid), ColorGroupType.ElementaryDatagrid },
        { typeof(ControlProgressBar), ColorGroupType.ElementaryProgressbar },
        { typeof(ControlWaiting), ColorGroupType.ElementarySpinningWheel },
        { typeof(ControlScrollBar), ColorGroupType.ElementaryScrollbar },
        { typeof(ControlPanelTabSwitcher), ColorGroupType.ElementaryTabControl },
        { typeof(SeparatorBox), ColorGroupType.ElementaryGroupbox },
        { typeof(Label), ColorGroupType.ElementaryLabel },
        { typeof(RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkLabel), ColorGroupType.ElementaryLink },
        { typeof(RenriVel.Common.UI.Controls.ControlLinkLabel.Link), ColorGroupType.ElementaryLink },
        { typeof(ControlTextBox), ColorGroupType.ElementaryTextbox },
        { typeof(ControlTreeView), ColorGroupType.ElementaryTreeview },
        { typeof(ControlSearchHeader), ColorGroupType.FormsMainSearch },
        { typeof(ControlFilterAndFolderHeader), ColorGroupType.FormsMainFolderHeader },
        { typeof(controlConversations), ColorGroupType.FormsMainMessageList },
        { typeof(controlMessages), ColorGroupType.FormsMainMessageList },
        { typeof(ControlSidebarBoxesSelector), ColorGroupType.SpecialSidebarSelector },
        { typeof(ControlSidebarBox), ColorGroupType.SpecialSidebarBox },
        { typeof(ControlSidebar), ColorGroupType.SpecialSidebar },
        { typeof(ControlMessageDetail), ColorGroupType.SpecialMessages },
        { typeof(controlCalendar), ColorGroupType.SpecialCalendarCalendar },
        { typeof(ControlCalendarTasks), ColorGroupType.SpecialCalendarTasks },
        { typeof(ControlLetterSelector), ColorGroupType.SpecialContactsSelector },
        { typeof(ControlContactBusinessCards), ColorGroupType.SpecialContactsBusinessCards },
        { typeof(ControlAttachmentsMail), ColorGroupType.SpecialAttachments },
        { typeof(ControlAttachmentsNonMail), ColorGroupType.SpecialAttachments },
        { typeof(ControlIndexedAttachmentCards), ColorGroupType.SpecialAttachmentCards },
        { typeof(ControlWidgetManager), ColorGroupType.SpecialWidgets },
        { typeof(ControlItemCardsNonGeneric), ColorGroupType.SpecialCards },
        { typeof(ControlInformationBar), ColorGroupType.FormsMainInformationBar },
        { typeof(ContextMenuStrip), ColorGroupType.SpecialContextMenu },
        { typeof(Wizard.Wizard), ColorGroupType.WizardHeader },
        { typeof(Header), ColorGroupType.WizardHeader },
        { typeof(wizardInitial), ColorGroupType.AccountWizard },
        { typeof(FormGenericNotification), ColorGroupType.FormsNotifications },
        { typeof(FormPopup), ColorGroupType.FormsPopups }
    };

    public static Control MapControl(Control control)
    {
        // The nearest registered control at or above the picked one, else the enclosing form, else
        // null.
        Control c = FindParent(control);
        // Starting from c's parent finds the next registered level above c; a null c gives null
        // here too.
        Control c1 = FindParent(c?.Parent);

        // A tool strip button inside the sidebar box selector is themed as the selector itself.
        if (c is ControlToolStripButton && c1 is ControlSidebarBoxesSelector)
            return c1;

        // A data grid hosted inside a message or conversation list is themed as that list.
        if (c is ControlDataGrid)
        {
            if (c1 is controlMessages || c1 is controlConversations)
            {
                return c1;
            }
        }

        // This tests the originally picked control, not c, so only a text box picked directly is
        // promoted to the search header.
        if (control is ControlTextBox && c1 is ControlSearchHeader)
        {
            return c1;
        }

        // No special case applied; may be null if no registered control or form was found.
        return c;
    }

    /// <summary>
    /// Walks up the Parent chain and returns the first control whose type matches any key, or the
    /// first Form reached, whichever comes first. Returns null for null input or when the chain
    /// ends without either. Example: a Label inside a Panel returns the label itself, while an
    /// unregistered Panel placed directly on a form returns the form.
    /// </summary>
    public static Control FindParent(Control control)
    {
        while (control != null)
        {
            Type currentType = control.GetType();
            foreach (KeyValuePair<Type, string> pair in basicControlTypeToGroup)
            {
                if (pair.Key.IsAssignableFrom(currentType))
                {
                    return control;
                }
            }

            // Checked after the table, so a form whose type is also a key returns itself either
            // way.
            if (control is Form)
                return control;

            control = control.Parent;
        }

        return null;
    }

    /// <summary>
    /// The control must not be null, since its type is read at once. Rules are tried in order and
    /// the first match returns, so the order of the checks decides which group wins.
    /// </summary>
    public static string FindGroupByControl(Control control)
    {
        Type currentType = control.GetType();
        // FindForm gives null for a control not on a form; every form-based test below is then
        // false and skipped.
        Form currentForm = control.FindForm();

        if (currentForm is formMain)
        {
            // The scan starts at the parent, so a ControlSidebar picked itself does not count as
            // being in the sidebar.
            bool isInSidebar = false;
            Control c = control.Parent;
            while (c != null)
            {
                if (c is ControlSidebar)
                {
                    isInSidebar = true;
                    break;
                }

                c = c.Parent;
            }
            // Only three control types get sidebar-specific groups; any other control in the
            // sidebar falls through to the main-form checks below.
            if (isInSidebar)
            {
                if (control is ControlDataGrid)
                {
                    return ColorGroupType.SpecialSidebarDatagrid;
                }
                else if (control is controlCalendar)
                {
                    return ColorGroupType.SpecialSidebarCalendar;
                }
                else if (control is ControlPanelTabSwitcher)
                {
                    return ColorGroupType.SpecialSidebarTabs;
                }
            }

            // These run after the sidebar checks, which keeps a sidebar data grid from being given
            // the main-form data grid group.
            if (control is ControlDataGrid)
            {
                return ColorGroupType.FormsMainDatagrid;
            }
            else if (control is ControlTreeView)
            {
                return ColorGroupType.FormsMainTreeview;
            }
        }
        else if (currentForm is wizardInitial)
        {
            // Item cards get the wizard group only when hosted on the account wizard form;
            // elsewhere they use the table entry.
            if (control is ControlItemCardsNonGeneric)
            {
                return ColorGroupType.AccountWizardCards;
            }
        }

        // These test the control itself being a whole form, not the form hosting it.
        if (control is formMail)
        {
            return ColorGroupType.FormsMail;
        }
        else if (control is formSendMail)
        {
            return ColorGroupType.FormsSendMail;
        }
        else if (control is wizardInitial)
        {
            return ColorGroupType.AccountWizard;
        }
        else if (control is ControlToolStripButton toolStripButton)
        {
            // Buttons on the borderless form's caption tool strip are themed as menu buttons,
            // ahead of every other button rule.
            if (toolStripButton.Parent == (currentForm as BorderlessForm)?.CaptionToolStrip)
            {
                return ColorGroupType.FormsMenuButton;
            }
            else if (toolStripButton.Parent?.Parent is ControlFilterAndFolderHeader)
            {
                // In the folder header, the button named "button_SelectAll" keeps the header's own
                // group, while its other buttons get the header-buttons group.
                if (toolStripButton.Name != "button_SelectAll")
                    return ColorGroupType.FormsMainFolderHeaderButtons;
                else
                    return ColorGroupType.FormsMainFolderHeader;
            }
            else
            {
                // With tool-strip styling, the underlined subclass is checked before highlighting,
                // so a highlighted underlined button still gets the underline group.
                if (toolStripButton.ToolStripStyle)
                {
                    if (toolStripButton is ControlToolStripUnderlinedButton)
                    {
                        return ColorGroupType.ElementaryButtonsToolStripButtonsUnderline;
                    }
                    else if (toolStripButton.IsHighlighted)
                    {
                        return ColorGroupType.ElementaryButtonsToolStripButtonsHighlight;
                    }
                    else
                    {
                        return ColorGroupType.ElementaryButtonsToolStripButtons;
                    }
                }
                else
                {
                    // Without tool-strip styling, the order is reversed: a highlighted transparent
                    // button gets the highlight group, not the transparent one.
                    if (toolStripButton.IsHighlighted)
                    {
                        return ColorGroupType.ElementaryButtonsGeneralButtonsHighlight;
                    }
                    else if (toolStripButton is ControlButtonTransparent)
                    {
                        return ColorGroupType.ElementaryButtonsGeneralButtonsSummarize;
                    }
                    else
                    {
                        return ColorGroupType.ElementaryButtonsGeneralButtons;
                    }
                }
            }
        }

        // Fallback: the first table key that the control's type is assignable to.
        foreach (KeyValuePair<Type, string> pair in basicControlTypeToGroup)
        {
            if (pair.Key.IsAssignableFrom(currentType))
            {
                return pair.Value;
            }
        }

        // Null signals that the control has no color group.
        return null;
    }
}
