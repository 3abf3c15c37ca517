/*
 * A dialog that walks the user through the spelling errors of an HTML document shown read-only in
 * an embedded CEF browser. When the browser first finishes loading, the constructor loads the HTML
 * and hooks document changes, so a spellcheck request starts a search in DocumentSpellChecker.
 * That checker raises NextWord, which fills the suggestion grid, replacement box and title. It
 * also raises End, which lets outside handlers suppress the default completion handling and
 * otherwise reloads the cleaned HTML when words were reported. Toolbar buttons forward ignore, add
 * and replace actions to the checker, and resource requests from the page are filtered.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.UI.Controls;
using RenriVel.UI.SpellChecker;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Dictionaries;
using ControlTextBox = RenriVel.Common.UI.Controls.ControlTextBox;
using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;
using ControlDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// FormSpellCheck.
    /// </summary>
    public class FormSpellCheck : BorderlessBaseFormWithToolbar
    {
        /// <summary>
        /// Contains information about <see cref="FormSpellCheck.End"/> event.
        /// </summary>
        public class EndEventArgs : EventArgs
        {
            /// <summary>
            /// Gets or sets whether to prevent default action after event has finished.
            /// </summary>
            public bool PreventDefault
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Used for Suggest and Add; the constructor and SetSpellChecker also assign it to
        /// documentSpellChecker.SpellChecker, so both always refer to the same checker.
        /// </summary>
        private ISpellChecker spellChecker;

        private IContainer components;

        private ControlTextBox.ControlTextBox ReplacementWord;
        private ControlDataGrid.ControlDataGrid SuggestionList;

        private LabelEx SuggestionsLabel;
        private ControlHtmlEditor htmlEditorControl;
        private DocumentSpellChecker documentSpellChecker;
        private LabelEx TextLabel;
        private LabelEx ReplaceLabel;
        private ControlToolStrip.ControlToolStripButton stripButton_Ignore;
        private ControlToolStrip.ControlToolStripButton stripButton_IgnoreAll;
        private ControlToolStrip.ControlToolStripButton stripButton_Add;
        private ControlToolStrip.ControlToolStripButton stripButton_Replace;
        private ControlToolStrip.ControlToolStripButton stripButton_ReplaceAll;
        private TableLayoutPanelEx tableLayoutPanel1;

        /// <summary>
        /// Contains delegate for <see cref="FormSpellCheck.End"/> event.
        /// </summary>
        public event EventHandler<EndEventArgs> End;

        /// <summary>
        /// Set on every NextWord and cleared when End starts a reload, so End re-reads the document
        /// only after at least one word was reported.
        /// </summary>
        private bool anyWordFound;
        /// <summary>
        /// Blocks repeated completion messages until a later NextWord clears it.
        /// </summary>
        private bool completeMessageShown;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        private FormSpellCheck()
        {
            InitializeComponent();

            // Images and the grid column are set up only at run time, so the designer can open the
            // form.
            if (!UIUtils.DesignMode)
            {
                stripButton_ActionButton.ImageList = MultiResImageResources.Save;
                stripButton_Add.ImageList = MultiResImageResources.SpellcheckAddItem;
                stripButton_Ignore.ImageList = MultiResImageResources.SpellcheckIgnore;
                stripButton_IgnoreAll.ImageList = MultiResImageResources.SpellcheckIgnoreAll;
                stripButton_Replace.ImageList = MultiResImageResources.SpellcheckReplace;
                stripButton_ReplaceAll.ImageList = MultiResImageResources.SpellcheckReplaceAll;

                // The single column uses custom binding, so CellNeedText supplies each row's text
                // from the bound suggestion string.
                ControlDataGrid.DataGridColumn rightColumn = new("text", 50)
                {
                    UseCustomBinding = true
                };

                SuggestionList.Columns.Add(rightColumn);
                SuggestionList.CellNeedText += (sender, de) =>
                {
                    de.Value = de.BoundObject.ToString();
                };
            }
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="spell">Spell checker.</param>
        /// <param name="htmlString">HTML string.</param>
        public FormSpellCheck(ISpellChecker spell, string htmlString, bool waitForLoad = false) : this()
        {
            spellChecker = spell;

            htmlEditorControl.ShowEditItemsInContextMenu = false;
            htmlEditorControl.WebBrowser.ReadOnly = true;

            htmlEditorControl.WebBrowser.ChangeColorsWhenDark = true;
            htmlEditorControl.WebBrowser.BeforeResourceLoad += webBrowser_BeforeResourceLoad;

            documentSpellChecker.SpellChecker = spell;

            // The action button stays disabled until LoadEnd turns it on again.
            if (waitForLoad)
            {
                stripButton_ActionButton.Enabled = false;
            }

            // Captured by the LoadEnd handler, so the DocumentChange hook and the HTML load happen
            // on the first LoadEnd only; any later LoadEnd just re-enables the action button.
            bool firstLoad = true;

            if (!UIUtils.DesignMode)
            {
                htmlEditorControl.WebBrowser.DefaultBackColor = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).MailBackground;
            }

            htmlEditorControl.WebBrowser.LoadEnd += (sender2, e2) =>
            {
                stripButton_ActionButton.Enabled = true;

                if (firstLoad)
                {
                    firstLoad = false;

                    htmlEditorControl.WebBrowser.DocumentChange += (sender3, e3) =>
                    {
                        if (e3.ChangeType == CefWebBrowserEx.DocumentChangeType.SpellcheckRequested)
                        {
                            documentSpellChecker.FindNextMisspelled(false);
                        }
                    };

                    // The HTML is set only after the browser reports its first load, and the CSS
                    // is appended after it.
                    htmlEditorControl.WebBrowser.SetDocumentHtml(htmlString);
                    Mail.MailCss.AppendCss(htmlEditorControl.WebBrowser, Mail.MailCssType.RenriVel);
                }
            };
        }

        private void webBrowser_BeforeResourceLoad(object sender, ResourceLoadEventArgs e)
        {
            var fullUrl = InternetProtocol.MsgProtocol.CreateAbsoluteUrl(e.Frame.Url, e.Request.Url);
            if (fullUrl == null)
            {
                e.Action = CefReturnValue.Cancel;
                return;
            }

            if (fullUrl.StartsWith("img://") || fullUrl == "about:blank")
            {
                e.Action = CefReturnValue.Continue;
                return;
            }

            // Cancel is the default from here on, so any scheme not matched below ends up blocked.
            e.Action = CefReturnValue.Cancel;

            if (fullUrl.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                e.Action = CefReturnValue.Continue;
                return;
            }

            if (fullUrl.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                e.Action = CefReturnValue.Continue;
                return;
            }

            if (fullUrl.StartsWith("http:") || fullUrl.StartsWith("https:"))
            {
                if (Uri.TryCreate(fullUrl, UriKind.Absolute, out Uri? uri))
                {
                    if (BrandingUtils.TrustedImageDomains.Contains(uri.Host))
                    {
                        e.Action = CefReturnValue.Continue;
                    }
                }
            }
        }

        /// <summary>
        /// Sets spell checker.
        /// </summary>
        /// <param name="spell">Spell checker.</param>
        public void SetSpellChecker(ISpellChecker spell)
        {
            spellChecker = spell;
            documentSpellChecker.SpellChecker = spell;
        }

        /// <summary>
        /// Gets inner html.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void GetInnerHtml(CefWebBrowserEx.HtmlCallback callback)
        {
            // The result arrives through the callback, not as a return value, and is cleaned in
            // inline mode.
            htmlEditorControl.WebBrowser.GetCleanedInnerHtml(callback, CefWebBrowserEx.HtmlCleanType.Inline);
        }

        private void stripButton_Save_Click(object sender, EventArgs e)
        {
            // OK here and Cancel from Escape let the caller tell saving from dismissing.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void SuggestionList_DoubleClick(object sender, EventArgs e)
        {
            // Focusing a row already copied its text into ReplacementWord, so a double-click
            // replaces the current word with that suggestion.
            stripButton_Replace_Click(sender, e);
        }

        private void SuggestionList_SelectedIndexChanged(object sender, ControlDataGrid.DataGridFocusedIndexChangedEventArgs e)
        {
            if (SuggestionList.FocusedItem != null)
            {
                // ToString may return null, so an empty string is used instead.
                ReplacementWord.Text = SuggestionList.FocusedItem.ToString() ?? string.Empty;
            }
        }

        private void documentSpellChecker_End(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                // With no words counted, End does nothing at all.
                if (documentSpellChecker.WordCount > 0)
                {
                    // Allow outside code to prevent the dialog
                    var args = new EndEventArgs();
                    End?.Invoke(this, args);
                    // A handler that sets PreventDefault skips both the message and the document
                    // reload.
                    if (args.PreventDefault)
                    {
                        return;
                    }

                    // Show message
                    if (!completeMessageShown && Visible)
                    {
                        Common.UI.MessageBox.Show(this, Resources.UI.Forms.SpellCheckCompleted,
                            Resources.UI.Forms.SpellCheck, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    completeMessageShown = true;

                    // For example, three NextWord events then End give one reload; a second End
                    // with no NextWord between them gives none, because the flag was cleared.
                    if (anyWordFound)
                    {
                        anyWordFound = false;
                        htmlEditorControl.WebBrowser.GetCleanedDocumentHtml(innerHtml =>
                        {
                            // The checker is reset before the cleaned HTML replaces the preview.
                            documentSpellChecker.Reset();

                            //update new editor preview
                            htmlEditorControl.WebBrowser.SetDocumentHtml(innerHtml);

                        }, CefWebBrowserEx.HtmlCleanType.Inline);
                    }
                }
            });
        }

        private void documentSpellChecker_NextWord(object sender, WordCheckEventArgs e)
        {
            // Both flags change right away, before the queued UI update runs.
            anyWordFound = true;
            completeMessageShown = false;
            this.SafeBeginInvoke(() =>
            {
                // Set default
                ReplacementWord.Text = string.Empty;
                ReplacementWord.Focus();

                SuggestionList.BeginUpdate();

                // Focus and data are cleared first so suggestions for the previous word never
                // remain, and a word that is not misspelled leaves the grid empty.
                SuggestionList.FocusedIndex = -1;
                SuggestionList.SetDataSource<string>(null, null);

                // Build suggestions
                if (e.Misspelled)
                {
                    SuggestionList.SetDataSource(
                        new BindableList<string>(
                            spellChecker.Suggest(e.Word).ToList()
                            ), null);
                }

                SuggestionList.EndUpdate();

                if (SuggestionList.DataSource != null &&
                    SuggestionList.DataSource.Count > 0)
                {
                    // The first suggestion is pre-filled; for example, suggestions "their" and
                    // "there" put "their" in the box.
                    ReplacementWord.Text = SuggestionList.DataSource[0]?.ToString();
                }

                // Display
                if (e.Misspelled)
                {
                    // Show word
                    var wordInfo = string.Format(Resources.UI.Forms.Word0Of1,
                        documentSpellChecker.CurrentWordIndex, documentSpellChecker.WordCount);

                    Text = $"{Resources.UI.Forms.FormSpellCheckTitle} - {e.Word} ({wordInfo})";
                }
                else
                {
                    Text = Resources.UI.Forms.FormSpellCheckTitle;
                }
            });
        }

        private void stripButton_Ignore_Click(object sender, EventArgs e)
        {
            documentSpellChecker.FindNextMisspelled(false);
        }

        private void stripButton_IgnoreAll_Click(object sender, EventArgs e)
        {
            documentSpellChecker.IgnoreAll();
        }

        private void stripButton_Add_Click(object sender, EventArgs e)
        {
            // Without a checker the word is not added, but the search still moves on.
            if (spellChecker != null)
                spellChecker.Add(documentSpellChecker.CurrentWord);

            documentSpellChecker.FindNextMisspelled(false);
        }

        private void stripButton_Replace_Click(object sender, EventArgs e)
        {
            // Uses the box text as it stands, whether picked from the list, typed by the user, or
            // left empty.
            documentSpellChecker.ReplaceCurrentWord(ReplacementWord.Text);
        }

        private void stripButton_ReplaceAll_Click(object sender, EventArgs e)
        {
            documentSpellChecker.ReplaceAll(ReplacementWord.Text);
        }

        /// <inheritdoc />
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var eventArgs = new KeyEventArgs(keyData);

            // Only a bare Escape closes the form; Escape with any modifier goes to the base
            // handler.
            if (eventArgs.KeyCode == Keys.Escape && eventArgs.Modifiers == Keys.None)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Builds the six-row layout of label, preview, label, replacement box, label and
        /// suggestion grid, and binds the checker to the preview editor. It leaves the checker's
        /// SpellChecker null until the public constructor assigns it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSpellCheck));
            tableLayoutPanel1 = new TableLayoutPanelEx();
            TextLabel = new LabelEx();
            htmlEditorControl = new ControlHtmlEditor();
            ReplaceLabel = new LabelEx();
            ReplacementWord = new ControlTextBox.ControlTextBox();
            SuggestionsLabel = new LabelEx();
            SuggestionList = new ControlDataGrid.ControlDataGrid();
            documentSpellChecker = new DocumentSpellChecker(components);
            stripButton_Ignore = new ControlToolStrip.ControlToolStripButton();
            stripButton_IgnoreAll = new ControlToolStrip.ControlToolStripButton();
            stripButton_Add = new ControlToolStrip.ControlToolStripButton();
            stripButton_Replace = new ControlToolStrip.ControlToolStripButton();
            stripButton_ReplaceAll = new ControlToolStrip.ControlToolStripButton();
            toolStrip_Center.SuspendLayout();
            panel_Content.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            //
            // stripButton_ActionButton
            //
            resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
            stripButton_ActionButton.Click += stripButton_Save_Click;
            //
            // toolStrip_Center
            //
            toolStrip_Center.Controls.Add(stripButton_Ignore);
            toolStrip_Center.Controls.Add(stripButton_IgnoreAll);
            toolStrip_Center.Controls.Add(stripButton_Add);
            toolStrip_Center.Controls.Add(stripButton_Replace);
            toolStrip_Center.Controls.Add(stripButton_ReplaceAll);
            toolStrip_Center.Items.Add(stripButton_Ignore);
            toolStrip_Center.Items.Add(stripButton_IgnoreAll);
            toolStrip_Center.Items.Add(stripButton_Add);
            toolStrip_Center.Items.Add(stripButton_Replace);
            toolStrip_Center.Items.Add(stripButton_ReplaceAll);
            resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            panel_Content.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(panel_Content, "panel_Content");
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(TextLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(htmlEditorControl, 0, 1);
            tableLayoutPanel1.Controls.Add(ReplaceLabel, 0, 2);
            tableLayoutPanel1.Controls.Add(ReplacementWord, 0, 3);
            tableLayoutPanel1.Controls.Add(SuggestionsLabel, 0, 4);
            tableLayoutPanel1.Controls.Add(SuggestionList, 0, 5);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // TextLabel
            //
            resources.ApplyResources(TextLabel, "TextLabel");
            TextLabel.Name = "TextLabel";
            //
            // htmlEditorControl
            //
            resources.ApplyResources(htmlEditorControl, "htmlEditorControl");
            htmlEditorControl.BorderStyle = BorderStyle.FixedSingle;
            htmlEditorControl.Name = "htmlEditorControl";
            htmlEditorControl.ToolbarVisible = false;
            //
            // ReplaceLabel
            //
            resources.ApplyResources(ReplaceLabel, "ReplaceLabel");
            ReplaceLabel.Name = "ReplaceLabel";
            //
            // ReplacementWord
            //	
            resources.ApplyResources(ReplacementWord, "ReplacementWord");
            ReplacementWord.Name = "ReplacementWord";
            //
            // SuggestionsLabel
            //
            resources.ApplyResources(SuggestionsLabel, "SuggestionsLabel");
            SuggestionsLabel.Name = "SuggestionsLabel";
            //
            // SuggestionList
            //
            SuggestionList.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(SuggestionList, "SuggestionList");
            SuggestionList.Name = "SuggestionList";
            SuggestionList.RowHeight = 21;
            SuggestionList.ShowColumnHeader = false;
            SuggestionList.AutomaticallyResizeColumnsToFit = true;
            SuggestionList.FocusedIndexChanged += new EventHandler<ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(SuggestionList_SelectedIndexChanged);
            SuggestionList.DoubleClick += new EventHandler(SuggestionList_DoubleClick);
            //
            // documentSpellChecker
            //
            documentSpellChecker.Active = true;
            documentSpellChecker.CheckWholeDocument = false;
            documentSpellChecker.EditorControl = htmlEditorControl;
            documentSpellChecker.SpellChecker = null;
            documentSpellChecker.NextWord += new EventHandler<WordCheckEventArgs>(documentSpellChecker_NextWord);
            documentSpellChecker.End += new EventHandler(documentSpellChecker_End);
            //
            // stripButton_Ignore
            // 
            resources.ApplyResources(stripButton_Ignore, "stripButton_Ignore");
            stripButton_Ignore.Name = "stripButton_Ignore";
            stripButton_Ignore.Click += new EventHandler(stripButton_Ignore_Click);
            // 
            // stripButton_IgnoreAll
            // 
            resources.ApplyResources(stripButton_IgnoreAll, "stripButton_IgnoreAll");
            stripButton_IgnoreAll.Name = "stripButton_IgnoreAll";
            stripButton_IgnoreAll.Click += new EventHandler(stripButton_IgnoreAll_Click);
            // 
            // stripButton_Add
            // 
            resources.ApplyResources(stripButton_Add, "stripButton_Add");
            stripButton_Add.Name = "stripButton_Add";
            stripButton_Add.Click += new EventHandler(stripButton_Add_Click);
            // 
            // stripButton_Replace
            // 
            resources.ApplyResources(stripButton_Replace, "stripButton_Replace");
            stripButton_Replace.Name = "stripButton_Replace";
            stripButton_Replace.Click += new EventHandler(stripButton_Replace_Click);
            // 
            // stripButton_ReplaceAll
            // 
            resources.ApplyResources(stripButton_ReplaceAll, "stripButton_ReplaceAll");
            stripButton_ReplaceAll.Name = "stripButton_ReplaceAll";
            stripButton_ReplaceAll.Click += new EventHandler(stripButton_ReplaceAll_Click);
            //
            // FormSpellCheck
            //
            resources.ApplyResources(this, "$this");
            IconLight = (System.Drawing.Icon)resources.GetObject("$this.IconLight");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSpellCheck";
            toolStrip_Center.ResumeLayout(false);
            toolStrip_Center.PerformLayout();
            panel_Content.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // documentSpellChecker was created with this container, so it is disposed together
            // with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
