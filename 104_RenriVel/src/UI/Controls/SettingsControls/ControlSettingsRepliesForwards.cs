/*
 * Reply and forward settings flow between Program.Settings and this control's combo boxes,
 * checkbox and header preview boxes. The constructor builds the layout and, outside design mode,
 * fills the two subject-style combos from the SubjectStyle enum. LoadSettings copies stored values
 * into the controls, and SaveSettingsInternal copies them back, reversing each index conversion.
 * Changing a header-style combo rebuilds its preview text and decides whether the user may edit
 * it. Reload refills the subject combos while keeping their selections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.SettingsControls
{
    public partial class ControlSettingsRepliesForwards : ControlSettingsBase
    {
        public ControlSettingsRepliesForwards()
        {
            InitializeComponent();

            // In design mode the early return skips setComboBoxItems, so the subject-style combos
            // stay without items.
            if (UIUtils.DesignMode)
                return;

            // The designer adds no items to the two subject-style combos, so they must be filled
            // here before LoadSettings assigns their SelectedIndex.
            this.setComboBoxItems();
        }

        public override void LoadSettings()
        {
            // The stored option is one higher than the combo index: option 1 selects index 0 and
            // option 3 selects index 2, the last of the three designer items. SaveSettingsInternal
            // adds the 1 back.
            this.combo_RepliesForwards_EmailForRepliesAndForwards.SelectedIndex = (int)Program.Settings.EmailForRepliesAndForwardsOptions - 1;

            #region Subject modifications

            // The index is the enum's numeric value. This holds only while the items keep the
            // order Enum.GetValues gave them in setComboBoxItems and the values run from zero
            // without gaps.
            this.combo_RepliesForwards_RepliesChangeStyle.SelectedIndex = (int)Program.Settings.SubjectRepliesStyleOptions;
            this.combo_RepliesForwards_ForwardsChangeStyle.SelectedIndex = (int)Program.Settings.SubjectForwardsStyleOptions;

            #endregion

            #region General

            this.check_RepliesForwards_CloseOriginalMessageOnReply.Checked = Program.Settings.CloseOriginalMessageOnReply;
            // These integer settings are used directly as positions in the designer lists, which
            // hold four reply styles and three forward styles.
            this.combo_RepliesForwards_ReplyStyle.SelectedIndex = Program.Settings.OriginalMessageOnReplyStyle;
            this.combo_RepliesForwards_ForwardStyle.SelectedIndex = Program.Settings.OriginalMessageOnForwardStyle;

            #endregion

            #region Reply/forward header

            // The designer wires SelectedIndexChanged handlers on both header combos, and those
            // handlers regenerate the preview text from the chosen style.
            this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex = Program.Settings.ReplyHeaderStyle;
            this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex = Program.Settings.ForwardHeaderStyle;

            #endregion
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.CloseOriginalMessageOnReply = this.check_RepliesForwards_CloseOriginalMessageOnReply.Checked;
            Program.Settings.OriginalMessageOnReplyStyle = this.combo_RepliesForwards_ReplyStyle.SelectedIndex;
            Program.Settings.OriginalMessageOnForwardStyle = this.combo_RepliesForwards_ForwardStyle.SelectedIndex;
            // This reverses the minus one in LoadSettings, so index 0 is stored as option 1.
            Program.Settings.EmailForRepliesAndForwardsOptions = (EmailForRepliesAndForwardsOption)(this.combo_RepliesForwards_EmailForRepliesAndForwards.SelectedIndex + 1);

            #region Replies/forwards header

            Program.Settings.ReplyHeaderStyle = this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex;
            Program.Settings.ForwardHeaderStyle = this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex;

            // Only index 2 (custom) and index 4 (custom HTML) leave the preview box editable, so
            // only then is its text saved as the user's template. For the other indices the text
            // was generated and is not stored.
            if (this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex == 2)
                Program.Settings.SetReplyHeaderCustomStyle(this.text_RepliesForwards_ReplyHeaderPreview.Text);

            if (this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex == 2)
                Program.Settings.SetForwardHeaderCustomStyle(this.text_RepliesForwards_ForwardHeaderPreview.Text);

            if (this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex == 4) // CustomHtml as index 4
                Program.Settings.SetReplyHeaderCustomHtmlStyle(this.text_RepliesForwards_ReplyHeaderPreview.Text);

            if (this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex == 4) // CustomHtml as index 4
                Program.Settings.SetForwardHeaderCustomHtmlStyle(this.text_RepliesForwards_ForwardHeaderPreview.Text);

            #endregion

            // The selected index is cast straight back to SubjectStyle, mirroring the cast in
            // LoadSettings.
            Program.Settings.SubjectRepliesStyleOptions = (SubjectStyle)this.combo_RepliesForwards_RepliesChangeStyle.SelectedIndex;
            Program.Settings.SubjectForwardsStyleOptions = (SubjectStyle)this.combo_RepliesForwards_ForwardsChangeStyle.SelectedIndex;
        }

        public override void Reload()
        {
            this.setComboBoxItems();
        }

        #region Protected methods

        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            // The keys come from nameof on the settings properties, so renaming a property keeps
            // its key in step.
            return new Dictionary<string, Control[]>
            {
                { nameof(Program.Settings.ForwardHeaderCustomStyle), new Control[] { this.combo_RepliesForwards_ForwardHeaderStyle, this.text_RepliesForwards_ForwardHeaderPreview} },
                { nameof(Program.Settings.ForwardHeaderStyle), new Control[] { this.combo_RepliesForwards_ForwardHeaderStyle, this.text_RepliesForwards_ForwardHeaderPreview} },
                { nameof(Program.Settings.CloseOriginalMessageOnReply), new Control[] { this.check_RepliesForwards_CloseOriginalMessageOnReply } },
                { nameof(Program.Settings.OriginalMessageOnForwardStyle), new Control[] { this.combo_RepliesForwards_ForwardStyle } },
                { nameof(Program.Settings.OriginalMessageOnReplyStyle), new Control[] { this.combo_RepliesForwards_ReplyStyle } },
                { nameof(Program.Settings.ReplyHeaderCustomStyle), new Control[] { this.combo_RepliesForwards_ReplyHeaderStyle, this.text_RepliesForwards_ReplyHeaderPreview} },
                { nameof(Program.Settings.ReplyHeaderStyle), new Control[] { this.combo_RepliesForwards_ReplyHeaderStyle, this.text_RepliesForwards_ReplyHeaderPreview} },
                { nameof(Program.Settings.SubjectForwardsStyle), new Control[] { this.combo_RepliesForwards_ForwardsChangeStyle} },
                { nameof(Program.Settings.SubjectRepliesStyle), new Control[] { this.combo_RepliesForwards_RepliesChangeStyle} }
            };
        }

        #endregion

        #region Event handlers

        private void combo_RepliesForwards_ReplyHeaderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The preview text is overwritten on every selection change, so unsaved edits in a
            // custom template are lost when the user switches style and back.
            this.text_RepliesForwards_ReplyHeaderPreview.Text = BaseTextHelpers.GetReplyStyle((HeaderStyle)this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex, true, Program.Settings);
            // For example, index 3 makes the box read-only, while index 2 or 4 lets the user type.
            this.text_RepliesForwards_ReplyHeaderPreview.ReadOnly = this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex != 2 && this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndex != 4; // Custom as index 2 and CustomHtml as index 4
        }

        private void combo_RepliesForwards_ForwardHeaderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This mirrors the reply handler above, using the forward header combo and the forward
            // text builder.
            this.text_RepliesForwards_ForwardHeaderPreview.Text = BaseTextHelpers.GetForwardStyle((HeaderStyle)this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex, true, Program.Settings);
            this.text_RepliesForwards_ForwardHeaderPreview.ReadOnly = this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex != 2 && this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndex != 4; // Custom as index 2 and CustomHtml as index 4
        }

        #endregion

        #region Private methods

        private void setComboBoxItems()
        {
            // Selections are captured before Clear, because clearing the items drops the current
            // selection.
            int previouslySelectedIndexRepliesStyle = this.combo_RepliesForwards_RepliesChangeStyle.SelectedIndex;
            int previouslySelectedIndexForwardsStyle = this.combo_RepliesForwards_ForwardsChangeStyle.SelectedIndex;
            this.combo_RepliesForwards_RepliesChangeStyle.Items.Clear();
            this.combo_RepliesForwards_ForwardsChangeStyle.Items.Clear();

            foreach (SubjectStyle val in Enum.GetValues(typeof(SubjectStyle)))
            {
                this.combo_RepliesForwards_RepliesChangeStyle.Items.Add(BaseTextHelpers.GetReplyStyleExample(val));
                this.combo_RepliesForwards_ForwardsChangeStyle.Items.Add(BaseTextHelpers.GetForwardStyleExample(val));
            }

            // The old index is restored only if the rebuilt list still reaches it. An old value of
            // -1, meaning nothing was selected, also passes the check and is assigned back as -1.
            if (previouslySelectedIndexRepliesStyle < this.combo_RepliesForwards_RepliesChangeStyle.Items.Count)
                this.combo_RepliesForwards_RepliesChangeStyle.SelectedIndex = previouslySelectedIndexRepliesStyle;

            if (previouslySelectedIndexForwardsStyle < this.combo_RepliesForwards_ForwardsChangeStyle.Items.Count)
                this.combo_RepliesForwards_ForwardsChangeStyle.SelectedIndex = previouslySelectedIndexForwardsStyle;

        }

        #endregion
    }
}
