namespace RenriVel.UI.Forms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using RenriVel.Mail;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Query;
    using RenriVel.UI.Controls;
    using RenriVel.UI.Forms;

    partial class formSearch : ThemeForm
    {
        private SearchTypeEnum searchType;
        private RenriVel.UI.Controls.TextBox.ControlContactTextBox text_Advanced_Standard_To;
        private RenriVel.UI.Controls.TextBox.ControlContactTextBox text_Advanced_Standard_From;
        private formSelectFolder formSelectFolder;
        private IContainer components;
        private Panel panelSimple;
        private Panel panelAdvanced;
        private Button buttonAdvancedSimple;
        private Button buttonAdvancedCancel;
        private Button buttonAdvancedSearch;
        private TabControl tabControl1;
        private TabPage tabStandard;
        private ComboBox combo_Advanced_Standard_Time;
        private Label label_Advanced_Standard_Time;
        private Panel panel_Advanced_Standard_Separator2;
        private Button button_Advanced_Standard_To;
        private Button button_Advanced_Standard_From;
        private Panel panel_Advanced_Standard_Separator1;
        private ComboBox combo_Advanced_Standard_Where;
        private Label label_Advanced_Standard_Where;
        private ComboBox combo_Advanced_Standard_Words;
        private Label label_Advanced_Standard_SearchWords;
        private TabPage tabOther;
        private CheckBox check_Advanced_Other_Flag;
        private CheckBox check_Advanced_Other_Importance;
        private CheckBox combo_Advanced_Other_OnlyItems;
        private CheckBox check_Advanced_Other_OnlyItems1;
        private CheckBox check_Advanced_Other_CaseSensitive;
        private ComboBox combo_Advanced_Other_Flag;
        private ComboBox combo_Advanced_Other_Importance;
        private ComboBox combo_Advanced_Other_IsRead;
        private ComboBox combo_Advanced_Other_HasAttachment;
        private Button button_Advanced_Browse;
        private TextBox text_Advanced_Folders;
        private Label label_Advanced_Folder;
        private Label labelSearchWordPhrase;
        private TextBox textSearch;
        private Button buttonAdvanced;
        private Button buttonSearch;
        private Button buttonCancel;

        /// <summary>
        /// Gets the search string.
        /// </summary>
        /// <value>The search string.</value>
        public string SearchString
        {
            get
            {
                if (this.searchType == SearchTypeEnum.Simple)
                {
                    return this.textSearch.Text;
                }
                else
                {
                    return this.combo_Advanced_Standard_Words.Text;
                }
            }
        }

        /// <summary>
        /// Gets the advanced query.
        /// </summary>
        /// <value>The advanced query.</value>
        public QueryDefinition AdvancedQuery
        {
            get
            {
                QueryCondition query = null;
                QueryCondition localQuery = null;

                if (this.combo_Advanced_Standard_Words.Text.Length > 0)
                {
                    switch (this.combo_Advanced_Standard_Where.SelectedIndex)
                    {
                        case 0: //'Subject, body, senders and recipients'

                            localQuery =
                                new BooleanQuery(
                                    false,
                                    new FieldQuery<string>("subject", this.combo_Advanced_Standard_Words.Text, QueryMatchType.Contains),
                                    new FieldQuery<string>("body", this.combo_Advanced_Standard_Words.Text),
                                    new MailAddressQuery(RenriVel.Storage.MailAddressType.To, this.combo_Advanced_Standard_Words.Text.Trim(';'), null, true),
                                    new MailAddressQuery(RenriVel.Storage.MailAddressType.To, null, this.combo_Advanced_Standard_Words.Text.Trim(';'), true),
                                    new MailAddressQuery(RenriVel.Storage.MailAddressType.From, this.combo_Advanced_Standard_Words.Text.Trim(';'), null, true),
                                    new MailAddressQuery(RenriVel.Storage.MailAddressType.From, null, this.combo_Advanced_Standard_Words.Text.Trim(';'), true));

                            break;
                        case 1: //'Subject and body'

                            localQuery =
                                new BooleanQuery(
                                    false,
                                    new FieldQuery<string>("subject", this.combo_Advanced_Standard_Words.Text, QueryMatchType.Contains),
                                    new FieldQuery<string>("body", this.combo_Advanced_Standard_Words.Text));

                            break;
                        case 2: //'Subject'

                            localQuery =
                                new FieldQuery<string>("subject", this.combo_Advanced_Standard_Words.Text, QueryMatchType.Contains);
                                                
                            break;
                        default:

                            return null;
                    }

                    query = localQuery;
                }

                if (this.text_Advanced_Standard_From.Text != string.Empty)
                {
                    string fromString = this.text_Advanced_Standard_From.Text.Trim(' ', ';');

                    MailAddressCollection addresses;

                    if (MailAddressCollection.TryParse(fromString, out addresses))
                    {
                        List<QueryCondition> queries = new List<QueryCondition>();

                        foreach (MailAddress address in addresses)
                        {
                            if (!string.IsNullOrEmpty(address.Address))
                            {
                                queries.Add(new MailAddressQuery(RenriVel.Storage.MailAddressType.From, null, address.Address, true));
                            }
                        }

                        localQuery = new BooleanQuery(false, queries.ToArray());
                    }
                    else
                    {
                        localQuery =
                        new BooleanQuery(
                            false,
                            new MailAddressQuery(RenriVel.Storage.MailAddressType.From, fromString, null, true),
                            new MailAddressQuery(RenriVel.Storage.MailAddressType.From, null, fromString, true));
                    }

                    if (query != null)
                    {
                        query = new BooleanQuery(
                            true,
                            query,
                            localQuery);
                    }
                    else
                    {
                        query = localQuery;
                    }
                }

                if (this.text_Advanced_Standard_To.Text != string.Empty)
                {
                    string toString = this.text_Advanced_Standard_To.Text.Trim(' ', ';');

                    MailAddressCollection addresses;

                    if (MailAddressCollection.TryParse(toString, out addresses))
                    {
                        List<QueryCondition> queries = new List<QueryCondition>();

                        foreach (MailAddress address in addresses)
                        {
                            if (!string.IsNullOrEmpty(address.Address))
                            {
                                queries.Add(new MailAddressQuery(RenriVel.Storage.MailAddressType.To, null, address.Address, true));
                            }
                        }

                        localQuery = new BooleanQuery(false, queries.ToArray());
                    }
                    else
                    {
                        localQuery =
                        new BooleanQuery(
                            false,
                            new MailAddressQuery(RenriVel.Storage.MailAddressType.To, toString, null, true),
                            new MailAddressQuery(RenriVel.Storage.MailAddressType.To, null, toString, true));
                    }

                    if (query != null)
                    {
                        query = new BooleanQuery(
                            true,
                            query,
                            localQuery);
                    }
                    else
                    {
                        query = localQuery;
                    }
                }

                if (this.combo_Advanced_Standard_Time.Text != "Anytime")
                {
                    switch (this.combo_Advanced_Standard_Time.SelectedIndex)
                    {
                        case 1:

                            localQuery = new DateQuery("date", DateTime.Now.Date.ToUniversalTime(), DateTime.MaxValue);

                            break;
                        case 2:

                            localQuery = new DateQuery("date", DateTime.Now.Date.AddDays(-1).ToUniversalTime(), DateTime.Now.Date.ToUniversalTime());

                            break;
                        case 3: //'In the past week'

                            localQuery = new DateQuery("date", DateTime.Now.Date.AddDays(-7).ToUniversalTime(), DateTime.MaxValue);

                            break;
                        case 4:

                            localQuery = new DateQuery("date", DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek).ToUniversalTime(), DateTime.MaxValue);

                            break;
                        case 5: //'Last work week'

                            localQuery = new DateQuery(
                                    "date",
                                    DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek - 7).ToUniversalTime(),
                                    DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek).ToUniversalTime());

                            break;
                        case 6: //'This month'

                            localQuery = new DateQuery("date", DateTime.Now.Date.AddDays(-DateTime.Now.Day).ToUniversalTime(), DateTime.MaxValue);

                            break;
                        case 7: //'Last month'

                            localQuery = new DateQuery(
                                "date",
                                DateTime.Now.Date.AddDays(-DateTime.Now.Day).AddMonths(-1).ToUniversalTime(),
                                DateTime.Now.Date.AddDays(-DateTime.Now.Day).ToUniversalTime());

                            break;
                    }

                    if (query != null)
                    {
                        query = new BooleanQuery(
                            true,
                            query,
                            localQuery);
                    }
                    else
                    {
                        query = localQuery;
                    }
                }

                if (this.check_Advanced_Other_OnlyItems1.Checked)
                {
                    FlagsQuery tempQuery = new FlagsQuery(2);

                    if (this.combo_Advanced_Other_IsRead.SelectedIndex == 0)
                    {
                        localQuery = tempQuery;
                    }
                    else
                    {
                        localQuery = new NotQuery(tempQuery);
                    }

                    if (query != null)
                    {
                        query = new BooleanQuery(
                            true,
                            query,
                            localQuery);
                    }
                    else
                    {
                        query = localQuery;
                    }
                }

                if (this.check_Advanced_Other_Flag.Checked)
                {
                    FlagsQuery tempQuery = new FlagsQuery(4);

                    if (this.combo_Advanced_Other_Flag.SelectedIndex == 0)
                    {
                        localQuery = tempQuery;
                    }
                    else
                    {
                        localQuery = new NotQuery(tempQuery);
                    }

                    if (query != null)
                    {
                        query = new BooleanQuery(
                            true,
                            query,
                            localQuery);
                    }
                    else
                    {
                        query = localQuery;
                    }
                }

                return new QueryDefinition(query);
            }
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <value>The folders.</value>
        public IEnumerable<Folder> Folders
        {
            get
            {
                foreach (Folder folder in this.formSelectFolder.SelectedFolders)
                {
                    if (((int)folder.Type & 2) > 0)
                    {
                        yield return folder;
                    }
                }
            }
        }

        public bool AllFolders
        {
            get
            {
                foreach (Folder folder in this.formSelectFolder.SelectedFolders)
                {
                    return false;
                }

                return true;
            }
        }

        public SearchTypeEnum SearchType
        {
            get
            {
                return this.searchType;
            }
        }

        public formSearch()
        {
            this.InitializeComponent();

            this.combo_Advanced_Other_Flag.SelectedIndex = 0;
            this.combo_Advanced_Other_HasAttachment.SelectedIndex = 0;
            this.combo_Advanced_Other_IsRead.SelectedIndex = 0;
            this.combo_Advanced_Other_Importance.SelectedIndex = 0;
            this.combo_Advanced_Standard_Where.SelectedIndex = 0;
            this.combo_Advanced_Standard_Time.SelectedIndex = 0;

            this.formSelectFolder = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions { FolderType = FolderType.Mail, Checkboxes = true, CheckSubfolders = true, DefaultTypeOnly = true, ShowArchive = false });
            this.text_Advanced_Folders.Text = Resources.UI.Forms.AllFolders;
        }

        protected override void Dispose(bool disposing)
        {
            this.formSelectFolder.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void textBoxSearchString_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void buttonAdvancedSimple_Click(object sender, EventArgs e)
        {
            this.panelSimple.Visible = true;
            this.panelAdvanced.Visible = false;
            this.ClientSize = this.panelSimple.Size;
            this.Text = Resources.UI.Forms.Search;
            this.textSearch.Text = this.combo_Advanced_Standard_Words.Text;
            this.ActiveControl = this.textSearch;
            this.searchType = SearchTypeEnum.Simple;
        }

        private void buttonAdvanced_Click_1(object sender, EventArgs e)
        {
            this.panelAdvanced.Visible = true;
            this.panelSimple.Visible = false;
            this.ClientSize = this.panelAdvanced.Size;
            this.Text = Resources.UI.Forms.AdvancedSearch;
            this.combo_Advanced_Standard_Words.Text = this.textSearch.Text;
            this.ActiveControl = this.combo_Advanced_Standard_Words;
            this.searchType = SearchTypeEnum.Advanced;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (this.formSelectFolder.ShowDialog(this) == DialogResult.OK)
            {
                this.text_Advanced_Folders.Text = string.Empty;
                bool full = false;

                foreach (Folder folder in this.formSelectFolder.SelectedFolders)
                {
                    if (this.text_Advanced_Folders.Text.Length > 0)
                    {
                        this.text_Advanced_Folders.Text += ";";
                    }
                    else
                    {
                        full = true;
                    }
                    this.text_Advanced_Folders.Text += folder.DisplayName;
                }

                if (!full)
                {
                    this.text_Advanced_Folders.Text = Resources.UI.Forms.AllFolders;
                }
            }
        }

        private void buttonAdvancedFrom_Click(object sender, EventArgs e)
        {
            formSelectContact form = new formSelectContact(formSelectContact.SelectContactType.ChooseEmail, false);

            form.textUsers.Text = this.text_Advanced_Standard_From.Text;

            if (form.ShowDialog() == DialogResult.OK)
            {
                this.text_Advanced_Standard_From.Text = form.textUsers.Text;
            }
        }

        private void buttonAdvancedTo_Click(object sender, EventArgs e)
        {
            formSelectContact form = new formSelectContact(formSelectContact.SelectContactType.ChooseEmail, false);

            form.textUsers.Text = this.text_Advanced_Standard_To.Text;

            if (form.ShowDialog() == DialogResult.OK)
            {
                this.text_Advanced_Standard_To.Text = form.textUsers.Text;
            }
        }

        private void buttonAdvancedSearch_Click(object sender, EventArgs e)
        {
            if (this.text_Advanced_Folders.Text.Length == 0)
            {
                this.DialogResult = DialogResult.None;
                MessageBox.Show(Resources.UI.Forms.YouHavenTSelectedAnyFolders, Resources.UI.Forms.NoFoldersSelected, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formSearch));
            this.panelSimple = new System.Windows.Forms.Panel();
            this.labelSearchWordPhrase = new System.Windows.Forms.Label();
            this.textSearch = new System.Windows.Forms.TextBox();
            this.buttonAdvanced = new System.Windows.Forms.Button();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.buttonAdvancedSimple = new System.Windows.Forms.Button();
            this.buttonAdvancedCancel = new System.Windows.Forms.Button();
            this.buttonAdvancedSearch = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabStandard = new System.Windows.Forms.TabPage();
            this.text_Advanced_Standard_From = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
            this.text_Advanced_Standard_To = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
            this.button_Advanced_Standard_To = new System.Windows.Forms.Button();
            this.combo_Advanced_Standard_Time = new System.Windows.Forms.ComboBox();
            this.label_Advanced_Standard_Time = new System.Windows.Forms.Label();
            this.panel_Advanced_Standard_Separator2 = new System.Windows.Forms.Panel();
            this.label_Advanced_Standard_SearchWords = new System.Windows.Forms.Label();
            this.panel_Advanced_Standard_Separator1 = new System.Windows.Forms.Panel();
            this.button_Advanced_Standard_From = new System.Windows.Forms.Button();
            this.combo_Advanced_Standard_Where = new System.Windows.Forms.ComboBox();
            this.label_Advanced_Standard_Where = new System.Windows.Forms.Label();
            this.combo_Advanced_Standard_Words = new System.Windows.Forms.ComboBox();
            this.tabOther = new System.Windows.Forms.TabPage();
            this.check_Advanced_Other_Flag = new System.Windows.Forms.CheckBox();
            this.check_Advanced_Other_Importance = new System.Windows.Forms.CheckBox();
            this.combo_Advanced_Other_OnlyItems = new System.Windows.Forms.CheckBox();
            this.check_Advanced_Other_OnlyItems1 = new System.Windows.Forms.CheckBox();
            this.check_Advanced_Other_CaseSensitive = new System.Windows.Forms.CheckBox();
            this.combo_Advanced_Other_Flag = new System.Windows.Forms.ComboBox();
            this.combo_Advanced_Other_Importance = new System.Windows.Forms.ComboBox();
            this.combo_Advanced_Other_IsRead = new System.Windows.Forms.ComboBox();
            this.combo_Advanced_Other_HasAttachment = new System.Windows.Forms.ComboBox();
            this.button_Advanced_Browse = new System.Windows.Forms.Button();
            this.text_Advanced_Folders = new System.Windows.Forms.TextBox();
            this.label_Advanced_Folder = new System.Windows.Forms.Label();
            this.panelSimple.SuspendLayout();
            this.panelAdvanced.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabStandard.SuspendLayout();
            this.tabOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSimple
            // 
            resources.ApplyResources(this.panelSimple, "panelSimple");
            this.panelSimple.Controls.Add(this.labelSearchWordPhrase);
            this.panelSimple.Controls.Add(this.textSearch);
            this.panelSimple.Controls.Add(this.buttonAdvanced);
            this.panelSimple.Controls.Add(this.buttonSearch);
            this.panelSimple.Controls.Add(this.buttonCancel);
            this.panelSimple.Name = "panelSimple";
            // 
            // labelSearchWordPhrase
            // 
            resources.ApplyResources(this.labelSearchWordPhrase, "labelSearchWordPhrase");
            this.labelSearchWordPhrase.Name = "labelSearchWordPhrase";
            // 
            // textSearch
            // 
            resources.ApplyResources(this.textSearch, "textSearch");
            this.textSearch.Name = "textSearch";
            this.textSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchString_KeyDown);
            // 
            // buttonAdvanced
            // 
            resources.ApplyResources(this.buttonAdvanced, "buttonAdvanced");
            this.buttonAdvanced.Name = "buttonAdvanced";
            this.buttonAdvanced.Click += new System.EventHandler(this.buttonAdvanced_Click_1);
            // 
            // buttonSearch
            // 
            this.buttonSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // panelAdvanced
            // 
            resources.ApplyResources(this.panelAdvanced, "panelAdvanced");
            this.panelAdvanced.Controls.Add(this.buttonAdvancedSimple);
            this.panelAdvanced.Controls.Add(this.buttonAdvancedCancel);
            this.panelAdvanced.Controls.Add(this.buttonAdvancedSearch);
            this.panelAdvanced.Controls.Add(this.tabControl1);
            this.panelAdvanced.Controls.Add(this.button_Advanced_Browse);
            this.panelAdvanced.Controls.Add(this.text_Advanced_Folders);
            this.panelAdvanced.Controls.Add(this.label_Advanced_Folder);
            this.panelAdvanced.Name = "panelAdvanced";
            // 
            // buttonAdvancedSimple
            // 
            resources.ApplyResources(this.buttonAdvancedSimple, "buttonAdvancedSimple");
            this.buttonAdvancedSimple.Name = "buttonAdvancedSimple";
            this.buttonAdvancedSimple.UseVisualStyleBackColor = true;
            this.buttonAdvancedSimple.Click += new System.EventHandler(this.buttonAdvancedSimple_Click);
            // 
            // buttonAdvancedCancel
            // 
            this.buttonAdvancedCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonAdvancedCancel, "buttonAdvancedCancel");
            this.buttonAdvancedCancel.Name = "buttonAdvancedCancel";
            this.buttonAdvancedCancel.UseVisualStyleBackColor = true;
            // 
            // buttonAdvancedSearch
            // 
            this.buttonAdvancedSearch.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonAdvancedSearch, "buttonAdvancedSearch");
            this.buttonAdvancedSearch.Name = "buttonAdvancedSearch";
            this.buttonAdvancedSearch.UseVisualStyleBackColor = true;
            this.buttonAdvancedSearch.Click += new System.EventHandler(this.buttonAdvancedSearch_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabStandard);
            this.tabControl1.Controls.Add(this.tabOther);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabStandard
            // 
            this.tabStandard.Controls.Add(this.text_Advanced_Standard_From);
            this.tabStandard.Controls.Add(this.text_Advanced_Standard_To);
            this.tabStandard.Controls.Add(this.button_Advanced_Standard_To);
            this.tabStandard.Controls.Add(this.combo_Advanced_Standard_Time);
            this.tabStandard.Controls.Add(this.label_Advanced_Standard_Time);
            this.tabStandard.Controls.Add(this.panel_Advanced_Standard_Separator2);
            this.tabStandard.Controls.Add(this.label_Advanced_Standard_SearchWords);
            this.tabStandard.Controls.Add(this.panel_Advanced_Standard_Separator1);
            this.tabStandard.Controls.Add(this.button_Advanced_Standard_From);
            this.tabStandard.Controls.Add(this.combo_Advanced_Standard_Where);
            this.tabStandard.Controls.Add(this.label_Advanced_Standard_Where);
            this.tabStandard.Controls.Add(this.combo_Advanced_Standard_Words);
            resources.ApplyResources(this.tabStandard, "tabStandard");
            this.tabStandard.Name = "tabStandard";
            this.tabStandard.UseVisualStyleBackColor = true;
            // 
            // text_Advanced_Standard_From
            // 
            this.text_Advanced_Standard_From.AllowDrop = true;
            this.text_Advanced_Standard_From.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.text_Advanced_Standard_From, "text_Advanced_Standard_From");
            this.text_Advanced_Standard_From.MaxEntries = 10;
            this.text_Advanced_Standard_From.Name = "text_Advanced_Standard_From";
            // 
            // text_Advanced_Standard_To
            // 
            this.text_Advanced_Standard_To.AllowDrop = true;
            this.text_Advanced_Standard_To.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.text_Advanced_Standard_To, "text_Advanced_Standard_To");
            this.text_Advanced_Standard_To.MaxEntries = 10;
            this.text_Advanced_Standard_To.Name = "text_Advanced_Standard_To";
            // 
            // button_Advanced_Standard_To
            // 
            resources.ApplyResources(this.button_Advanced_Standard_To, "button_Advanced_Standard_To");
            this.button_Advanced_Standard_To.Name = "button_Advanced_Standard_To";
            this.button_Advanced_Standard_To.UseVisualStyleBackColor = true;
            this.button_Advanced_Standard_To.Click += new System.EventHandler(this.buttonAdvancedTo_Click);
            // 
            // combo_Advanced_Standard_Time
            // 
            this.combo_Advanced_Standard_Time.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Advanced_Standard_Time.FormattingEnabled = true;
            this.combo_Advanced_Standard_Time.Items.AddRange(new object[] {
            resources.GetString("combo_Advanced_Standard_Time.Items"),
            resources.GetString("combo_Advanced_Standard_Time.Items1"),
            resources.GetString("combo_Advanced_Standard_Time.Items2"),
            resources.GetString("combo_Advanced_Standard_Time.Items3"),
            resources.GetString("combo_Advanced_Standard_Time.Items4"),
            resources.GetString("combo_Advanced_Standard_Time.Items5"),
            resources.GetString("combo_Advanced_Standard_Time.Items6"),
            resources.GetString("combo_Advanced_Standard_Time.Items7")});
            resources.ApplyResources(this.combo_Advanced_Standard_Time, "combo_Advanced_Standard_Time");
            this.combo_Advanced_Standard_Time.Name = "combo_Advanced_Standard_Time";
            // 
            // label_Advanced_Standard_Time
            // 
            resources.ApplyResources(this.label_Advanced_Standard_Time, "label_Advanced_Standard_Time");
            this.label_Advanced_Standard_Time.Name = "label_Advanced_Standard_Time";
            // 
            // panel_Advanced_Standard_Separator2
            // 
            this.panel_Advanced_Standard_Separator2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel_Advanced_Standard_Separator2, "panel_Advanced_Standard_Separator2");
            this.panel_Advanced_Standard_Separator2.Name = "panel_Advanced_Standard_Separator2";
            // 
            // label_Advanced_Standard_SearchWords
            // 
            resources.ApplyResources(this.label_Advanced_Standard_SearchWords, "label_Advanced_Standard_SearchWords");
            this.label_Advanced_Standard_SearchWords.Name = "label_Advanced_Standard_SearchWords";
            // 
            // panel_Advanced_Standard_Separator1
            // 
            this.panel_Advanced_Standard_Separator1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel_Advanced_Standard_Separator1, "panel_Advanced_Standard_Separator1");
            this.panel_Advanced_Standard_Separator1.Name = "panel_Advanced_Standard_Separator1";
            // 
            // button_Advanced_Standard_From
            // 
            resources.ApplyResources(this.button_Advanced_Standard_From, "button_Advanced_Standard_From");
            this.button_Advanced_Standard_From.Name = "button_Advanced_Standard_From";
            this.button_Advanced_Standard_From.UseVisualStyleBackColor = true;
            this.button_Advanced_Standard_From.Click += new System.EventHandler(this.buttonAdvancedFrom_Click);
            // 
            // combo_Advanced_Standard_Where
            // 
            this.combo_Advanced_Standard_Where.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Advanced_Standard_Where.FormattingEnabled = true;
            this.combo_Advanced_Standard_Where.Items.AddRange(new object[] {
            resources.GetString("combo_Advanced_Standard_Where.Items"),
            resources.GetString("combo_Advanced_Standard_Where.Items1"),
            resources.GetString("combo_Advanced_Standard_Where.Items2")});
            resources.ApplyResources(this.combo_Advanced_Standard_Where, "combo_Advanced_Standard_Where");
            this.combo_Advanced_Standard_Where.Name = "combo_Advanced_Standard_Where";
            // 
            // label_Advanced_Standard_Where
            // 
            resources.ApplyResources(this.label_Advanced_Standard_Where, "label_Advanced_Standard_Where");
            this.label_Advanced_Standard_Where.Name = "label_Advanced_Standard_Where";
            // 
            // combo_Advanced_Standard_Words
            // 
            this.combo_Advanced_Standard_Words.FormattingEnabled = true;
            resources.ApplyResources(this.combo_Advanced_Standard_Words, "combo_Advanced_Standard_Words");
            this.combo_Advanced_Standard_Words.Name = "combo_Advanced_Standard_Words";
            // 
            // tabOther
            // 
            this.tabOther.Controls.Add(this.check_Advanced_Other_Flag);
            this.tabOther.Controls.Add(this.check_Advanced_Other_Importance);
            this.tabOther.Controls.Add(this.combo_Advanced_Other_OnlyItems);
            this.tabOther.Controls.Add(this.check_Advanced_Other_OnlyItems1);
            this.tabOther.Controls.Add(this.check_Advanced_Other_CaseSensitive);
            this.tabOther.Controls.Add(this.combo_Advanced_Other_Flag);
            this.tabOther.Controls.Add(this.combo_Advanced_Other_Importance);
            this.tabOther.Controls.Add(this.combo_Advanced_Other_IsRead);
            this.tabOther.Controls.Add(this.combo_Advanced_Other_HasAttachment);
            resources.ApplyResources(this.tabOther, "tabOther");
            this.tabOther.Name = "tabOther";
            this.tabOther.UseVisualStyleBackColor = true;
            // 
            // check_Advanced_Other_Flag
            // 
            resources.ApplyResources(this.check_Advanced_Other_Flag, "check_Advanced_Other_Flag");
            this.check_Advanced_Other_Flag.Name = "check_Advanced_Other_Flag";
            this.check_Advanced_Other_Flag.UseVisualStyleBackColor = true;
            // 
            // check_Advanced_Other_Importance
            // 
            resources.ApplyResources(this.check_Advanced_Other_Importance, "check_Advanced_Other_Importance");
            this.check_Advanced_Other_Importance.Name = "check_Advanced_Other_Importance";
            this.check_Advanced_Other_Importance.UseVisualStyleBackColor = true;
            // 
            // combo_Advanced_Other_OnlyItems
            // 
            resources.ApplyResources(this.combo_Advanced_Other_OnlyItems, "combo_Advanced_Other_OnlyItems");
            this.combo_Advanced_Other_OnlyItems.Name = "combo_Advanced_Other_OnlyItems";
            this.combo_Advanced_Other_OnlyItems.UseVisualStyleBackColor = true;
            // 
            // check_Advanced_Other_OnlyItems1
            // 
            resources.ApplyResources(this.check_Advanced_Other_OnlyItems1, "check_Advanced_Other_OnlyItems1");
            this.check_Advanced_Other_OnlyItems1.Name = "check_Advanced_Other_OnlyItems1";
            this.check_Advanced_Other_OnlyItems1.UseVisualStyleBackColor = true;
            // 
            // check_Advanced_Other_CaseSensitive
            // 
            resources.ApplyResources(this.check_Advanced_Other_CaseSensitive, "check_Advanced_Other_CaseSensitive");
            this.check_Advanced_Other_CaseSensitive.Name = "check_Advanced_Other_CaseSensitive";
            this.check_Advanced_Other_CaseSensitive.UseVisualStyleBackColor = true;
            // 
            // combo_Advanced_Other_Flag
            // 
            this.combo_Advanced_Other_Flag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Advanced_Other_Flag.FormattingEnabled = true;
            this.combo_Advanced_Other_Flag.Items.AddRange(new object[] {
            resources.GetString("combo_Advanced_Other_Flag.Items"),
            resources.GetString("combo_Advanced_Other_Flag.Items1")});
            resources.ApplyResources(this.combo_Advanced_Other_Flag, "combo_Advanced_Other_Flag");
            this.combo_Advanced_Other_Flag.Name = "combo_Advanced_Other_Flag";
            // 
            // combo_Advanced_Other_Importance
            // 
            this.combo_Advanced_Other_Importance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Advanced_Other_Importance.FormattingEnabled = true;
            this.combo_Advanced_Other_Importance.Items.AddRange(new object[] {
            resources.GetString("combo_Advanced_Other_Importance.Items"),
            resources.GetString("combo_Advanced_Other_Importance.Items1"),
            resources.GetString("combo_Advanced_Other_Importance.Items2")});
            resources.ApplyResources(this.combo_Advanced_Other_Importance, "combo_Advanced_Other_Importance");
            this.combo_Advanced_Other_Importance.Name = "combo_Advanced_Other_Importance";
            // 
            // combo_Advanced_Other_IsRead
            // 
            this.combo_Advanced_Other_IsRead.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Advanced_Other_IsRead.FormattingEnabled = true;
            this.combo_Advanced_Other_IsRead.Items.AddRange(new object[] {
            resources.GetString("combo_Advanced_Other_IsRead.Items"),
            resources.GetString("combo_Advanced_Other_IsRead.Items1")});
            resources.ApplyResources(this.combo_Advanced_Other_IsRead, "combo_Advanced_Other_IsRead");
            this.combo_Advanced_Other_IsRead.Name = "combo_Advanced_Other_IsRead";
            // 
            // combo_Advanced_Other_HasAttachment
            // 
            this.combo_Advanced_Other_HasAttachment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Advanced_Other_HasAttachment.FormattingEnabled = true;
            this.combo_Advanced_Other_HasAttachment.Items.AddRange(new object[] {
            resources.GetString("combo_Advanced_Other_HasAttachment.Items"),
            resources.GetString("combo_Advanced_Other_HasAttachment.Items1")});
            resources.ApplyResources(this.combo_Advanced_Other_HasAttachment, "combo_Advanced_Other_HasAttachment");
            this.combo_Advanced_Other_HasAttachment.Name = "combo_Advanced_Other_HasAttachment";
            // 
            // button_Advanced_Browse
            // 
            resources.ApplyResources(this.button_Advanced_Browse, "button_Advanced_Browse");
            this.button_Advanced_Browse.Name = "button_Advanced_Browse";
            this.button_Advanced_Browse.UseVisualStyleBackColor = true;
            this.button_Advanced_Browse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // text_Advanced_Folders
            // 
            resources.ApplyResources(this.text_Advanced_Folders, "text_Advanced_Folders");
            this.text_Advanced_Folders.Name = "text_Advanced_Folders";
            // 
            // label_Advanced_Folder
            // 
            resources.ApplyResources(this.label_Advanced_Folder, "label_Advanced_Folder");
            this.label_Advanced_Folder.Name = "label_Advanced_Folder";
            // 
            // formSearch
            // 
            this.AcceptButton = this.buttonSearch;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelSimple);
            this.Controls.Add(this.panelAdvanced);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formSearch";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panelSimple.ResumeLayout(false);
            this.panelSimple.PerformLayout();
            this.panelAdvanced.ResumeLayout(false);
            this.panelAdvanced.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabStandard.ResumeLayout(false);
            this.tabStandard.PerformLayout();
            this.tabOther.ResumeLayout(false);
            this.tabOther.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
