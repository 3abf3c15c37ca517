using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls;
using RenriVel.UI.Rules;

namespace RenriVel.UI.Forms;

/// <summary>
/// The library of rule templates, by group: the chosen template opens as a new rule in the rule
/// editor, and the tags it adds are created when the rule is saved.
/// </summary>
public class FormRuleLibrary : BorderlessBaseForm
{
	private readonly List<ControlRuleLibraryGroupPanel> groupPanels = new();
	private readonly Button buttonCreate;
	private RuleLibraryTemplateItem? selectedTemplate;

	public FormRuleLibrary()
	{
		Text = Resources.UI.CommandPalette.Command_CreateRuleFromLibrary_Title;
		FormBorderStyle = FormBorderStyle.Sizable;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(760, 540);

		var panelGroups = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
		foreach (var group in RuleLibraryCatalog.Groups)
		{
			var items = group.Templates.Select(template => new RuleLibraryTemplateItem(template, ResolveCategoryName, EnsureCategoryName)).ToList();
			var groupPanel = new ControlRuleLibraryGroupPanel(group.Name, items) { Dock = DockStyle.Top };
			groupPanel.SelectedTemplateChanged += (sender, e) => SelectTemplate(groupPanel);
			groupPanel.TemplateDoubleClicked += (sender, e) => CreateRule(groupPanel.SelectedTemplate);
			groupPanels.Add(groupPanel);
		}
		// Docked to the top, the last added stands first, so the groups are added in reverse.
		for (int i = groupPanels.Count - 1; i >= 0; i--)
			panelGroups.Controls.Add(groupPanels[i]);
		if (groupPanels.Count > 0)
			groupPanels[0].Expanded = true;

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom, Padding = new Padding(10) };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		buttonCreate = new Button { Text = Resources.UI.Forms.Ok, AutoSize = true, Enabled = false };
		buttonCreate.Click += (sender, e) => CreateRule(selectedTemplate);
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonCreate);

		Controls.Add(panelGroups);
		Controls.Add(buttons);
		CancelButton = buttonCancel;
	}

	/// <summary>
	/// One template is chosen at a time: choosing in one group clears the others.
	/// </summary>
	private void SelectTemplate(ControlRuleLibraryGroupPanel groupPanel)
	{
		if (groupPanel.SelectedTemplate == null)
		{
			if (groupPanels.All(panel => panel.SelectedTemplate == null))
				selectedTemplate = null;
		}
		else
		{
			selectedTemplate = groupPanel.SelectedTemplate;
			foreach (var other in groupPanels.Where(panel => panel != groupPanel))
				other.ClearSelection();
		}
		buttonCreate.Enabled = selectedTemplate != null;
	}

	private void CreateRule(RuleLibraryTemplateItem? template)
	{
		if (template == null)
			return;

		using var form = new FormEditRule(template.CreateRule(), null, template.PrepareForSave);
		if (form.ShowDialog(this) == DialogResult.OK)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
	}

	/// <summary>
	/// The name of the existing category shown or named as <paramref name="label"/>, else the label.
	/// </summary>
	private static string ResolveCategoryName(string label)
	{
		return Program.CategoryManager is { } categories && categories.TryGetCategoryByLocalizedName(label, out var category) ? category.Name : label;
	}

	/// <summary>
	/// The name of the category <paramref name="name"/> stands for, which is created (for mail, in a
	/// random colour) when there is none.
	/// </summary>
	private static string EnsureCategoryName(string name)
	{
		if (Program.CategoryManager is not { } categories || categories.TryGetCategory(name, out _))
			return name;
		if (categories.TryGetCategoryByLocalizedName(name, out var category))
			return category.Name;
		return categories.AddCategory(name, CategoryManager.GetRandomColor(), 0, ItemType.Mail).Name;
	}
}
