/*
 * A two-page wizard dialog that collects a profile name, folder and color, checks them on Finish
 * and registers the new profile with ProfileManager, exposing it through AddedProfile. The
 * constructor fills in the intro text and picks a random starting color. Typing a name keeps the
 * folder path in step with it, and the folder button or color picker can override their fields.
 * selectedProfileColor is shared by the picker, the display logic and the final Add call. Any
 * failed check on Finish shows a warning and sets e.Cancel, so the dialog stays open on the page.
 */
namespace RenriVel.UI.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using RenriVel.Accounts;
	using RenriVel.Common.UI;
	using RenriVel.Common.UI.Controls;
	using RenriVel.Common.UI.Profiles;
	using RenriVel.Common.UI.Themes;
	using RenriVel.UI.Wizard;
	using RenriVel.Utils;
	using RenriVel.UI.Controls;
	using RenriVel.UI.FileFolderBrowserDialogEx;

	using ResourceStrings = global::RenriVel.Resources.UI.Forms;

	public class wizardAddProfile : BorderlessBaseForm
	{
		private IContainer components;
		private RenriVel.UI.Wizard.Wizard wizard;
		private WizardPage wizardCreateProfile;
		private Header wizardCreateProfile_Header;
		private WizardPage wizardIntro;
		private LabelEx label_ProfileName;
		private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textbox_ProfileName;
		private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textbox_Path;
		private LabelEx label_Path;
		private Header wizardIntro_Header;
		private LabelEx label_Intro1;
		private LabelEx label_Intro2;
		private LabelEx label_Intro3;
		private TableLayoutPanelEx tableLayoutPanelEx2;
		private TableLayoutPanelEx tableLayoutPanelEx1;
		private ControlButton button_ChooseFolder;
		private LabelEx label_Color;
		private ControlColorSelect controlColorSelect;
		/// <summary>
		/// Holds the color that will be stored; controlColorSelect may show a lightened version of
		/// it in dark themes. Color.Empty means no color.
		/// </summary>
		private Color selectedProfileColor;

		/// <summary>
		/// Stays null unless Finish passes every check; callers read it after the dialog closes.
		/// </summary>
		internal StartupProfile AddedProfile { get; private set; }

		/// <summary>
		/// Inicializáló metódus.
		/// </summary>
		public wizardAddProfile()
		{
			this.InitializeComponent();

			this.label_Intro1.Text = string.Format(ResourceStrings.wizardCreateProfileText1, BrandingUtils.BrandName);
			this.label_Intro2.Text = string.Format(ResourceStrings.wizardCreateProfileText2, BrandingUtils.BrandName);
			this.label_Intro3.Text = string.Format(ResourceStrings.wizardCreateProfileText3, BrandingUtils.BrandName);

			// Next(Count) yields an index from 0 to Count - 1, so any palette entry can be the
			// initial color.
			this.SetSelectedProfileColor(ControlAccountColorGridPicker.Colors[Random.Shared.Next(ControlAccountColorGridPicker.Colors.Count)]);
		}

		/// <summary>
		/// Kezelő metódus a form betöltéséhez.
		/// </summary>
		private void wizard_Load(object sender, EventArgs e)
		{
			this.wizard.ActivatePage(this.wizardIntro, true);
		}

		/// <summary>
		/// A profil létrehozó oldal megjelenítését kezelő metódus.
		/// </summary>
		private void CreateProfile_ShowFromNext(object sender, EventArgs e)
		{
			// Reaching the create page through Next enables Back so the user can return to the
			// intro.
			this.wizard.BackEnabled = true;
		}

		/// <summary>
		/// Szövegdoboz változást kezelő metódus.
		/// </summary>
		private void textbox_ProfileName_KeyUp(object sender, KeyEventArgs e)
		{
			string profileName = this.textbox_ProfileName.Text;

			// The path follows the name only while the path is empty or still under the default
			// Profiles folder. For example, the name "Work" gives DefaultDbLocation\Profiles\Work.
			// Once a folder elsewhere is chosen, typing no longer overwrites it, and clearing the
			// name clears a default path.
			string profiles = System.IO.Path.Combine(Program.DefaultDbLocation, "Profiles");
			if (string.IsNullOrWhiteSpace(this.textbox_Path.Text) ||
				this.textbox_Path.Text.StartsWith(profiles, StringComparison.OrdinalIgnoreCase))
				this.textbox_Path.Text = !string.IsNullOrWhiteSpace(profileName) ? System.IO.Path.Combine(profiles, profileName) : string.Empty;
		}

		/// <summary>
		/// Mappaválasztó gomb megnyomását kezelő metódus.
		/// </summary>
		private void button_ChooseFolder_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialogEx folderBrowserDialog = new FolderBrowserDialogEx())
			{
				folderBrowserDialog.SelectedPath = this.textbox_Path.Text;

				// With no path yet, browsing starts in the roaming application data folder, with a
				// trailing separator appended.
				if (string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
					folderBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + 
						System.IO.Path.DirectorySeparatorChar;

				// A chosen folder replaces the path only if
				// CloudPathDetector.AllowDatabasePathUsage accepts it; otherwise the old path
				// stays.
				if (folderBrowserDialog.ShowDialog() == DialogResult.OK &&
					CloudPathDetector.AllowDatabasePathUsage(this, folderBrowserDialog.SelectedPath))
					this.textbox_Path.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void controlColorSelect_Clicked(object sender, EventArgs e)
		{
			using (FormAccountColorPicker dialog = new FormAccountColorPicker())
			{
				dialog.DarkenColors = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme;
				dialog.SelectedColor = this.selectedProfileColor;
				// An empty or transparent choice is normalised to Color.Empty, so "no color" is
				// always stored the same way.
				if (dialog.ShowDialog(this) == DialogResult.OK)
					this.SetSelectedProfileColor(dialog.StoredSelectedColor.IsEmptyOrTransparent() ? Color.Empty : dialog.StoredSelectedColor);
			}
		}

		private void SetSelectedProfileColor(Color color)
		{
			this.selectedProfileColor = color;
			this.controlColorSelect.Color = this.GetDisplayProfileColor(color);
		}

		private Color GetDisplayProfileColor(Color color)
		{
			// In a dark theme a real color is shown lightened by CommonPaintUtils.Lighten, while
			// an empty color stays empty so the control can draw its cross.
			return ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme && !color.IsEmptyOrTransparent() ? CommonPaintUtils.Lighten(color, 1F, -100F) : color;
		}

		/// <summary>
		/// Folyamat végrehajtás gomb megnyomását kezelő metódus.
		/// </summary>
		private void wizard_CloseFromFinish(object sender, CancelEventArgs e)
		{
			string profileName = this.textbox_ProfileName.Text;
			// Caps the name at 255 characters: a 300-character name keeps its first 255, and a
			// shorter name is unchanged.
			profileName = profileName.Substring(0, Math.Min(profileName.Length, 255));
			string profilePath;
			// A whitespace-only name, or a path that TryGetFullProfilePath rejects, stops the
			// finish with a warning.
			if (string.IsNullOrWhiteSpace(profileName) ||
				!ProfileManager.TryGetFullProfilePath(this.textbox_Path.Text.Trim(), out profilePath))
			{
				RenriVel.Common.UI.MessageBox.Show(this, ResourceStrings.ProfileNameAndPathRequired,
					ResourceStrings.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
				return;
			}

			try
			{
				// Errors here are swallowed, and the Exists check below decides the outcome. A
				// folder that already exists passes.
				Directory.CreateDirectory(profilePath);
			}
			catch
			{

			}

			if (!Directory.Exists(profilePath))
			{
				RenriVel.Common.UI.MessageBox.Show(this, ResourceStrings.ProfileNameAndPathRequired,
					ResourceStrings.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
				return;
			}

			// Both duplicate checks ignore case; the path check compares against the full path
			// resolved above.
			if (ProfileManager.Instance.Profiles.Any(p => p.Name.Equals(profileName, StringComparison.OrdinalIgnoreCase)))
			{
				RenriVel.Common.UI.MessageBox.Show(this, ResourceStrings.ProfileNameExists,
					ResourceStrings.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
				return;
			}
			
			if (ProfileManager.Instance.Profiles.Any(p => p.Path.Equals(profilePath, StringComparison.OrdinalIgnoreCase)))
			{
				RenriVel.Common.UI.MessageBox.Show(this, ResourceStrings.ProfilePathAlreadyExists,
					ResourceStrings.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
				return;
			}

			this.AddedProfile = ProfileManager.Instance.Add(profileName, profilePath, this.selectedProfileColor, false);
			Close();
		}

		/// <summary>
		/// Az űrlap komponenseinek kiürítését végző segédművelet.
		/// </summary>
		/// <param name="disposing"><c>true</c>, ha azonnali kiürítés, egyébként <c>false</c>.</param>
		protected override void Dispose(bool disposing)
		{
			// components holds the designer-created components and is released only on an explicit
			// dispose.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Az űrlap komponenseinek összeállítását végző segédművelet.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(wizardAddProfile));
			this.wizard = new RenriVel.UI.Wizard.Wizard();
			this.wizardIntro = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEx2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Intro1 = new RenriVel.Common.UI.Controls.LabelEx();
			this.label_Intro2 = new RenriVel.Common.UI.Controls.LabelEx();
			this.label_Intro3 = new RenriVel.Common.UI.Controls.LabelEx();
			this.wizardIntro_Header = new RenriVel.UI.Wizard.Header();
			this.wizardCreateProfile = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_ProfileName = new RenriVel.Common.UI.Controls.LabelEx();
			this.textbox_ProfileName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.textbox_Path = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.label_Path = new RenriVel.Common.UI.Controls.LabelEx();
			this.button_ChooseFolder = new ControlButton();
			this.label_Color = new LabelEx();
			this.controlColorSelect = new RenriVel.UI.Controls.ControlColorSelect();
			this.wizardCreateProfile_Header = new RenriVel.UI.Wizard.Header();
			this.wizard.SuspendLayout();
			this.wizardIntro.SuspendLayout();
			this.tableLayoutPanelEx2.SuspendLayout();
			this.wizardCreateProfile.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			((ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// wizard
			// 
			this.wizard.Controls.Add(this.wizardIntro);
			this.wizard.Controls.Add(this.wizardCreateProfile);
			resources.ApplyResources(this.wizard, "wizard");
			this.wizard.Name = "wizard";
			this.wizard.Page = this.wizardIntro;
			this.wizard.Pages.AddRange(new RenriVel.UI.Wizard.WizardPage[] {
            this.wizardIntro,
            this.wizardCreateProfile});
			this.wizard.CloseFromFinish += new System.ComponentModel.CancelEventHandler(this.wizard_CloseFromFinish);
			this.wizard.Load += new System.EventHandler(this.wizard_Load);
			// 
			// wizardIntro
			// 
			this.wizardIntro.Controls.Add(this.tableLayoutPanelEx2);
			this.wizardIntro.Controls.Add(this.wizardIntro_Header);
			resources.ApplyResources(this.wizardIntro, "wizardIntro");
			this.wizardIntro.Name = "wizardIntro";
			// 
			// tableLayoutPanelEx2
			// 
			resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
			this.tableLayoutPanelEx2.Controls.Add(this.label_Intro1, 0, 0);
			this.tableLayoutPanelEx2.Controls.Add(this.label_Intro2, 0, 1);
			this.tableLayoutPanelEx2.Controls.Add(this.label_Intro3, 0, 2);
			this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
			// 
			// label_Intro1
			// 
			resources.ApplyResources(this.label_Intro1, "label_Intro1");
			this.label_Intro1.Name = "label_Intro1";
			// 
			// label_Intro2
			// 
			resources.ApplyResources(this.label_Intro2, "label_Intro2");
			this.label_Intro2.Name = "label_Intro2";
			// 
			// label_Intro3
			// 
			resources.ApplyResources(this.label_Intro3, "label_Intro3");
			this.label_Intro3.Name = "label_Intro3";
			// 
			// wizardIntro_Header
			// 
			resources.ApplyResources(this.wizardIntro_Header, "wizardIntro_Header");
			this.wizardIntro_Header.CausesValidation = false;
			this.wizardIntro_Header.Name = "wizardIntro_Header";
			// 
			// wizardCreateProfile
			// 
			this.wizardCreateProfile.Controls.Add(this.tableLayoutPanelEx1);
			this.wizardCreateProfile.Controls.Add(this.wizardCreateProfile_Header);
			resources.ApplyResources(this.wizardCreateProfile, "wizardCreateProfile");
			this.wizardCreateProfile.IsFinishPage = true;
			this.wizardCreateProfile.Name = "wizardCreateProfile";
			this.wizardCreateProfile.ShowFromNext += new System.EventHandler(this.CreateProfile_ShowFromNext);
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.label_ProfileName, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.textbox_ProfileName, 1, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.textbox_Path, 1, 1);
			this.tableLayoutPanelEx1.Controls.Add(this.label_Path, 0, 1);
			this.tableLayoutPanelEx1.Controls.Add(this.button_ChooseFolder, 2, 1);
			this.tableLayoutPanelEx1.Controls.Add(this.label_Color, 0, 2);
			this.tableLayoutPanelEx1.Controls.Add(this.controlColorSelect, 1, 2);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// label_ProfileName
			// 
			resources.ApplyResources(this.label_ProfileName, "label_ProfileName");
			this.label_ProfileName.Name = "label_ProfileName";
			// 
			// textbox_ProfileName
			// 
			this.tableLayoutPanelEx1.SetColumnSpan(this.textbox_ProfileName, 2);
			resources.ApplyResources(this.textbox_ProfileName, "textbox_ProfileName");
			this.textbox_ProfileName.Name = "textbox_ProfileName";
			this.textbox_ProfileName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textbox_ProfileName_KeyUp);
			// 
			// textbox_Path
			// 
			resources.ApplyResources(this.textbox_Path, "textbox_Path");
			this.textbox_Path.Name = "textbox_Path";
			this.textbox_Path.ReadOnly = true;
			// 
			// label_Path
			// 
			resources.ApplyResources(this.label_Path, "label_Path");
			this.label_Path.Name = "label_Path";
			// 
			// button_ChooseFolder
			// 
			resources.ApplyResources(this.button_ChooseFolder, "button_ChooseFolder");
			this.button_ChooseFolder.Name = "button_ChooseFolder";
			this.button_ChooseFolder.Click += new System.EventHandler(this.button_ChooseFolder_Click);
			// 
			// label_Color
			// 
			resources.ApplyResources(this.label_Color, "label_Color");
			this.label_Color.Name = "label_Color";
			// 
			// controlColorSelect
			// 
			this.tableLayoutPanelEx1.SetColumnSpan(this.controlColorSelect, 2);
			resources.ApplyResources(this.controlColorSelect, "controlColorSelect");
			this.controlColorSelect.Color = System.Drawing.Color.Empty;
			this.controlColorSelect.GlyphSize = 20;
			this.controlColorSelect.CrossEmptyColor = true;
			this.controlColorSelect.Name = "controlColorSelect";
			this.controlColorSelect.Clicked += new System.EventHandler(this.controlColorSelect_Clicked);
			// 
			// wizardCreateProfile_Header
			// 
			resources.ApplyResources(this.wizardCreateProfile_Header, "wizardCreateProfile_Header");
			this.wizardCreateProfile_Header.CausesValidation = false;
			this.wizardCreateProfile_Header.Name = "wizardCreateProfile_Header";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.wizard);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "wizardAddProfile";
			this.ShowInTaskbar = false;
			this.wizard.ResumeLayout(false);
			this.wizard.PerformLayout();
			this.wizardIntro.ResumeLayout(false);
			this.wizardIntro.PerformLayout();
			this.tableLayoutPanelEx2.ResumeLayout(false);
			this.tableLayoutPanelEx2.PerformLayout();
			this.wizardCreateProfile.ResumeLayout(false);
			this.wizardCreateProfile.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			((ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
