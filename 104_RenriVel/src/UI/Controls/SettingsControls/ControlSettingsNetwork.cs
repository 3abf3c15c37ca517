/*
 * Shows the proxy part of the settings UI: a description, a button that opens the Windows proxy
 * settings page, and optional proxy credentials. LoadSettings copies stored values into the
 * controls. SaveSettingsInternal writes them back, encrypting the password through
 * Program.MasterPasswordManager, and then calls ApplyProxyCredentials.
 */
namespace RenriVel.UI.Controls.SettingsControls;

using Common.UI.Controls;
using Common.UI.Controls.ControlButtons;
using Common.UI.Controls.ControlTextBox;
using System;
using Utils;

public class ControlSettingsNetwork : ControlSettingsBase
{
    private System.ComponentModel.IContainer? components = null;
    private SeparatorBox group_Network_Proxy;
    private TableLayoutPanelEx table_Network_Proxy;
    private LabelEx label_Network_ProxyDescription;
    private ControlButton button_Network_OpenSystemSettings;
    private LabelEx label_Username;
    private LabelEx label_Password;
    private ControlTextBox textBox_Username;
    private ControlTextBox textBox_Password;
    private ControlCheckBox check_RequiresAuthentication;

    public ControlSettingsNetwork()
    {
        this.InitializeComponent();

        // Puts the brand name into the resource string's format placeholder; the culture handler
        // repeats this so the text follows a language switch.
        label_Network_ProxyDescription.Text = string.Format(Resources.UI.Forms.ProxyDescription, RenriVel.BrandingUtils.BrandName);

        CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;
    }

    private void CultureChanger_CultureChanged(object? sender, EventArgs e)
    {
        label_Network_ProxyDescription.Text = string.Format(Resources.UI.Forms.ProxyDescription, RenriVel.BrandingUtils.BrandName);
    }

    public override void LoadSettings()
    {
        bool checked_RequiresAuth = Program.Settings.NetworkProxyUseAuthentication;

        // Checked is set before the password is filled, so the change handler's clearing of the
        // password box cannot wipe the decrypted value.
        check_RequiresAuthentication.Checked = checked_RequiresAuth;
        textBox_Password.Enabled = textBox_Username.Enabled = checked_RequiresAuth;

        if (!checked_RequiresAuth)
        {
            return;
        }

        textBox_Username.Text = Program.Settings.NetworkProxyUsername;

        // If decryption throws, the exception is swallowed and the password box keeps its current
        // text.
        try
        {
            string password = Program.MasterPasswordManager.Decrypt(Program.Settings.NetworkProxyPassword);

            textBox_Password.Text = password;
        }
        catch
        { }
    }

    public override void SaveSettingsInternal()
    {
        bool checked_RequiresAuth = check_RequiresAuthentication.Checked;

        Program.Settings.NetworkProxyUseAuthentication = checked_RequiresAuth;

        if (checked_RequiresAuth)
        {
            Program.Settings.NetworkProxyUsername = textBox_Username.Text;
            // A null result from Encrypt is stored as an empty string.
            Program.Settings.NetworkProxyPassword = Program.MasterPasswordManager.Encrypt(textBox_Password.Text) ?? string.Empty;
        }
        else
        {
            // Turning authentication off erases the stored credentials, so a later load shows
            // empty fields.
            Program.Settings.NetworkProxyUsername = string.Empty;
            Program.Settings.NetworkProxyPassword = string.Empty;
        }

        RenriVel.Utils.Utils.ApplyProxyCredentials();
    }

    private void button_Network_OpenSystemSettings_Click(object? sender, EventArgs e)
    {
        UIUtils.OpenUrl("ms-settings:network-proxy");
    }

    private void check_RequiresAuthentication_CheckedChanged(object? sender, EventArgs e)
    {
        bool check_RequiresAuth = check_RequiresAuthentication.Checked;

        textBox_Password.Enabled = textBox_Username.Enabled = check_RequiresAuth;

        // Every toggle clears the password box but keeps the username.
        textBox_Password.Text = string.Empty;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();

            // The singleton's event holds a delegate to this control, so unsubscribing here lets
            // the control be collected after disposal.
            CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The description, button and checkbox span both columns in rows 0 to 2; rows 3 and 4 pair a
    /// label in column 0 with its box in column 1.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsNetwork));
        this.group_Network_Proxy = new SeparatorBox();
        this.table_Network_Proxy = new TableLayoutPanelEx();
        this.label_Network_ProxyDescription = new LabelEx();
        this.button_Network_OpenSystemSettings = new ControlButton();
        this.check_RequiresAuthentication = new ControlCheckBox();
        this.label_Username = new LabelEx();
        this.label_Password = new LabelEx();
        this.textBox_Username = new ControlTextBox();
        this.textBox_Password = new ControlTextBox();
        this.group_Network_Proxy.SuspendLayout();
        this.table_Network_Proxy.SuspendLayout();
        this.SuspendLayout();
        // 
        // group_Network_Proxy
        // 
        resources.ApplyResources(this.group_Network_Proxy, "group_Network_Proxy");
        this.group_Network_Proxy.BoxStyle = SeparatorBox.Style.DoubleLine;
        this.group_Network_Proxy.Controls.Add(this.table_Network_Proxy);
        this.group_Network_Proxy.Name = "group_Network_Proxy";
        // 
        // table_Network_Proxy
        // 
        resources.ApplyResources(this.table_Network_Proxy, "table_Network_Proxy");
        this.table_Network_Proxy.Controls.Add(this.label_Network_ProxyDescription, 0, 0);
        this.table_Network_Proxy.Controls.Add(this.button_Network_OpenSystemSettings, 0, 1);
        this.table_Network_Proxy.Controls.Add(this.check_RequiresAuthentication, 0, 2);
        this.table_Network_Proxy.Controls.Add(this.label_Username, 0, 3);
        this.table_Network_Proxy.Controls.Add(this.textBox_Username, 1, 3);
        this.table_Network_Proxy.Controls.Add(this.label_Password, 0, 4);
        this.table_Network_Proxy.Controls.Add(this.textBox_Password, 1, 4);
        this.table_Network_Proxy.Name = "table_Network_Proxy";
        // 
        // label_Network_ProxyDescription
        // 
        resources.ApplyResources(this.label_Network_ProxyDescription, "label_Network_ProxyDescription");
        this.table_Network_Proxy.SetColumnSpan(this.label_Network_ProxyDescription, 2);
        this.label_Network_ProxyDescription.Name = "label_Network_ProxyDescription";
        // 
        // button_Network_OpenSystemSettings
        // 
        this.table_Network_Proxy.SetColumnSpan(this.button_Network_OpenSystemSettings, 2);
        resources.ApplyResources(this.button_Network_OpenSystemSettings, "button_Network_OpenSystemSettings");
        this.button_Network_OpenSystemSettings.Name = "button_Network_OpenSystemSettings";
        this.button_Network_OpenSystemSettings.Click += this.button_Network_OpenSystemSettings_Click;
        // 
        // check_RequiresAuthentication
        // 
        this.table_Network_Proxy.SetColumnSpan(this.check_RequiresAuthentication, 2);
        resources.ApplyResources(this.check_RequiresAuthentication, "check_RequiresAuthentication");
        this.check_RequiresAuthentication.Name = "check_RequiresAuthentication";
        this.check_RequiresAuthentication.CheckedChanged += this.check_RequiresAuthentication_CheckedChanged;
        // 
        // label_Username
        // 
        resources.ApplyResources(this.label_Username, "label_Username");
        this.label_Username.Name = "label_Username";
        // 
        // label_Password
        // 
        resources.ApplyResources(this.label_Password, "label_Password");
        this.label_Password.Name = "label_Password";
        // 
        // textBox_Username
        // 
        resources.ApplyResources(this.textBox_Username, "textBox_Username");
        this.textBox_Username.Name = "textBox_Username";
        // 
        // textBox_Password
        // 
        resources.ApplyResources(this.textBox_Password, "textBox_Password");
        this.textBox_Password.Name = "textBox_Password";
        this.textBox_Password.UseSystemPasswordChar = true;
        // 
        // ControlSettingsNetwork
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.group_Network_Proxy);
        this.Name = "ControlSettingsNetwork";
        resources.ApplyResources(this, "$this");
        this.group_Network_Proxy.ResumeLayout(false);
        this.group_Network_Proxy.PerformLayout();
        this.table_Network_Proxy.ResumeLayout(false);
        this.table_Network_Proxy.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
