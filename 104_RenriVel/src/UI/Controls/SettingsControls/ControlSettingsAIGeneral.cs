/*
 * Settings page for the AI features: a master on/off switch, a quota check for the built-in
 * service, and the setup of an OpenAI-compatible third-party provider (base URL, API key, primary
 * model, assistant models, web search). LoadSettings fills the controls from Program.Settings and
 * SharedSettings, decrypting the key and reading the model id lists from JSON.
 * SaveSettingsInternal copies the control values and writes them back inside an
 * AIServiceManager.UpdateConfiguration callback. A successful connection test fetches the
 * provider's model ids, and SetThirdPartyModelSource feeds them to both model combos; editing the
 * URL clears them again. Which controls are enabled depends on the master checkbox, the provider
 * checkbox and server edit permissions, all recomputed by UpdateThirdPartyProviderControls.
 */
using RenriVel.AI;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AI.zaltaVikService;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsAIGeneral : ControlSettingsBase
    {
        /// <summary>
        /// Created once in the constructor and used only by the connection test to list the
        /// provider's model ids.
        /// </summary>
        private readonly OpenAICompatibleModelProvider thirdPartyAIModelProvider;
        private IContainer? components;
        private SeparatorBox group_General_General;
        private FlowLayoutPanelEx flowLayoutPanel23;
        private ControlCheckBox check_EnableAI;
        private LabelEx label_Info1;
        private LinkLabelEx linkLabel_MoreInfo;
        private LabelEx label_Info2;
        private LabelEx label_Info3;
        private ControlButton button_CheckQuota;
        private SeparatorBox group_ThirdPartyAIProvider;
        private TableLayoutPanelEx table_ThirdPartyAIProvider;
        private LabelEx label_ThirdPartyDescription;
        private ControlCheckBox check_EnableThirdPartyProvider;
        private LabelEx label_ThirdPartyUrl;
        private LabelEx label_ThirdPartyAPIKey;
        private LabelEx label_ThirdPartyPrimaryModel;
        private LabelEx label_ThirdPartyAssistantModels;
        private ControlTextBox text_ThirdPartyUrl;
        private ControlTextBox text_ThirdPartyAPIKey;
        private ComboBoxWithDataGrid combo_ThirdPartyPrimaryModel;
        private ComboBoxCheckBoxMultiselect combo_ThirdPartyAssistantModels;
        private ControlCheckBox check_ThirdPartyWebSearch;
        private ControlButton button_ThirdPartyTestConnection;
        /// <summary>
        /// Model ids in the order they were fetched or loaded, unsorted. SaveSettingsInternal
        /// stores this whole list as ThirdPartyAIModels, not just the selected entries.
        /// </summary>
        private string[] thirdPartyModelIds = Array.Empty<string>();

        public ControlSettingsAIGeneral()
        {
            InitializeComponent();

            // The provider gets a factory, so an HttpClient is created only when the provider
            // calls it, with hasCallTimeout set to false.
            this.thirdPartyAIModelProvider = new OpenAICompatibleModelProvider(() => RenriVel.Protocols.InteractionControllerExtensions.CreateHttpClient((RenriVel.Accounts.IInteractionController)Program.InteractionController, hasCallTimeout: false));

            // Sets the enabled state right after construction. IsLoaded is not yet set here, so
            // IsSettingAllowedToEdit allows every setting.
            this.UpdateThirdPartyProviderControls();

            // In the designer, localized texts are not loaded and the culture event is not
            // subscribed.
            if (!UIUtils.DesignMode)
            {
                this.loadTexts();

                Utils.CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            // CultureChanger.Instance outlives this control. Without removing the handler, a
            // culture change would still reach loadTexts on the disposed control.
            Utils.CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;

            base.Dispose(disposing);
        }

        public override void LoadSettings()
        {
            this.check_EnableAI.Checked = this.SharedSettings.EnableArtificialIntelligence;

            this.check_EnableThirdPartyProvider.Checked = Program.Settings.UseThirdPartyAIProvider;
            // Setting the URL fires text_ThirdPartyUrl_TextChanged, which clears the model lists.
            // This must happen before SetThirdPartyModelSource below, or the cached models would
            // be wiped right after being applied.
            this.text_ThirdPartyUrl.Text = Program.Settings.ThirdPartyAIUrl;
            // A null result from decryption is shown as an empty key.
            this.text_ThirdPartyAPIKey.Text = DecryptApiKey(Program.Settings.ThirdPartyAIApiKey) ?? string.Empty;
            this.check_ThirdPartyWebSearch.Checked = Program.Settings.ThirdPartyAIWebSearch;
            string[] cachedModels = DeserializeModelIds(Program.Settings.ThirdPartyAIModels);
            // The saved primary model is kept only if it appears in the cached list. For example,
            // cached ["a","b"] with saved primary "c" leaves the combo text empty.
            this.SetThirdPartyModelSource(
                cachedModels,
                Program.Settings.ThirdPartyAIPrimaryModel,
                DeserializeModelIds(Program.Settings.ThirdPartyAIAssistantModels));

            this.UpdateFeatureControls();
            // Also calls UpdateFeatureControls, so the quota button and the third-party controls
            // both match the loaded checkbox states.
            this.UpdateThirdPartyProviderControls();
        }

        public override void SaveSettingsInternal()
        {
            // Every value is read from the controls into locals first, so the configuration
            // callback below works only with these copies.
            bool enableAI = this.check_EnableAI.Checked;
            bool useThirdPartyAIProvider = this.check_EnableThirdPartyProvider.Checked;
            string thirdPartyAIUrl = this.text_ThirdPartyUrl.Text;
            string thirdPartyAIApiKey = this.text_ThirdPartyAPIKey.Text;
            // Saves the complete fetched or loaded model list, so the next LoadSettings can fill
            // the combos without a new connection test.
            string thirdPartyAIModels = SerializeModelIds(this.thirdPartyModelIds);
            string thirdPartyAIPrimaryModel = this.combo_ThirdPartyPrimaryModel.Text;
            string thirdPartyAIAssistantModels = SerializeModelIds(this.combo_ThirdPartyAssistantModels.SelectedItems);
            bool thirdPartyAIWebSearch = this.check_ThirdPartyWebSearch.Checked;

            Settings.Settings settings = Program.Settings;
            // All settings are written inside the UpdateConfiguration callback, so the service
            // manager receives them as one configuration change.
            Program.ServiceProvider.GetRequiredService<Protocols.AI.AIServiceManager>().UpdateConfiguration(() =>
            {
                settings.ThirdPartyAIUrl = thirdPartyAIUrl;
                // The API key is saved encrypted with the master password manager. A null
                // encryption result is stored as an empty string.
                settings.ThirdPartyAIApiKey = EncryptApiKey(thirdPartyAIApiKey);
                settings.ThirdPartyAIModels = thirdPartyAIModels;
                settings.ThirdPartyAIPrimaryModel = thirdPartyAIPrimaryModel;
                settings.ThirdPartyAIAssistantModels = thirdPartyAIAssistantModels;
                settings.ThirdPartyAIWebSearch = thirdPartyAIWebSearch;
                settings.UseThirdPartyAIProvider = useThirdPartyAIProvider;
                settings.EnableArtificialIntelligence = enableAI;
                this.SharedSettings.EnableArtificialIntelligence = enableAI;
            });
        }

        /// <summary>
        /// Maps setting names to their controls. The same names are passed to
        /// IsSettingAllowedToEdit when the enabled state is computed.
        /// </summary>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            Dictionary<string, Control[]> allowedControls = new Dictionary<string, Control[]>();
            allowedControls.Add("EnableArtificialIntelligence", new Control[] { this.check_EnableAI });
            allowedControls.Add("UseThirdPartyAIProvider", new Control[] { this.check_EnableThirdPartyProvider });
            allowedControls.Add("ThirdPartyAIUrl", new Control[] { this.text_ThirdPartyUrl });
            allowedControls.Add("ThirdPartyAIApiKey", new Control[] { this.text_ThirdPartyAPIKey });
            allowedControls.Add("ThirdPartyAIPrimaryModel", new Control[] { this.combo_ThirdPartyPrimaryModel });
            allowedControls.Add("ThirdPartyAIAssistantModels", new Control[] { this.combo_ThirdPartyAssistantModels });
            allowedControls.Add("ThirdPartyAIWebSearch", new Control[] { this.check_ThirdPartyWebSearch });
            return allowedControls;
        }

        private static string EncryptApiKey(string value)
        {
            return Program.MasterPasswordManager.Encrypt(value) ?? string.Empty;
        }

        /// <summary>
        /// Null or empty values are returned unchanged. If decryption throws for any reason, the
        /// stored key in Program.Settings is cleared and an empty string is returned, so loading
        /// does not fail on that value.
        /// </summary>
        private static string? DecryptApiKey(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            try
            {
                return Program.MasterPasswordManager.Decrypt(value);
            }
            catch
            {
                Program.Settings.ThirdPartyAIApiKey = string.Empty;
                return string.Empty;
            }
        }

        /// <summary>
        /// Before the page is loaded, nothing is checked. Once loaded, and only when the
        /// third-party provider is ticked, the URL must normalize and a primary model must be
        /// chosen. The first failing check shows an error and returns false; otherwise the base
        /// checks decide.
        /// </summary>
        public override bool CheckSettings()
        {
            if (!this.IsLoaded)
            {
                return true;
            }

            if (this.check_EnableThirdPartyProvider.Checked &&
                !ThirdPartyAIProviderOptions.TryNormalizeBaseUri(this.text_ThirdPartyUrl.Text, out _))
            {
                MessageBox.Show(
                    this,
                    global::RenriVel.Protocols.AI.Resources.Base.ThirdPartyAIInvalidBaseUrl,
                    Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            if (this.check_EnableThirdPartyProvider.Checked &&
                string.IsNullOrWhiteSpace(this.combo_ThirdPartyPrimaryModel.Text))
            {
                MessageBox.Show(
                    this,
                    Resources.UI.Forms.ThirdPartyAIPrimaryModelRequired,
                    Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            return base.CheckSettings();
        }

        private void linkLabel_MoreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.AIInfoUrl));
        }

        private void button_CheckQuota_Click(object sender, EventArgs e)
        {
            // The quota check works only when the current chat service is a zaltaVikService; for
            // any other service the click does nothing.
            if (!(Program.AIServiceManager.GetChatService() is zaltaVikService client))
            {
                return;
            }

            // Any exception thrown by the quota check or the dialogs is swallowed, so a failed
            // check leaves no visible result.
            try
            {
                // Runs GetRemainingQuota as a long operation. A null result ends the handler with
                // no message.
                RemainingQuota? remainingQuota = Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Protocols.AI.Resources.Base.CheckingQuotaTitle, client.GetRemainingQuota);

                if (remainingQuota == null)
                {
                    return;
                }

                // Both quota types test RemainingAiTokens. For example, a Credits quota with 0
                // left gives CreditBalanceLow, which the licensing source shows in place of the
                // quota dialog. Positive values give null and go on to the dialog.
                AIException? ex = remainingQuota.Type switch
                {
                    AiQuotaType.Tokens when (remainingQuota.RemainingAiTokens <= 0) => new AIException(AIError.QuotaExhausted),
                    AiQuotaType.Credits when (remainingQuota.RemainingAiTokens <= 0) => new AIException(AIError.CreditBalanceLow),
                    _ => null,
                };

                if (ex != null)
                {
                    Program.LicensingManager.Source.ShowAIError(this, ex);
                    return;
                }

                List<TaskDialogButton> buttons = new List<TaskDialogButton>();

                // A "buy extra credits" button is offered only for credit-based quotas under a
                // zaltaVikLicenseSource.
                if ((remainingQuota.Type == AiQuotaType.Credits) && (Program.LicensingManager.Source is zaltaVikLicenseSource))
                {
                    buttons.Add(new TaskDialogButton((int)DialogResult.Yes, RenriVel.Protocols.AI.Resources.Base.AIQuotaBuyExtraCredits));
                }

                TaskDialogButton closeButton = new(
                    (int)DialogResult.Cancel,
                    Resources.UI.Forms.Close);

                buttons.Add(closeButton);

                // The content shows the remaining amount and the refill date, or "N/A" when there
                // is no refill date.
                TaskDialog task = new()
                {
                    WindowTitle = RenriVel.Protocols.AI.Resources.Base.AIQuotaTitle,
                    MainInstruction = RenriVel.Protocols.AI.Resources.Base.AIQuotaTitle,
                    Content = String.Format(RenriVel.Protocols.AI.Resources.Base.AiQuotaDescription, remainingQuota.RemainingAiTokens, remainingQuota.RefillDate?.ToShortDateString() ?? "N/A"),
                    MainIcon = MessageBoxIcon.Information,
                    Buttons = buttons.ToArray(),
                };

                // Yes can only come back when the buy button was added above.
                if (task.Show(this) == (int)DialogResult.Yes)
                {
                    UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.BuyExtraAICreditsUrl, zaltaVikLicenseSource.GetActivatedLicenseAdditionalParameters()));
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Tests the URL and key as currently typed, before any save, by fetching the provider's
        /// model list. A successful fetch replaces the combo contents; every failure clears them.
        /// </summary>
        private void button_ThirdPartyTestConnection_Click(object sender, EventArgs e)
        {
            if (!ThirdPartyAIProviderOptions.TryNormalizeBaseUri(this.text_ThirdPartyUrl.Text, out Uri? baseUri))
            {
                // An invalid URL clears any earlier model list before the error is shown.
                this.ClearThirdPartyModelSource();
                MessageBox.Show(
                    this,
                    global::RenriVel.Protocols.AI.Resources.Base.ThirdPartyAIInvalidBaseUrl,
                    Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            try
            {
                string apiKey = this.text_ThirdPartyAPIKey.Text;
                // baseUri is non-null here because TryNormalizeBaseUri returned true. The key is
                // sent as typed in plain text, not the encrypted stored value.
                IReadOnlyList<string>? modelIds = Program.LongOperationService.AwaitTaskAsLongOperation(
                    this.button_ThirdPartyTestConnection.Text,
                    async cancellationToken => await this.thirdPartyAIModelProvider.GetModelIdsAsync(baseUri!, apiKey, cancellationToken));

                // A null result leaves the current model lists unchanged.
                if (modelIds is null)
                {
                    return;
                }

                // A reachable endpoint that lists no models is treated as a failure.
                if (modelIds.Count == 0)
                {
                    this.ClearThirdPartyModelSource();
                    MessageBox.Show(
                        this,
                        Resources.UI.Forms.ThirdPartyAINoModelsFound,
                        Resources.UI.Forms.ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // Ordinal set for the exact-match membership checks below.
                HashSet<string> availableModels = modelIds.ToHashSet(StringComparer.Ordinal);
                string primaryModel = this.combo_ThirdPartyPrimaryModel.Text;
                // The current primary model is kept if the provider still offers it. Otherwise the
                // alphabetically first id is used; for example, current "x" with fetched
                // ["m2","m1"] becomes "m1".
                if (!availableModels.Contains(primaryModel))
                {
                    primaryModel = modelIds
                        .OrderBy(modelId => modelId)
                        .First();
                }

                // Only assistant models the provider still offers stay selected.
                string[] selectedAssistantModels = this.combo_ThirdPartyAssistantModels.SelectedItems
                    .Where(availableModels.Contains)
                    .ToArray();

                this.SetThirdPartyModelSource(modelIds, primaryModel, selectedAssistantModels);

                MessageBox.Show(
                    this,
                    Resources.UI.Forms.ThirdPartyAIConnectionSucceeded,
                    Resources.UI.Forms.OperationCompleted,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any exception clears the model lists and is turned into a user-facing message by
                // GetThirdPartyConnectionErrorMessage.
                this.ClearThirdPartyModelSource();
                MessageBox.Show(
                    this,
                    GetThirdPartyConnectionErrorMessage(ex),
                    Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void ClearThirdPartyModelSource()
        {
            this.SetThirdPartyModelSource(Array.Empty<string>(), string.Empty, Array.Empty<string>());
        }

        /// <summary>
        /// Unwraps one TargetInvocationException level, then maps known failures to localized
        /// texts. 401/403 means an authentication failure, 404 means the models endpoint was not
        /// found, JSON errors mean an invalid response, and cancellation means a timeout. Any other
        /// exception shows its own message.
        /// </summary>
        private static string GetThirdPartyConnectionErrorMessage(Exception ex)
        {
            if (ex is TargetInvocationException { InnerException: not null } tie)
            {
                ex = tie.InnerException;
            }

            return ex switch
            {
                OpenAICompatibleModelProvider.ModelsRequestException { StatusCode: HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden } =>
                    Resources.UI.Forms.ThirdPartyAIAuthenticationFailed,
                OpenAICompatibleModelProvider.ModelsRequestException { StatusCode: HttpStatusCode.NotFound } =>
                    Resources.UI.Forms.ThirdPartyAIModelsEndpointNotFound,
                JsonException =>
                    Resources.UI.Forms.ThirdPartyAIInvalidModelsResponse,
                TaskCanceledException =>
                    Resources.UI.Forms.ThirdPartyAIConnectionTimedOut,
                _ => ex.Message,
            };
        }

        private void check_EnableAI_CheckedChanged(object sender, EventArgs e)
        {
            // SharedSettings changes on every toggle, not only on save.
            this.SharedSettings.EnableArtificialIntelligence = this.check_EnableAI.Checked;

            this.UpdateFeatureControls();
            this.UpdateThirdPartyProviderControls();
        }

        private void check_EnableThirdPartyProvider_CheckedChanged(object sender, EventArgs e)
        {
            // Turning the provider on is checked against licensing. If restricted, unchecking
            // raises this handler again with Checked false, and that second call updates the
            // controls.
            if (this.check_EnableThirdPartyProvider.Checked &&
                Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.ThirdPartyAIProvider, true))
            {
                this.check_EnableThirdPartyProvider.Checked = false;
                return;
            }

            this.UpdateThirdPartyProviderControls();
        }

        private void text_ThirdPartyUrl_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A new URL may point to another endpoint, so models fetched from the old one are
            // discarded and the test button's state is recomputed.
            this.ClearThirdPartyModelSource();
            this.UpdateThirdPartyProviderControls();
        }

        private void CultureChanger_CultureChanged(object? sender, EventArgs e)
        {
            this.loadTexts();
        }

        private void loadTexts()
        {
            this.label_Info1.Text = String.Format(Resources.UI.Controls_base.ControlSettingsAIDescription1, BrandingUtils.ShortBrandName);
            this.label_Info2.Text = String.Format(Resources.UI.Controls_base.ControlSettingsAIDescription2, BrandingUtils.ShortBrandName);
            this.label_Info3.Text = String.Format(Resources.UI.Controls_base.ControlSettingsAIDescription3, BrandingUtils.ShortBrandName);
        }

        private void UpdateFeatureControls()
        {
            bool masterEnabled = this.check_EnableAI.Checked;
            bool usingThirdPartyProvider = this.check_EnableThirdPartyProvider.Checked;

            // The quota button needs AI on, the built-in provider in use (third party unticked),
            // and a license source other than the Microsoft Store.
            bool quotaVisible = masterEnabled && !usingThirdPartyProvider && Program.LicensingManager.Source is not MicrosoftStoreLicenseSource;

            this.button_CheckQuota.Enabled = quotaVisible;
        }

        private void UpdateThirdPartyProviderControls()
        {
            bool masterEnabled = this.check_EnableAI.Checked;

            // With AI off, the whole third-party group is disabled whatever the other flags are.
            this.group_ThirdPartyAIProvider.Enabled = masterEnabled;
            this.check_EnableThirdPartyProvider.Enabled =
                masterEnabled && this.IsSettingAllowedToEdit("UseThirdPartyAIProvider");

            // Each field below needs the provider enabled and its own setting to be editable under
            // the server settings.
            bool providerEnabled = masterEnabled && this.check_EnableThirdPartyProvider.Checked;
            bool urlEditable = providerEnabled && this.IsSettingAllowedToEdit("ThirdPartyAIUrl");
            bool apiKeyEditable = providerEnabled && this.IsSettingAllowedToEdit("ThirdPartyAIApiKey");
            bool primaryModelEditable = providerEnabled && this.IsSettingAllowedToEdit("ThirdPartyAIPrimaryModel");
            bool assistantModelsEditable = providerEnabled && this.IsSettingAllowedToEdit("ThirdPartyAIAssistantModels");

            this.label_ThirdPartyUrl.Enabled = urlEditable;
            this.text_ThirdPartyUrl.Enabled = urlEditable;
            this.label_ThirdPartyAPIKey.Enabled = apiKeyEditable;
            this.text_ThirdPartyAPIKey.Enabled = apiKeyEditable;
            this.label_ThirdPartyPrimaryModel.Enabled = primaryModelEditable;
            this.combo_ThirdPartyPrimaryModel.Enabled = primaryModelEditable;
            this.label_ThirdPartyAssistantModels.Enabled = assistantModelsEditable;
            this.combo_ThirdPartyAssistantModels.Enabled = assistantModelsEditable;
            this.check_ThirdPartyWebSearch.Enabled =
                providerEnabled && this.IsSettingAllowedToEdit("ThirdPartyAIWebSearch");
            // The test button depends on a valid URL rather than on an edit permission.
            this.button_ThirdPartyTestConnection.Enabled = providerEnabled && this.IsThirdPartyUrlValid();

            this.UpdateFeatureControls();
        }

        private bool IsSettingAllowedToEdit(string settingName)
        {
            // Before the page is loaded, every setting counts as editable; after that,
            // ServerSettings decides.
            return !this.IsLoaded || ServerSettings.Instance.IsSettingAllowedToEdit(settingName);
        }

        /// <summary>
        /// The multiselect combo signals changes through SelectionChanged, so it is hooked here and
        /// true is returned instead of deferring to the base.
        /// </summary>
        protected override bool HandleValueChanged(Control control)
        {
            if (control is ComboBoxCheckBoxMultiselect comboBoxCheckBoxMultiselect)
            {
                comboBoxCheckBoxMultiselect.SelectionChanged += this.ThirdPartyAssistantModels_SelectionChanged;
                return true;
            }

            return base.HandleValueChanged(control);
        }

        /// <summary>
        /// Mirror of HandleValueChanged: removes the SelectionChanged handler for the multiselect
        /// combo.
        /// </summary>
        protected override void ReleaseValueChanged(Control control)
        {
            if (control is ComboBoxCheckBoxMultiselect comboBoxCheckBoxMultiselect)
            {
                comboBoxCheckBoxMultiselect.SelectionChanged -= this.ThirdPartyAssistantModels_SelectionChanged;
                return;
            }

            base.ReleaseValueChanged(control);
        }

        private void ThirdPartyAssistantModels_SelectionChanged(object? sender, EventArgs e)
        {
            // Selection changes made while settings are reloading do not mark the page dirty.
            if (!this.IsReloading)
            {
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Keeps modelIds unsorted in thirdPartyModelIds, while both combos get the same sorted
        /// items. The primary text is set only on an exact ordinal match, otherwise cleared. The
        /// assistant combo receives the items together with the requested selection.
        /// </summary>
        private void SetThirdPartyModelSource(IEnumerable<string> modelIds, string selectedPrimaryModel, IEnumerable<string> selectedAssistantModels)
        {
            this.thirdPartyModelIds = modelIds.ToArray();

            this.combo_ThirdPartyPrimaryModel.Items.Clear();

            List<IUICheckableItem> modelItems = new();
            foreach (string modelId in this.thirdPartyModelIds)
            {
                modelItems.Add(new ComboBoxItem(modelId, modelId));
            }

            // Sorted by Id with string.CompareTo, which is culture-sensitive, unlike the ordinal
            // membership checks.
            modelItems.Sort((x, y) => x.Id.CompareTo(y.Id));
            this.combo_ThirdPartyPrimaryModel.Items.AddRange(modelItems.Select(item => item.Id));

            this.combo_ThirdPartyPrimaryModel.Text = this.thirdPartyModelIds.Contains(selectedPrimaryModel, StringComparer.Ordinal)
                ? selectedPrimaryModel
                : string.Empty;

            this.combo_ThirdPartyAssistantModels.SetSource(modelItems, selectedAssistantModels);
        }

        /// <summary>
        /// Blank input, JSON "null" and malformed JSON all give an empty array. For example,
        /// ["a","b"] in JSON gives a two-element array.
        /// </summary>
        private static string[] DeserializeModelIds(string? value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Array.Empty<string>();
            }

            try
            {
                return JsonSerializer.Deserialize<string[]>(value) ?? Array.Empty<string>();
            }
            catch (JsonException)
            {
                return Array.Empty<string>();
            }
        }

        private static string SerializeModelIds(IEnumerable<string> modelIds)
        {
            // An empty list serializes to "[]", which DeserializeModelIds reads back as an empty
            // array.
            return JsonSerializer.Serialize(modelIds);
        }

        private bool IsThirdPartyUrlValid()
        {
            // Same normalization rule as CheckSettings and the connection test, so the test button
            // is enabled exactly when the test would accept the URL.
            return ThirdPartyAIProviderOptions.TryNormalizeBaseUri(this.text_ThirdPartyUrl.Text, out _);
        }

        /// <summary>
        /// Builds the layout: the general group with the AI checkbox, info labels, link and quota
        /// button; and the provider group as a two-column table, rows 0 to 7, with label/field
        /// pairs. It also wires the CheckedChanged, TextChanged, Click and LinkClicked handlers
        /// used above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSettingsAIGeneral));
            this.group_General_General = new SeparatorBox();
            this.flowLayoutPanel23 = new FlowLayoutPanelEx();
            this.check_EnableAI = new ControlCheckBox();
            this.label_Info1 = new LabelEx();
            this.label_Info2 = new LabelEx();
            this.label_Info3 = new LabelEx();
            this.linkLabel_MoreInfo = new LinkLabelEx();
            this.button_CheckQuota = new ControlButton();
            this.group_ThirdPartyAIProvider = new SeparatorBox();
            this.table_ThirdPartyAIProvider = new TableLayoutPanelEx();
            this.label_ThirdPartyDescription = new LabelEx();
            this.check_EnableThirdPartyProvider = new ControlCheckBox();
            this.label_ThirdPartyUrl = new LabelEx();
            this.label_ThirdPartyAPIKey = new LabelEx();
            this.label_ThirdPartyPrimaryModel = new LabelEx();
            this.label_ThirdPartyAssistantModels = new LabelEx();
            this.text_ThirdPartyUrl = new ControlTextBox();
            this.text_ThirdPartyAPIKey = new ControlTextBox();
            this.combo_ThirdPartyPrimaryModel = new ComboBoxWithDataGrid();
            this.combo_ThirdPartyAssistantModels = new ComboBoxCheckBoxMultiselect();
            this.check_ThirdPartyWebSearch = new ControlCheckBox();
            this.button_ThirdPartyTestConnection = new ControlButton();
            this.group_General_General.SuspendLayout();
            this.flowLayoutPanel23.SuspendLayout();
            this.group_ThirdPartyAIProvider.SuspendLayout();
            this.table_ThirdPartyAIProvider.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_General_General
            // 
            resources.ApplyResources(this.group_General_General, "group_General_General");
            this.group_General_General.BoxStyle = SeparatorBox.Style.Title;
            this.group_General_General.Controls.Add(this.flowLayoutPanel23);
            this.group_General_General.Name = "group_General_General";
            // 
            // flowLayoutPanel23
            // 
            resources.ApplyResources(this.flowLayoutPanel23, "flowLayoutPanel23");
            this.flowLayoutPanel23.Controls.Add(this.check_EnableAI);
            this.flowLayoutPanel23.Controls.Add(this.label_Info1);
            this.flowLayoutPanel23.Controls.Add(this.label_Info2);
            this.flowLayoutPanel23.Controls.Add(this.label_Info3);
            this.flowLayoutPanel23.Controls.Add(this.linkLabel_MoreInfo);
            this.flowLayoutPanel23.Controls.Add(this.button_CheckQuota);
            this.flowLayoutPanel23.Name = "flowLayoutPanel23";
            // 
            // check_EnableAI
            // 
            this.flowLayoutPanel23.SetFlowBreak(this.check_EnableAI, true);
            resources.ApplyResources(this.check_EnableAI, "check_EnableAI");
            this.check_EnableAI.Name = "check_EnableAI";
            this.check_EnableAI.CheckedChanged += this.check_EnableAI_CheckedChanged;
            // 
            // label_Info1
            // 
            resources.ApplyResources(this.label_Info1, "label_Info1");
            this.label_Info1.Name = "label_Info1";
            // 
            // label_Info2
            // 
            resources.ApplyResources(this.label_Info2, "label_Info2");
            this.label_Info2.Name = "label_Info2";
            // 
            // label_Info3
            // 
            resources.ApplyResources(this.label_Info3, "label_Info3");
            this.flowLayoutPanel23.SetFlowBreak(this.label_Info3, true);
            this.label_Info3.Name = "label_Info3";
            // 
            // linkLabel_MoreInfo
            // 
            resources.ApplyResources(this.linkLabel_MoreInfo, "linkLabel_MoreInfo");
            this.flowLayoutPanel23.SetFlowBreak(this.linkLabel_MoreInfo, true);
            this.linkLabel_MoreInfo.Name = "linkLabel_MoreInfo";
            this.linkLabel_MoreInfo.TabStop = true;
            this.linkLabel_MoreInfo.LinkClicked += this.linkLabel_MoreInfo_LinkClicked;
            // 
            // button_CheckQuota
            // 
            resources.ApplyResources(this.button_CheckQuota, "button_CheckQuota");
            this.button_CheckQuota.Name = "button_CheckQuota";
            this.button_CheckQuota.Click += this.button_CheckQuota_Click;
            // 
            // group_ThirdPartyAIProvider
            // 
            resources.ApplyResources(this.group_ThirdPartyAIProvider, "group_ThirdPartyAIProvider");
            this.group_ThirdPartyAIProvider.BoxStyle = SeparatorBox.Style.Title;
            this.group_ThirdPartyAIProvider.Controls.Add(this.table_ThirdPartyAIProvider);
            this.group_ThirdPartyAIProvider.Name = "group_ThirdPartyAIProvider";
            // 
            // table_ThirdPartyAIProvider
            // 
            resources.ApplyResources(this.table_ThirdPartyAIProvider, "table_ThirdPartyAIProvider");
            this.table_ThirdPartyAIProvider.Controls.Add(this.label_ThirdPartyDescription, 0, 0);
            this.table_ThirdPartyAIProvider.Controls.Add(this.check_EnableThirdPartyProvider, 0, 1);
            this.table_ThirdPartyAIProvider.Controls.Add(this.label_ThirdPartyUrl, 0, 2);
            this.table_ThirdPartyAIProvider.Controls.Add(this.text_ThirdPartyUrl, 1, 2);
            this.table_ThirdPartyAIProvider.Controls.Add(this.label_ThirdPartyAPIKey, 0, 3);
            this.table_ThirdPartyAIProvider.Controls.Add(this.text_ThirdPartyAPIKey, 1, 3);
            this.table_ThirdPartyAIProvider.Controls.Add(this.label_ThirdPartyPrimaryModel, 0, 4);
            this.table_ThirdPartyAIProvider.Controls.Add(this.combo_ThirdPartyPrimaryModel, 1, 4);
            this.table_ThirdPartyAIProvider.Controls.Add(this.label_ThirdPartyAssistantModels, 0, 5);
            this.table_ThirdPartyAIProvider.Controls.Add(this.combo_ThirdPartyAssistantModels, 1, 5);
            this.table_ThirdPartyAIProvider.Controls.Add(this.check_ThirdPartyWebSearch, 0, 6);
            this.table_ThirdPartyAIProvider.Controls.Add(this.button_ThirdPartyTestConnection, 0, 7);
            this.table_ThirdPartyAIProvider.SetColumnSpan(this.label_ThirdPartyDescription, 2);
            this.table_ThirdPartyAIProvider.SetColumnSpan(this.check_EnableThirdPartyProvider, 2);
            this.table_ThirdPartyAIProvider.SetColumnSpan(this.check_ThirdPartyWebSearch, 2);
            this.table_ThirdPartyAIProvider.SetColumnSpan(this.button_ThirdPartyTestConnection, 2);
            this.table_ThirdPartyAIProvider.Name = "table_ThirdPartyAIProvider";
            // 
            // label_ThirdPartyDescription
            // 
            resources.ApplyResources(this.label_ThirdPartyDescription, "label_ThirdPartyDescription");
            this.label_ThirdPartyDescription.Name = "label_ThirdPartyDescription";
            // 
            // check_EnableThirdPartyProvider
            // 
            resources.ApplyResources(this.check_EnableThirdPartyProvider, "check_EnableThirdPartyProvider");
            this.check_EnableThirdPartyProvider.Name = "check_EnableThirdPartyProvider";
            this.check_EnableThirdPartyProvider.CheckedChanged += this.check_EnableThirdPartyProvider_CheckedChanged;
            // 
            // label_ThirdPartyUrl
            // 
            resources.ApplyResources(this.label_ThirdPartyUrl, "label_ThirdPartyUrl");
            this.label_ThirdPartyUrl.Name = "label_ThirdPartyUrl";
            // 
            // label_ThirdPartyAPIKey
            // 
            resources.ApplyResources(this.label_ThirdPartyAPIKey, "label_ThirdPartyAPIKey");
            this.label_ThirdPartyAPIKey.Name = "label_ThirdPartyAPIKey";
            // 
            // label_ThirdPartyPrimaryModel
            // 
            resources.ApplyResources(this.label_ThirdPartyPrimaryModel, "label_ThirdPartyPrimaryModel");
            this.label_ThirdPartyPrimaryModel.Name = "label_ThirdPartyPrimaryModel";
            // 
            // label_ThirdPartyAssistantModels
            // 
            resources.ApplyResources(this.label_ThirdPartyAssistantModels, "label_ThirdPartyAssistantModels");
            this.label_ThirdPartyAssistantModels.Name = "label_ThirdPartyAssistantModels";
            // 
            // text_ThirdPartyUrl
            // 
            resources.ApplyResources(this.text_ThirdPartyUrl, "text_ThirdPartyUrl");
            this.text_ThirdPartyUrl.Name = "text_ThirdPartyUrl";
            this.text_ThirdPartyUrl.TextChanged += this.text_ThirdPartyUrl_TextChanged;
            // 
            // text_ThirdPartyAPIKey
            // 
            resources.ApplyResources(this.text_ThirdPartyAPIKey, "text_ThirdPartyAPIKey");
            this.text_ThirdPartyAPIKey.Name = "text_ThirdPartyAPIKey";
            this.text_ThirdPartyAPIKey.UseSystemPasswordChar = true;
            // 
            // combo_ThirdPartyPrimaryModel
            // 
            resources.ApplyResources(this.combo_ThirdPartyPrimaryModel, "combo_ThirdPartyPrimaryModel");
            this.combo_ThirdPartyPrimaryModel.Name = "combo_ThirdPartyPrimaryModel";
            this.combo_ThirdPartyPrimaryModel.PlaceholderText = resources.GetString("combo_ThirdPartyPrimaryModel.PlaceholderText");
            this.combo_ThirdPartyPrimaryModel.TextEllipsis = false;
            // 
            // combo_ThirdPartyAssistantModels
            // 
            resources.ApplyResources(this.combo_ThirdPartyAssistantModels, "combo_ThirdPartyAssistantModels");
            this.combo_ThirdPartyAssistantModels.Name = "combo_ThirdPartyAssistantModels";
            this.combo_ThirdPartyAssistantModels.PlaceholderText = resources.GetString("combo_ThirdPartyAssistantModels.PlaceholderText");
            this.combo_ThirdPartyAssistantModels.SelectedItemsComparer = null;
            this.combo_ThirdPartyAssistantModels.TextEllipsis = false;
            // 
            // check_ThirdPartyWebSearch
            // 
            resources.ApplyResources(this.check_ThirdPartyWebSearch, "check_ThirdPartyWebSearch");
            this.check_ThirdPartyWebSearch.Name = "check_ThirdPartyWebSearch";
            // 
            // button_ThirdPartyTestConnection
            // 
            resources.ApplyResources(this.button_ThirdPartyTestConnection, "button_ThirdPartyTestConnection");
            this.button_ThirdPartyTestConnection.Name = "button_ThirdPartyTestConnection";
            this.button_ThirdPartyTestConnection.Click += this.button_ThirdPartyTestConnection_Click;
            // 
            // ControlSettingsAIGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.group_ThirdPartyAIProvider);
            this.Controls.Add(this.group_General_General);
            this.Name = "ControlSettingsAIGeneral";
            this.group_General_General.ResumeLayout(false);
            this.group_General_General.PerformLayout();
            this.flowLayoutPanel23.ResumeLayout(false);
            this.flowLayoutPanel23.PerformLayout();
            this.group_ThirdPartyAIProvider.ResumeLayout(false);
            this.table_ThirdPartyAIProvider.ResumeLayout(false);
            this.table_ThirdPartyAIProvider.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
