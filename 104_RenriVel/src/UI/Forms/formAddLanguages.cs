/*
 * Builds a dialog that lists every neutral culture except the invariant one as a checkable item.
 * Items whose two-letter ISO code appears in the caller's list start out checked. Each item wraps
 * a CultureInfo, so the list shows display names while the checked entries can be read back as
 * cultures through SelectedLanguages.
 */
using RenriVel.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
#nullable disable

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Form to select additional languages.
    /// </summary>
    public class formAddLanguages : BorderlessBaseForm
    {
        private IContainer components = null;
        private Common.UI.Controls.ControlButton button_Ok;
        private Common.UI.Controls.ControlButton button_Cancel;
        private CheckedListBox checkList_Languages;
        private Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel1;

        public formAddLanguages() : this(null) { }

        public formAddLanguages(IEnumerable<string> toCheck)
        {
            InitializeComponent();

            foreach (var culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                // The invariant culture is returned among neutral cultures and would otherwise
                // show up as a language.
                if (culture.Equals(CultureInfo.InvariantCulture))
                    continue;

                var check = false;

                if (toCheck != null)
                {
                    foreach (var check1 in toCheck)
                    {
                        // The comparison is ordinal and case-sensitive, so "EN" would not check
                        // English, and codes that match no culture are ignored.
                        if (culture.TwoLetterISOLanguageName == check1)
                        {
                            check = true;
                            break;
                        }
                    }
                }

                checkList_Languages.Items.Add(new UICulture(culture), check);
            }
        }

        public IEnumerable<CultureInfo> SelectedLanguages
        {
            get
            {
                // The getter runs lazily and reads CheckedItems each time it is enumerated, so it
                // reflects the checks at that moment.
                foreach (UICulture culture in checkList_Languages.CheckedItems)
                    yield return culture.Culture;
            }
        }

        private class UICulture
        {
            public UICulture(CultureInfo culture)
            {
                Culture = culture;
            }

            public CultureInfo Culture { get; private set; }

            /// <summary>
            /// The CheckedListBox shows and sorts items by this text.
            /// </summary>
            public override string ToString()
            {
                return Culture.DisplayName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(formAddLanguages));
            this.button_Ok = new RenriVel.Common.UI.Controls.ControlButton();
            this.button_Cancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.checkList_Languages = new System.Windows.Forms.CheckedListBox();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.button_Ok, "button_Ok");
            this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Ok.Name = "button_Ok";
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.checkList_Languages.CheckOnClick = true;
            this.tableLayoutPanel1.SetColumnSpan(this.checkList_Languages, 3);
            resources.ApplyResources(this.checkList_Languages, "checkList_Languages");
            this.checkList_Languages.FormattingEnabled = true;
            this.checkList_Languages.Name = "checkList_Languages";
            this.checkList_Languages.Sorted = true;
            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.checkList_Languages, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_Ok, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_Cancel, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.AcceptButton = this.button_Ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.button_Cancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formAddLanguages";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
