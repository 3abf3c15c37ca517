/*
 * Base user control for a settings page that tracks whether any editable child has changed since
 * the last save. On load it marks itself loaded, disables controls whose setting key the server
 * forbids editing, calls LoadSettings, and then walks the whole child tree, hooking the change
 * events of recognized editor types so that any edit sets IsDirty. SaveSettings calls
 * SaveSettingsInternal and clears IsDirty, but only after load. Dispose removes the
 * shared-settings and per-control subscriptions. It also reports a preferred height that allows
 * for top-docked, auto-sized children wrapping at the proposed width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using static RenriVel.Storage.Data.KeyValueStore;

namespace RenriVel.UI.Controls.SettingsControls;

public class ControlSettingsBase : AutomationViewUserControl, ISettingsControl
{
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty { get; protected set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsLoaded { get; private set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SharedTempSettings SharedSettings { [return: NotNull] get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsReloading { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ApplySettings { get; protected set; }

    /// <summary>
    /// Holds every control that HandleValueChanged accepted, so release walks only these instead of
    /// the whole tree again.
    /// </summary>
    private List<Control> settingControls = [];

    public ControlSettingsBase()
    {
        ShowInAutomationControlView = false;
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        var size = base.GetPreferredSize(proposedSize);

        // A zero or negative width means no width constraint, so there is nothing to wrap against.
        // Under Mono the base size already lays out the docked children at the proposed width.
        if (proposedSize.Width <= 0 || Type.GetType("Mono.Runtime") != null)
        {
            return size;
        }

        var maxWidth = 0;
        var proposedWidth = proposedSize.Width;

        // The usable width is the proposed width minus padding and the non-client border. For
        // example, 400 minus a horizontal padding of 10 and a border of 0 gives 390.
        proposedWidth -= Padding.Horizontal;

        var clientSize = SizeFromClientSize(System.Drawing.Size.Empty);
        maxWidth = Math.Max(maxWidth, proposedWidth - clientSize.Width);

        var deltaHeight = 0;

        foreach (Control control in Controls)
        {
            if (!control.Visible)
            {
                continue;
            }

            // The extra-height sum only holds for a plain vertical stack, so one visible child
            // docked any other way makes the method fall back to the base size.
            if (control.Dock != DockStyle.Top)
            {
                return size;
            }

            if (control.AutoSize)
            {
                // Adds how much taller the child gets when wrapped at maxWidth than when
                // unconstrained. A child 30 high unconstrained and 60 high at 390 adds 30.
                deltaHeight += control.GetPreferredSize(new Size(maxWidth, 0)).Height - control.GetPreferredSize(Size.Empty).Height;
            }
        }

        size.Height += deltaHeight;

        return size;
    }

    public virtual void LoadSettings() { }

    public virtual void SaveSettings()
    {
        // Before OnLoad runs, saving does nothing and IsDirty keeps its value.
        if (IsLoaded)
        {
            SaveSettingsInternal();
            IsDirty = false;
        }
    }

    public virtual bool CheckSettings()
    {
        return true;
    }

    public virtual bool DidSettingsChange()
    {
        return IsDirty;
    }

    public virtual void SaveSettingsInternal() { }

    public virtual void Reload() { }

    protected virtual Dictionary<string, Control[]> GetAllowedControls()
    {
        return [];
    }

    protected override void OnLoad(EventArgs e)
    {
        // Set before base.OnLoad, so Load handlers and any SaveSettings call they make already see
        // the page as loaded.
        IsLoaded = true;

        base.OnLoad(e);

        if (!UIUtils.DesignMode)
        {
            foreach (var value in GetAllowedControls())
            {
                var controls = value.Value;

                foreach (var control in controls)
                {
                    // The AND only ever disables a control, so one already disabled stays
                    // disabled. A control listed under several keys ends up enabled only if every
                    // key allows editing.
                    control.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(value.Key) && control.Enabled;
                }
            }

            LoadSettings();

            // Handlers are attached after LoadSettings, so the values it fills in do not mark the
            // page dirty.
            HandleSettingsChanged(Controls);

            if (SharedSettings is { } sharedSettings)
            {
                sharedSettings.ValueStored += OnSharedSettingsValueStored;
            }
        }
    }

    protected virtual void OnSharedSettingsValueStored(object? sender, ValueStoredEventArgs e)
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (SharedSettings is { } sharedSettings)
            {
                sharedSettings.ValueStored -= OnSharedSettingsValueStored;
            }

            ReleaseSettingsChanged(Controls);
        }
    }

    /// <summary>
    /// Recurses into every nested container, including controls it accepted itself.
    /// </summary>
    protected virtual void HandleSettingsChanged(Control.ControlCollection controls)
    {
        foreach (Control control in controls)
        {
            if (HandleValueChanged(control))
            {
                settingControls.Add(control);
            }

            HandleSettingsChanged(control.Controls);
        }
    }

    protected virtual bool HandleValueChanged(Control control)
    {
        // The first matching case wins. A type that matches several cases is hooked only through
        // the earliest one, and ReleaseValueChanged uses the same order, so it removes that same
        // handler. McpClientSetupControl is recorded, but no handler is attached to it.
        switch (control)
        {
            case ControlTextBox controlTextBox:
                controlTextBox.TextChanged += OnControlValueChanged;
                return true;
            case ControlCheckBox checkBox:
                checkBox.CheckedChanged += OnControlValueChanged;
                return true;
            case ComboBoxWithDataGrid comboBox:
                comboBox.SelectedIndexChanged += OnControlValueChanged;
                return true;
            case ISettingsValueControl settingsValueControl:
                settingsValueControl.ValueChanged += OnControlValueChanged;
                return true;
            case ControlRadioButton radioButton:
                radioButton.CheckedChanged += OnControlValueChanged;
                return true;
            case McpClientSetupControl:
                return true;
        }

        return false;
    }

    protected virtual void ReleaseSettingsChanged(Control.ControlCollection controls)
    {
        foreach (Control control in settingControls)
        {
            ReleaseValueChanged(control);
        }
    }

    protected virtual void ReleaseValueChanged(Control control)
    {
        switch (control)
        {
            case ControlTextBox controlTextBox:
                controlTextBox.TextChanged -= OnControlValueChanged;
                break;
            case ControlCheckBox checkBox:
                checkBox.CheckedChanged -= OnControlValueChanged;
                break;
            case ComboBoxWithDataGrid comboBox:
                comboBox.SelectedIndexChanged -= OnControlValueChanged;
                break;
            case ISettingsValueControl settingsValueControl:
                settingsValueControl.ValueChanged -= OnControlValueChanged;
                break;
            case ControlRadioButton radioButton:
                radioButton.CheckedChanged -= OnControlValueChanged;
                break;
        }
    }

    private void OnControlValueChanged(object? sender, EventArgs e)
    {
        // Changes raised while IsReloading is true, as during a programmatic refresh, leave
        // IsDirty untouched.
        if (!IsReloading)
        {
            IsDirty = true;
        }
    }

    public virtual void ThemeChanged(IColorTheme theme)
    {
    }
}
