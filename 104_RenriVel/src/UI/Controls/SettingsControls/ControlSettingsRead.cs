/*
 * Binds the reading, preferred-style, header-style and message-list options of the settings dialog
 * to the stored application settings. LoadSettings copies values from Program.Settings, and from
 * CommonSettings for the tag bar, into the controls built by InitializeComponent, turning stored
 * values into combo indexes. SaveSettingsInternal runs the reverse mapping, so the two must stay
 * symmetric or a load-then-save round trip alters stored values. Some controls are enabled per
 * setting key through ServerSettings, and GetAllowedControls returns a map from setting keys to
 * controls. Event handlers keep the colour radio pairs, the colour pickers and the compact-layout
 * options consistent during editing, and a culture-change subscription, removed again in Dispose,
 * relocalizes the preview combo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Settings;
using RenriVel.Resources.UI;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.SettingsControls;

public partial class ControlSettingsRead : ControlSettingsBase
{
    public const string ConversationsModeEnabledSettingKey = "ConversationsMode";

    /// <summary>
    /// Sort-order combo index captured by LoadSettings; it stays -1 until LoadSettings runs.
    /// </summary>
    private int originalEmailSortIndex = -1;
    public bool ColumnConfigsUpdated
    {
        get
        {
            // True once the user picks a sort order other than the loaded one; for example, stored
            // order 2 loads index 0, so choosing index 1 reports true. Only the sort combo is
            // compared, no other list option.
            return comboBox_Read_SortOrder.SelectedIndex != originalEmailSortIndex;
        }
    }

    public ControlSettingsRead()
    {
        // Must run first, because LoadMessagePreviewOptions fills combo_Read_MessagePreview, which
        // InitializeComponent creates.
        InitializeComponent();

        // In design mode the localized preview items and the culture subscription are both
        // skipped.
        if(!UIUtils.DesignMode)
        {
            LoadMessagePreviewOptions();
            // The handler is attached to a process-wide singleton and is detached again in
            // Dispose, so the singleton does not keep a reference to a disposed control.
            CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
        }
    }

    /// <summary>
    /// Rebuilds the preview items in the new language while keeping the current selection.
    /// </summary>
    private void CultureChanger_CultureChanged(object? sender, EventArgs e)
    {
        LoadMessagePreviewOptions();
    }

    #region Implementation of ControlSettingsBase

    /// <summary>
    /// Each control is set from its stored value, and several also get Enabled from ServerSettings
    /// through a key string, which has to match the setting name ServerSettings knows.
    /// </summary>
    public override void LoadSettings()
    {
        check_Read_MarkMessagesRead.Checked = Program.Settings.MarkMessagesRead;
        // The designer limits this control to 0 to 99 in steps of 1.
        numeric_Read_MarkInterval.Value = Program.Settings.MarkInterval;
        check_Read_MarkReadSeparateWindow.Checked = Program.Settings.MarkMessagesReadSeparateWindow;
        check_Read_MarkReadMovedToTrash.Checked = Program.Settings.MarkMessagesReadMovedToTrash;
        check_Read_MarkReadMovedToSpam.Checked = Program.Settings.MarkMessagesReadMovedToSpam;
        check_Read_MarkReadMovedToArchive.Checked = Program.Settings.MarkMessagesReadMovedToArchive;
        check_Read_ReadInPlaintext.Checked = Program.Settings.ReadInPlaintext;
        check_Read_ShowFullDate.Checked = Program.Settings.ShowCompleteDate;
        check_Read_ShowReadAndFlagged.Checked = Program.Settings.ShowReadAndFlaggedIcons;
        // Enabled is set after Checked, so a locked option still shows its stored value but cannot
        // be edited.
        check_Read_ShowReadAndFlagged.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowReadAndFlaggedIcons");
        check_Read_ShowDelete.Checked = Program.Settings.ShowDeleteButtonInMessageList;
        check_Read_ShowDelete.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowDeleteButtonInMessageList");

        // The Tag keeps the Font object while the text box shows only a readable description;
        // SaveSettingsInternal serializes the Tag, never the text.
        var font = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.MessageRead);
        text_PreferredStyle_DefaultMessageFont.Text = UIUtils.PresentationFontString(font);
        text_PreferredStyle_DefaultMessageFont.Tag = font;

        // Each colour pair is set to exact opposites, because these radios have AutoCheck off and
        // nothing clears the partner automatically.
        radio_PreferredStyle_Background_UseTheme.Checked = Program.Settings.DefaultMessageBackgroudColorUseTheme;
        radio_PreferredStyle_Background_UseSpecified.Checked = !radio_PreferredStyle_Background_UseTheme.Checked;
        radio_PreferredStyle_Text_UseTheme.Checked = Program.Settings.DefaultMessageTextColorUseTheme;
        radio_PreferredStyle_Text_UseSpecified.Checked = !radio_PreferredStyle_Text_UseTheme.Checked;
        // Called directly since CheckedChanged only fires when a value really changes; a load that
        // leaves the radios as they were would otherwise leave buttons and panels in their
        // designer state.
        setEnableToPreferredColors();

        // Stored colours are HTML colour strings, turned into Color for the preview panels and
        // back with ColorTranslator.ToHtml on save.
        panel_PreferredStyle_TextColor.BackColor = ColorTranslator.FromHtml(Program.Settings.DefaultMessageTextColor);
        panel_PreferredStyle_BackColor.BackColor = ColorTranslator.FromHtml(Program.Settings.DefaultMessageBackgroudColor);
        check_Read_UseFontForFixedPlainText.Checked = Program.Settings.UsePreferredFontForFixedPlainText;

        check_Read_ReplaceEmoticonsOnRead.Checked = Program.Settings.ReplaceEmoticonsOnRead;

        // The tag bar value lives in CommonSettings, not Program.Settings, and is saved back there
        // as well.
        check_Read_ShowTagBar.Checked = CommonSettings.ShowMailTagBar;
        check_Read_ShowTagBar.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowMailTagBar");

        check_Read_ShowUnsubscribeBar.Checked = Program.Settings.ShowUnsubscribeBar;
        check_Read_ShowUnsubscribeBar.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowUnsubscribeBar");

        check_Read_ShowGroups.Checked = Program.Settings.UseGroupsInMailView;
        // Stored sort order 2 maps to index 0 and any other value to index 1; the same index is
        // kept in originalEmailSortIndex for ColumnConfigsUpdated.
        comboBox_Read_SortOrder.SelectedIndex = originalEmailSortIndex = (Program.Settings.EmailSortOrder == 2) ? 0 : 1;
        // Assigning Checked raises CheckedChanged when the value differs, which disables both
        // always-use radios if width-based switching is on.
        check_Read_UseCompactLayoutIfSmaller.Checked = Program.Settings.UseCompactLayoutInMailViewForSmallWidth;
        numeric_Read_CompactLayoutWidth.Value = Program.Settings.MailViewCompactLayoutWidth;
        radio_Read_AlwaysUseCompactLayout.Checked = Program.Settings.AlwaysUseCompactLayoutInMailView;
        // Only one layout radio ends up checked; SaveSettingsInternal stores just the compact one.
        radio_Read_AlwaysUseSingleLineLayout.Checked = !radio_Read_AlwaysUseCompactLayout.Checked;
        check_Read_ShowEmailInHeader.Checked = Program.Settings.ShowEmailAddressInHeader;
        check_Read_ShowNameFromContact.Checked = Program.Settings.ShowNameFromContact;
        check_Read_CloseMessageWindowAfterDelete.Checked = Program.Settings.CloseMessageWindowAfterDelete;
        // The stored line count is used directly as the index: 0 is Disabled and 1 to 3 are one to
        // three lines, in the order LoadMessagePreviewOptions adds them.
        combo_Read_MessagePreview.SelectedIndex = Program.Settings.MessagePreviewNumberOfLines;
        // The stored number is likewise used as an index into the three items the designer adds to
        // this combo.
        combo_Read_TextBackgroundUnread.SelectedIndex = Program.Settings.TextAndBackgroundStyleForUnread;
        combo_Read_TextBackgroundUnread.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("TextAndBackgroundStyleForUnread");

        check_Read_ShowEmailTrackingBar.Checked = Program.Settings.ShowEmailTrackingBar;
        check_Read_ShowEmailTrackingBar.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowEmailTrackingBar");
        check_Read_ShowRecent.Checked = Program.Settings.MarkMessagesRecent;
        check_Read_ShowRecent.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("MarkMessagesRecent");

        // Small avatars are index 1, large ones index 0, matching the save mapping.
        combo_Read_AvatarSize.SelectedIndex = Program.Settings.UseSmallAvatarsInMessageList ? 1 : 0;
        combo_Read_AvatarSize.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("UseSmallAvatarsInMessageList");
        check_Read_ShowAvatars.Checked = Program.Settings.ShowAvatarsInMessageList;
        check_Read_ShowAvatars.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowAvatarsInMessageList");
        check_Read_SelectFirstMessage.Checked = Program.Settings.SelectFirstMessageInList;
        check_Read_SelectFirstMessage.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SelectFirstMessageInList");
        check_Read_ShowAvatarInMessageDetail.Checked = Program.Settings.ShowAvatarsInMessageDetail;
        check_Read_ShowAvatarInMessageDetail.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ShowAvatarsInMessageDetail");
        check_Read_ShowFolderInMessageDetail.Checked = Program.Settings.ShowFolderInMessageDetail;
        check_Read_EnableFadeIn.Checked = Program.Settings.EnableEmailFadeInAnimation;

        // An unknown string falls back to normal (index 0) for the right layout and separate
        // window, and to compact (index 1) for the bottom layout and preview popup.
        combo_Read_MessageHeaderStyleRight.SelectedIndex = getMessageHeaderStyleIndex(Program.Settings.MessageHeaderStyleRightLayout, 0);
        combo_Read_MessageHeaderStyleBottom.SelectedIndex = getMessageHeaderStyleIndex(Program.Settings.MessageHeaderStyleBottomLayout, 1);
        combo_Read_MessageHeaderStyleSeparateWindow.SelectedIndex = getMessageHeaderStyleIndex(Program.Settings.MessageHeaderStyleSeparateWindow, 0);
        combo_Read_MessageHeaderStylePreviewPopup.SelectedIndex = getMessageHeaderStyleIndex(Program.Settings.MessageHeaderStylePreviewPopup, 1);

        // Any stored value other than Full shows as index 1, and saving index 1 writes Icons.
        combo_Read_TagsCompact.SelectedIndex = (Program.Settings.InlinedTagsInCompactOptions == ShowTagsOptionsCompact.Full) ? 0 : 1;
        combo_Read_TagsCompact.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("InlinedTagsInCompact");

        // Index 2 doubles as the fallback, so any other stored value loads as index 2 and is saved
        // back as Disabled.
        combo_Read_TagsSingleline.SelectedIndex = Program.Settings.InlinedTagsInSinglelineOptions switch
        {
            ShowTagsOptionsSingleline.Full => 0,
            ShowTagsOptionsSingleline.Icons => 1,
            _ => 2,
        };
        combo_Read_TagsSingleline.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("InlinedTagsInSingleline");
        // Index 0 stands for selecting the previous message after a delete; index 1 for the other
        // choice.
        combo_Read_AfterDeleteMessageSelect.SelectedIndex = Program.Settings.AfterDeletingMessageSelectPrevious ? 0 : 1;
    }

    /// <summary>
    /// Writes every control back and reverses the index mappings of LoadSettings into the stored
    /// forms the loader expects.
    /// </summary>
    public override void SaveSettingsInternal()
    {
        Program.Settings.MarkMessagesRead = check_Read_MarkMessagesRead.Checked;
        // Convert.ToInt32 rounds the decimal; with steps of 1 the value is already whole.
        Program.Settings.MarkInterval = Convert.ToInt32(numeric_Read_MarkInterval.Value);
        Program.Settings.MarkMessagesReadSeparateWindow = check_Read_MarkReadSeparateWindow.Checked;
        Program.Settings.MarkMessagesReadMovedToTrash = check_Read_MarkReadMovedToTrash.Checked;
        Program.Settings.MarkMessagesReadMovedToSpam = check_Read_MarkReadMovedToSpam.Checked;
        Program.Settings.MarkMessagesReadMovedToArchive = check_Read_MarkReadMovedToArchive.Checked;
        Program.Settings.ReadInPlaintext = check_Read_ReadInPlaintext.Checked;
        Program.Settings.ShowCompleteDate = check_Read_ShowFullDate.Checked;
        Program.Settings.ShowReadAndFlaggedIcons = check_Read_ShowReadAndFlagged.Checked;
        Program.Settings.ShowDeleteButtonInMessageList = check_Read_ShowDelete.Checked;
        // The font is written only after the font dialog reported a confirmed choice, so an
        // untouched box never rewrites the stored font.
        if(fontChanged)
        {
            Program.Settings.SetDefaultMessageFontInvariant(UIUtils.SerializationFontString(((Font)text_PreferredStyle_DefaultMessageFont.Tag).EnsureNotNull()));
        }
        Program.Settings.DefaultMessageBackgroudColorUseTheme = radio_PreferredStyle_Background_UseTheme.Checked;
        // Both colours are saved even while their theme radio is checked, so a chosen colour is
        // kept when the user switches back to the theme.
        Program.Settings.DefaultMessageBackgroudColor = ColorTranslator.ToHtml(panel_PreferredStyle_BackColor.BackColor);
        Program.Settings.DefaultMessageTextColorUseTheme = radio_PreferredStyle_Text_UseTheme.Checked;
        Program.Settings.DefaultMessageTextColor = ColorTranslator.ToHtml(panel_PreferredStyle_TextColor.BackColor);
        Program.Settings.UsePreferredFontForFixedPlainText = check_Read_UseFontForFixedPlainText.Checked;
        Program.Settings.ReplaceEmoticonsOnRead = check_Read_ReplaceEmoticonsOnRead.Checked;

        CommonSettings.ShowMailTagBar = check_Read_ShowTagBar.Checked;
        Program.Settings.ShowUnsubscribeBar = check_Read_ShowUnsubscribeBar.Checked;
        Program.Settings.UseGroupsInMailView = check_Read_ShowGroups.Checked;
        // Reverse of the load mapping: index 0 writes 2 and index 1 writes 1, so a stored value
        // other than 1 or 2 comes back as 1 after any save.
        Program.Settings.EmailSortOrder = (comboBox_Read_SortOrder.SelectedIndex == 0) ? 2 : 1;
        Program.Settings.UseCompactLayoutInMailViewForSmallWidth = check_Read_UseCompactLayoutIfSmaller.Checked;
        // The cast truncates, but with whole steps between 0 and 10000 nothing is lost.
        Program.Settings.MailViewCompactLayoutWidth = (int)numeric_Read_CompactLayoutWidth.Value;
        Program.Settings.AlwaysUseCompactLayoutInMailView = radio_Read_AlwaysUseCompactLayout.Checked;
        Program.Settings.ShowEmailAddressInHeader = check_Read_ShowEmailInHeader.Checked;
        Program.Settings.ShowNameFromContact = check_Read_ShowNameFromContact.Checked;
        Program.Settings.CloseMessageWindowAfterDelete = check_Read_CloseMessageWindowAfterDelete.Checked;
        Program.Settings.MessagePreviewNumberOfLines = combo_Read_MessagePreview.SelectedIndex;
        Program.Settings.TextAndBackgroundStyleForUnread = combo_Read_TextBackgroundUnread.SelectedIndex;
        Program.Settings.ShowEmailTrackingBar = check_Read_ShowEmailTrackingBar.Checked;

        Program.Settings.MarkMessagesRecent = check_Read_ShowRecent.Checked;
        Program.Settings.UseSmallAvatarsInMessageList = combo_Read_AvatarSize.SelectedIndex == 1;
        Program.Settings.ShowAvatarsInMessageList = check_Read_ShowAvatars.Checked;
        Program.Settings.SelectFirstMessageInList = check_Read_SelectFirstMessage.Checked;
        Program.Settings.ShowAvatarsInMessageDetail = check_Read_ShowAvatarInMessageDetail.Checked;
        Program.Settings.ShowFolderInMessageDetail = check_Read_ShowFolderInMessageDetail.Checked;

        // Assigned only when it differs, so the setter never runs with an unchanged value.
        if(Program.Settings.EnableEmailFadeInAnimation != check_Read_EnableFadeIn.Checked)
        {
            Program.Settings.EnableEmailFadeInAnimation = check_Read_EnableFadeIn.Checked;
        }

        // Index 1 writes "compact"; any other index, -1 included, writes "normal".
        Program.Settings.MessageHeaderStyleRightLayout = getMessageHeaderStyle(combo_Read_MessageHeaderStyleRight);
        Program.Settings.MessageHeaderStyleBottomLayout = getMessageHeaderStyle(combo_Read_MessageHeaderStyleBottom);
        Program.Settings.MessageHeaderStyleSeparateWindow = getMessageHeaderStyle(combo_Read_MessageHeaderStyleSeparateWindow);
        Program.Settings.MessageHeaderStylePreviewPopup = getMessageHeaderStyle(combo_Read_MessageHeaderStylePreviewPopup);

        Program.Settings.InlinedTagsInCompactOptions = (combo_Read_TagsCompact.SelectedIndex == 0) ? ShowTagsOptionsCompact.Full : ShowTagsOptionsCompact.Icons;
        Program.Settings.InlinedTagsInSinglelineOptions = combo_Read_TagsSingleline.SelectedIndex switch
        {
            0 => ShowTagsOptionsSingleline.Full,
            1 => ShowTagsOptionsSingleline.Icons,
            _ => ShowTagsOptionsSingleline.Disabled,
        };

        // Index 0 stores true for selecting the previous message; any other index stores false.
        Program.Settings.AfterDeletingMessageSelectPrevious = combo_Read_AfterDeleteMessageSelect.SelectedIndex == 0;
    }

    /// <summary>
    /// Builds a new map from setting key to the controls tied to it on every call. A control can
    /// appear under several keys: the four compact-layout controls are listed under all three
    /// layout keys, and the read-marking check box and interval under both MarkInterval and
    /// MarkMessagesRead. Dictionary.Add throws on a repeated key, so each key may appear only once.
    /// </summary>
    protected override Dictionary<string, Control[]> GetAllowedControls()
    {
        Dictionary<string, Control[]> allowedOptionsDictionary = new Dictionary<string, Control[]>();

        allowedOptionsDictionary.Add("AlwaysUseCompactLayoutInMailView", new Control[] { check_Read_UseCompactLayoutIfSmaller, numeric_Read_CompactLayoutWidth, radio_Read_AlwaysUseCompactLayout, radio_Read_AlwaysUseSingleLineLayout });
        allowedOptionsDictionary.Add("EmailSortOrder", new Control[] { comboBox_Read_SortOrder });
        allowedOptionsDictionary.Add("MailViewCompactLayoutWidth", new Control[] { check_Read_UseCompactLayoutIfSmaller, numeric_Read_CompactLayoutWidth, radio_Read_AlwaysUseCompactLayout, radio_Read_AlwaysUseSingleLineLayout });
        allowedOptionsDictionary.Add("ShowCompleteDate", new Control[] { check_Read_ShowFullDate });
        allowedOptionsDictionary.Add("UseCompactLayoutInMailViewForSmallWidth", new Control[] { check_Read_UseCompactLayoutIfSmaller, numeric_Read_CompactLayoutWidth, radio_Read_AlwaysUseCompactLayout, radio_Read_AlwaysUseSingleLineLayout });
        allowedOptionsDictionary.Add("UseGroupsInMailView", new Control[] { check_Read_ShowGroups });
        allowedOptionsDictionary.Add("DefaultMessageBackgroudColor", new Control[] { panel_PreferredStyle_BackColor, button_PreferredStyle_BackColor, radio_PreferredStyle_Background_UseTheme, radio_PreferredStyle_Background_UseSpecified });
        allowedOptionsDictionary.Add("DefaultMessageTextColor", new Control[] { panel_PreferredStyle_TextColor, button_PreferedStyle_TextColor, radio_PreferredStyle_Text_UseTheme, radio_PreferredStyle_Text_UseSpecified });
        allowedOptionsDictionary.Add("UsePreferredFontForFixedPlainText", new Control[] { check_Read_UseFontForFixedPlainText });
        allowedOptionsDictionary.Add("CloseMessageWindowAfterDelete", new Control[] { check_Read_CloseMessageWindowAfterDelete });
        allowedOptionsDictionary.Add("MarkInterval", new Control[] { check_Read_MarkMessagesRead, numeric_Read_MarkInterval });
        allowedOptionsDictionary.Add("MarkMessagesRead", new Control[] { check_Read_MarkMessagesRead, numeric_Read_MarkInterval });
        allowedOptionsDictionary.Add("MarkMessagesReadSeparateWindow", new Control[] { check_Read_MarkReadSeparateWindow });
        allowedOptionsDictionary.Add("ReadInPlaintext", new Control[] { check_Read_ReadInPlaintext });
        allowedOptionsDictionary.Add("ReplaceEmoticonsOnRead", new Control[] { check_Read_ReplaceEmoticonsOnRead });
        allowedOptionsDictionary.Add("ShowEmailAddressInHeader", new Control[] { check_Read_ShowEmailInHeader });
        allowedOptionsDictionary.Add("ShowNameFromContact", new Control[] { check_Read_ShowNameFromContact });
        allowedOptionsDictionary.Add("MessagePreviewNumberOfLines", new Control[] { combo_Read_MessagePreview });
        allowedOptionsDictionary.Add("EnableEmailFadeInAnimation", new Control[] { check_Read_EnableFadeIn });
        allowedOptionsDictionary.Add("MessageHeaderStyleRightLayout", new Control[] { combo_Read_MessageHeaderStyleRight });
        allowedOptionsDictionary.Add("MessageHeaderStyleBottomLayout", new Control[] { combo_Read_MessageHeaderStyleBottom });
        allowedOptionsDictionary.Add("MessageHeaderStyleSeparateWindow", new Control[] { combo_Read_MessageHeaderStyleSeparateWindow });
        allowedOptionsDictionary.Add("MessageHeaderStylePreviewPopup", new Control[] { combo_Read_MessageHeaderStylePreviewPopup });

        return allowedOptionsDictionary;
    }

    /// <summary>
    /// The match is exact and case-sensitive, so a value such as "Compact" gets the default index
    /// instead of 1.
    /// </summary>
    private static int getMessageHeaderStyleIndex(string style, int defaultIndex)
    {
        return style switch
        {
            "compact" => 1,
            "normal" => 0,
            _ => defaultIndex,
        };
    }

    /// <summary>
    /// Inverse of getMessageHeaderStyleIndex, restricted to the two strings that function
    /// recognises.
    /// </summary>
    private static string getMessageHeaderStyle(ComboBoxWithDataGrid combo)
    {
        return combo.SelectedIndex == 1 ? "compact" : "normal";
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Set by the font button when the dialog is confirmed; SaveSettingsInternal persists the font
    /// only while it is true.
    /// </summary>
    private bool fontChanged = false;

    private void button_PreferredStyle_SelectFont_Click(object? sender, EventArgs e)
    {
        // The helper returns true only on a confirmed font, so cancelling leaves the flag
        // unchanged.
        if(SettingsControlsUtils.ShowFontDialog(text_PreferredStyle_DefaultMessageFont, FontDialogOptions.None))
        {
            fontChanged = true;
        }
    }

    private void check_Read_UseCompactLayoutIfSmaller_CheckedChanged(object? sender, EventArgs e)
    {
        // While width-based switching is on, the fixed layout choice is disabled; unchecking it
        // enables both radios again.
        radio_Read_AlwaysUseCompactLayout.Enabled = radio_Read_AlwaysUseSingleLineLayout.Enabled = !check_Read_UseCompactLayoutIfSmaller.Checked;
    }

    private void changeBackColor_Click(object? sender, EventArgs e)
    {
        // On confirm the panel shows the new colour and the control is marked dirty; cancelling
        // changes nothing.
        if(SettingsControlsUtils.ShowColorDialog(this, panel_PreferredStyle_BackColor.BackColor, out Color color))
        {
            panel_PreferredStyle_BackColor.BackColor = color;
            IsDirty = true;
        }
    }

    private void changeTextColor_Click(object? sender, EventArgs e)
    {
        // Same flow as the background picker, for the text colour panel.
        if(SettingsControlsUtils.ShowColorDialog(this, panel_PreferredStyle_TextColor.BackColor, out Color color))
        {
            panel_PreferredStyle_TextColor.BackColor = color;
            IsDirty = true;
        }
    }

    /// <summary>
    /// Fires whenever the pair flips, whether from a click or from LoadSettings, so the picker
    /// stays enabled only for a specified colour.
    /// </summary>
    private void radio_PreferredStyle_Text_UseSpecified_CheckedChanged(object? sender, EventArgs e)
    {
        setEnableToPreferredColors();
    }

    private void radio_PreferredStyle_Background_UseSpecified_CheckedChanged(object? sender, EventArgs e)
    {
        setEnableToPreferredColors();
    }

    private void setEnableToPreferredColors()
    {
        // The panel and button of each colour are enabled only while its use-specified radio is
        // checked.
        button_PreferedStyle_TextColor.Enabled = panel_PreferredStyle_TextColor.Enabled = radio_PreferredStyle_Text_UseSpecified.Checked;
        button_PreferredStyle_BackColor.Enabled = panel_PreferredStyle_BackColor.Enabled = radio_PreferredStyle_Background_UseSpecified.Checked;
    }

    private void radio_PreferredStyle_Text_UseTheme_Click(object? sender, EventArgs e)
    {
        // With AutoCheck off a click changes nothing by itself: the handler inverts this button
        // and sets its partner to the opposite, so exactly one of the pair is checked afterwards.
        // Clicking an already checked button therefore checks the other one.
        ControlRadioButton btn = (ControlRadioButton)sender!;
        btn.Checked = !btn.Checked;
        radio_PreferredStyle_Text_UseSpecified.Checked = !btn.Checked;
    }

    private void radio_PreferredStyle_Text_UseSpecified_Click(object? sender, EventArgs e)
    {
        // Same toggle as the text theme radio, with the theme radio as partner.
        ControlRadioButton btn = (ControlRadioButton)sender!;
        btn.Checked = !btn.Checked;
        radio_PreferredStyle_Text_UseTheme.Checked = !btn.Checked;
    }

    private void radio_PreferredStyle_Background_UseTheme_Click(object? sender, EventArgs e)
    {
        // Same toggle for the background pair, with the use-specified radio as partner.
        ControlRadioButton btn = (ControlRadioButton)sender!;
        btn.Checked = !btn.Checked;
        radio_PreferredStyle_Background_UseSpecified.Checked = !btn.Checked;
    }

    private void radio_PreferredStyle_Background_UseSpecified_Click(object? sender, EventArgs e)
    {
        // Same toggle for the background pair, with the theme radio as partner.
        ControlRadioButton btn = (ControlRadioButton)sender!;
        btn.Checked = !btn.Checked;
        radio_PreferredStyle_Background_UseTheme.Checked = !btn.Checked;
    }

    private void LoadMessagePreviewOptions()
    {
        // The selection is read before the items are replaced and set again afterwards, so the
        // same entry stays selected in the new language; at construction it is -1 and stays so
        // until LoadSettings.
        int previousIndex = combo_Read_MessagePreview.SelectedIndex;

        combo_Read_MessagePreview.Items.Clear();
        // The item order defines the stored number of preview lines, so reordering these calls
        // changes what LoadSettings and SaveSettingsInternal mean by each index.
        combo_Read_MessagePreview.Items.Add(Controls_base.Disabled);
        combo_Read_MessagePreview.Items.Add(Controls_base.Preview1Line);
        combo_Read_MessagePreview.Items.Add(Controls_base.Preview2Lines);
        combo_Read_MessagePreview.Items.Add(Controls_base.Preview3Lines);

        combo_Read_MessagePreview.SelectedIndex = previousIndex;
    }
    #endregion
}
