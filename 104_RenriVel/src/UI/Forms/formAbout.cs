#nullable enable

using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Profiles;
using RenriVel.Common.UI.Themes;
using RenriVel.Licensing;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Protocols.ZaltaVex.Settings;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.UI.Controls;
using RenriVel.UI.Forms;
using RenriVel.UI.Themes;
using RenriVel.Updates;
using RenriVel.Utils;
using Microsoft.Extensions.Logging;
using System.Buffers;
using System.Collections;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO.Compression;
using System.Net.Http.Headers;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Keys = System.Windows.Forms.Keys;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog;

namespace RenriVel.UI.Forms;

internal class formAbout : BorderlessBaseForm
{
  /// <summary>
  /// Thickness of the frame on each side, read once in the constructor. It is used both to grow the
  /// window and to inset the background painting area.
  /// </summary>
  private readonly int borderSize;

  /// <summary>
  /// Used only on macOS, where Present shows the form modelessly. It holds the one open window so
  /// that a second request brings it to the front, and it is reset to null when that window closes.
  /// </summary>
  private static formAbout? instance;

  /// <summary>
  /// Set in KeyDown and cleared in KeyUp or on Deactivate. Together with cKeyDown and delKeyDown,
  /// it lets KeyDown recognise A, C and Delete held at the same time as Control.
  /// </summary>
  private bool aKeyDown;
  private bool cKeyDown;
  private bool delKeyDown;

  /// <summary>
  /// Path of the temporary file that OpenFiles opens repeatedly. It is non-null exactly while files
  /// holds the list of open streams, and CloseFiles resets both fields together.
  /// </summary>
  private string? tempFile;

  private List<FileStream>? files;

  private System.ComponentModel.IContainer? components = null;

  protected formAbout()
  {
    InitializeComponent();

    // InitializeComponent sets ControlBox to false, so this later assignment is the one that takes
    // effect.
    ControlBox = true;

    // Read before Size is assigned, because the outer size adds the border on both sides: a scaled
    // 400×300 area with a 1-pixel border gives a 402×302 window.
    borderSize = base.getCurrentBorderSize();

    Size = ScaleUtils.Scale(this, new Size(BrandingUtils.AboutSize.Width, BrandingUtils.AboutSize.Height)) + new Size(2 * borderSize, 2 * borderSize);

    // The handler is attached to the shared CultureChanger instance, so Dispose must remove it
    // again. Design-time instances skip the subscription.
    if(!CommonUIUtils.DesignMode)
    {
      CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged; 
    }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }

    // Unsubscribes only on explicit disposal, matching the subscription made in the constructor.
    if(disposing)
    {
      CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
    }

    base.Dispose(disposing);
  }

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);

    // The version text starts as the short version followed by a seven-character commit prefix in
    // parentheses. The Zaltavex branch below may put the server version in front of it.
    selectableLabelVersion.Text = GetFriendlyVersionNumber();
    labelCopyright.Text = BrandingUtils.Copyright;

    if (Program.LicensingManager.Source is ZaltavexLicenseSource zaltavexLicenseSource)
    {
      // Go for bigger About window
      labelSubtitle.Font = labelCopyright.Font = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints * 0.9f);
      selectableLabelVersion.Font = labelVersionText.Font = labelWarning.Font = FontCache.TryCreateSemiboldFont(Font.Name, Font.SizeInPoints * 1.1f);
    }
    else
    {
      selectableLabelVersion.Font = labelSubtitle.Font = labelCopyright.Font = labelVersionText.Font = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints);

      if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru")
      {
        labelWarning.Font = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints * 0.85f);
      }
      else
      {
        labelWarning.Font = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints * 0.9f);
      }
    }

    if (Program.LicensingManager.Source is ZaltavexLicenseSource zaltavexSource)
    {
      // Then go with Zaltavex here.
      selectableLabelVersion.ForeColor = labelVersionText.ForeColor = labelWarning.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
      // Design-time pixel coordinates are converted through ScaleUtils so that they follow the
      // form's scaling. The warning label's position and size below are converted the same way.
      flowLayoutPanelVersion.Location = ScaleUtils.Scale(this, new Point(217, 105));

      // Move "Copyright" to the bottom and hide "Subtitle"
      labelCopyright.Dock = System.Windows.Forms.DockStyle.Bottom;
      // Once docked at the bottom, the label's height is fixed at one text line plus 2 pixels.
      labelCopyright.Height = labelCopyright.Font.Height + 2;
      labelCopyright.TextAlign = ContentAlignment.MiddleCenter;
      labelCopyright.ForeColor = Color.FromArgb(0x7d, 0xa0, 0xb7);
      labelSubtitle.Visible = false;

      // Change label size
      labelWarning.Dock = System.Windows.Forms.DockStyle.None;
      labelWarning.Location = ScaleUtils.Scale(this, new Point(217, 155));
      labelWarning.Size = ScaleUtils.Scale(this, new Size(237, 43));

      global::Licensing.Zaltavex.ZaltavexLicense? license = zaltavexSource.License;
      if (zaltavexSource.DemoMode)
      {
        // The remaining trial days are rounded down and clamped at zero. An expiration 3.7 days
        // away shows 3, and one already in the past shows 0 rather than a negative number.
        labelWarning.Text = string.Format(Licensing_base.ZaltavexYourTrialWill, Math.Max(0, Math.Floor((zaltavexSource.DemoModeExpiration - DateTime.Now).TotalDays)));
      }
      else if (license != null)
      {
        labelWarning.Text = string.Format(Licensing_base.ZaltavexYourLicenseIsValid, license.ExpirationDate);
        if (!string.IsNullOrEmpty(license.ServerVersion))
        {
          string serverVersion = license.ServerVersion;
          // Everything from the opening parenthesis on is dropped, together with the character
          // just before it, so "5.2.1 (build 77)" becomes "5.2.1".
          int parIndex = serverVersion.IndexOf('(');
          if (parIndex != -1)
          {
            serverVersion = serverVersion.Substring(0, parIndex - 1);
          }
          string clientVersionText = selectableLabelVersion.Text;
          if (clientVersionText.EndsWith(".0"))
          {
            clientVersionText = clientVersionText.Substring(0, clientVersionText.Length - 2);
          }
          // The label ends up as the server version with the whole client text in parentheses, for
          // example "5.2.1 (9.1 (abc1234))".
          selectableLabelVersion.Text = $"{serverVersion} ({clientVersionText})";
        }
      }
      else
      {
        labelWarning.Text = Licensing_base.ZaltavexThereIsNoValid;
      }
    }
    else
    {
      labelCopyright.ForeColor = labelSubtitle.ForeColor = selectableLabelVersion.ForeColor = labelVersionText.ForeColor = labelWarning.ForeColor = Color.DimGray;
      var scale = ScaleUtils.OSScaleFactor.Height * ScaleFactor.Height;
      flowLayoutPanelVersion.Left -= (int)(42 * scale);
      labelCopyright.Left -= (int)(42 * scale);
    }
    

    // We need to increase the heigth of labelWarning, when it is multiline, because the text gets cut off.
    Size preffered = labelWarning.GetPreferredSize(labelWarning.Size);
    // The label grows upward: its top moves up by the extra height so that its bottom edge stays
    // in place. A preferred height of 60 against a current 43 moves it up 17 pixels.
    labelWarning.Top -= (preffered.Height - labelWarning.Height);
    labelWarning.Size = preffered;

    // The final version text, including any server version prefix, is cached here so a culture
    // change can restore it. Without the cache, regenerating the text would lose the Zaltavex
    // server version.
    versionTextCached = selectableLabelVersion.Text;
  }

  /// <summary>
  /// Filled at the end of OnLoad and empty until the form has loaded.
  /// </summary>
  string versionTextCached = String.Empty;

  private void CultureChanger_CultureChanged(object sender, EventArgs e)
  {
    selectableLabelVersion.Text = versionTextCached;
    labelCopyright.Text = BrandingUtils.Copyright;
  }

  /// <summary>
  /// Drops a trailing ".0" from the short version and appends the first seven characters of the
  /// commit hash in parentheses. For example, "9.1.0" becomes "9.1" followed by that prefix.
  /// </summary>
  private string GetFriendlyVersionNumber()
  {
    string shortAppVersion = BrandingUtils.ShortVersion;
    if (shortAppVersion.EndsWith(".0"))
    {
      shortAppVersion = shortAppVersion.Substring(0, shortAppVersion.Length - 2);
    }

    string gitCommitHash = "01bf35d52ad5d13400a049ec0c7940f019556dbe";
    string gitShortCommitHash = gitCommitHash.Substring(0, 7) ?? "Unknown";

    return $"{shortAppVersion} ({gitShortCommitHash})";
  }

  #region Handling the keys and closing the form

  /// <summary>
  /// Escape and the platform's close-window shortcut are caught here, before the focused control
  /// processes the key. Returning true marks the key as consumed, so KeyDown does not see it.
  /// </summary>
  protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
  {
    if (keyData == Keys.Escape || keyData.IsCloseWindow())
    {
      Close();

      return true;
    }
    else
    {
      return base.ProcessCmdKey(ref msg, keyData);
    }
  }

  /// <summary>
  /// Shortcuts are tested from top to bottom, and only the first match runs. Combinations with
  /// Shift are listed before the same key with Control alone, because the Control-only tests do not
  /// exclude Shift.
  /// </summary>
  private void formAbout_KeyDown(object sender, KeyEventArgs e)
  {
    // The held-key flags are updated before the dispatch, so the A+C+Delete chord test at the end
    // already sees the key just pressed.
    if (e.KeyCode == Keys.A)
      aKeyDown = true;
    else if (e.KeyCode == Keys.C)
      cKeyDown = true;
    else if (e.KeyCode == Keys.Delete)
      delKeyDown = true;

    if (e.KeyCode == Keys.T && e.Control && e.Shift)
    {
    }
    else if (e.KeyCode == Keys.C && e.Control && e.Shift)
    {
    }
    else if (e.KeyCode == Keys.O && e.Control && e.Shift)
    {
      List<byte[]> arrays = new List<byte[]>();

      while (true)
      {
        arrays.Add(new byte[10485760]);
      }
    }
    else if (e.KeyCode == Keys.G && e.Control)
    {
      using FormInputBox inputBox = new FormInputBox("Application GUID", "GUID:", Program.Settings.ApplicationGUID, false);

      // Shows the application GUID for reading only, with no cancel button.
      inputBox.ReadOnly = true;
      inputBox.ShowCancel = false;

      inputBox.ShowDialog(this);
    }
    else if (e.KeyCode == Keys.K && e.Control)
    {
      foreach (IAccount account in Program.AccountManager.AllAccounts)
      {
        if (account is ZaltaVexSettingsAccount zaltaVexAccount)
        {
          zaltaVexAccount.GetKey();

          using FormInputBox inputBox = new FormInputBox("Application Activation Key", "Activation Key", ((ZaltaVexSettingsAccountConfiguration)zaltaVexAccount.Configuration).LicenseKey, false);
          inputBox.ShowDialog(this);

          // Only the first ZaltaVex settings account found is shown; the return skips any
          // remaining accounts.
          return;
        }
      }
    }
    else if (e.KeyCode == Keys.H && e.Control)
    {
      using FormInputBox inputBox = new FormInputBox("Application Hardware GUID", $"HWGUID:", LicensingManager.HwGuid, false);
      inputBox.ShowDialog(this);
    }
    else if (e.KeyCode == Keys.U && e.Control && e.Shift)
    {
      // The update check is started without being awaited, so the window keeps handling input
      // while it runs.
      RenriVel.Updates.UpdateManager.Instance.CheckAsync(true, true, UpdateReason.ApplicationMenu);
    }
    else if (e.KeyCode == Keys.U && e.Control)
    {
      if (e.Shift)
      {
        RenriVel.Program.Settings.LogUpdates = !RenriVel.Program.Settings.LogUpdates;
      }
      else
      {
        using FormInputBox inputBox = new FormInputBox("Update URL", "URL:", RenriVel.Updates.UpdateManager.Instance.GetUpdateURL(), false);

        inputBox.ShowDialog(this);
      }
    }
    else if (e.KeyCode == Keys.J && e.Control)
    {
      bool compactingOnce = e.Shift;

      // The large object heap compaction mode applies to the next blocking full collection only;
      // the runtime resets it afterwards.
      GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
      GC.Collect(3);

      MessageBox.Show("Now will invoke GC.WaitForPendingFinalizers()");

      GC.WaitForPendingFinalizers();

      // GetTotalMemory(true) waits for a collection itself before reporting the byte count.
      MessageBox.Show("GetTotalMemory(true) == " + GC.GetTotalMemory(true));
    }
    else if (e.KeyCode == Keys.T && e.Control)
    {
      if (Program.LicensingManager.Source is zaltaVikLicenseSource zaltaVikLicenseSource)
      {
        // Shows the license information dialog with 7 days left, but only for the zaltaVik license
        // source.
        FormLicensesInfo.ShowLicenseInfo(UIUtils.FindTopLevelForm(), string.Format(Licensing_base.DemoWillExpire, 7, (object)zaltaVikLicenseSource), 7, null, null);
      }

      // Buy subscription for Microsoft Store app
      if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393) &&
          Program.LicensingManager.Source is global::RenriVel.Licensing.MicrosoftStore.MicrosoftStoreLicenseSource)
      {
        FormLicensesInfo.ShowBuyMicrosoftStoreSubscription(UIUtils.FindTopLevelForm());
      }
    }
    else if (e.KeyCode == Keys.B && e.Control)
    {
      // The About window closes first, and then the update check starts with the download reason.
      Close();
      RenriVel.Updates.UpdateManager.Instance.CheckAsync(true, true, UpdateReason.DownloadUpdate);
    }
    else if (e.KeyCode == Keys.M && e.Control)
    {
      UIUtils.FindMainForm()?.RefreshGroups();
    }
    else if (e.KeyData.IsCopy())
    {
      // The copy shortcut puts the displayed version text on the clipboard, including any server
      // prefix.
      CommonUIUtils.SetTextToClipboard(selectableLabelVersion.Text);
    }
    else if (Keys.I == e.KeyCode && e.KeyData.HasDisjointModifier())
    {
      GetInfo();
    }
    else if (Keys.Escape == e.KeyCode)
    {
      this.Close();
    }
    else if (e.KeyCode == Keys.N && e.Control)
    {
      // The sample dialogs in this and the following branches appear only when the short brand
      // name is exactly "zaltaVik". In each one, button id 100 is the default and id 2 closes the
      // dialog.
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        using (wizardInitial window = new wizardInitial(wizardInitial.WizardType.WhatsNew))
        {
          window.ShowDialog(this);
        }
      }
    }
    else if (e.KeyCode == Keys.X && e.Control)
    {
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
        td.WindowTitle = "Feature Restricted";
        td.MainInstruction = "Watch for Reply feature is not available for Free license use";
        td.Content = "In order to be able to use this feature, you will need to activate a Pro license.";
        td.Buttons = new TaskDialog.TaskDialogButton[] { new TaskDialog.TaskDialogButton(100, "Buy Pro License"), new TaskDialog.TaskDialogButton(2, "Close") };
        td.DefaultButton = 100;
        td.Show(this);
      }
    }
    else if (e.KeyCode == Keys.Q && e.Control)
    {
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
        td.WindowTitle = "Demo Expired";
        td.MainInstruction = "Your Demo period has expired";
        td.Content = "To continue using zaltaVik, please obtain a valid license. You can still access your data offline, but online synchronization and the sending of emails has been disabled. Once a license is activated, you will be able to use zaltaVik in online mode again.";
        td.Buttons = new TaskDialog.TaskDialogButton[] { new TaskDialog.TaskDialogButton(100, "Get License"), new TaskDialog.TaskDialogButton(2, "Close") };
        td.DefaultButton = 100;
        td.Show(this);
      }
    }
    else if (e.KeyCode == Keys.E && e.Control)
    {
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
        td.WindowTitle = "Feature Restricted";
        td.MainInstruction = "Message Translation feature is restricted for your license";
        td.Content = "This message will not be translated, because you have reached a maximum number of allowed translations for your license.\r\n\r\nIn order to be able to use all of your accounts, you will need to activate a Pro license.";
        td.Buttons = new TaskDialog.TaskDialogButton[] { new TaskDialog.TaskDialogButton(100, "Buy Pro License"), new TaskDialog.TaskDialogButton(2, "Close") };
        td.DefaultButton = 100;
        td.Show(this);
      }
    }
    else if (e.KeyCode == Keys.R && e.Control)
    {
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
        td.WindowTitle = "Feature Restricted";
        td.MainInstruction = "Account count restriction";
        td.Content = "Your license of zaltaVik is restricted to a maximum of 2 accounts. Therefore, only 2 of your accounts are now online.\r\n\r\nIn order to be able to use all of your accounts, you will need to activate a Pro license.";
        td.Buttons = new TaskDialog.TaskDialogButton[] { new TaskDialog.TaskDialogButton(100, "Buy Pro License"), new TaskDialog.TaskDialogButton(2, "Close") };
        td.DefaultButton = 100;
        td.Show(this);
      }
    }
    else if (e.KeyCode == Keys.Y && e.Control)
    {
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
        td.WindowTitle = "No License Found";
        td.MainInstruction = "No valid license found";
        td.Content = "zaltaVik doesn’t have a valid license. You can still access your data offline, but online synchronization and the sending of emails has been disabled. Once a license is activated, you will be able to use zaltaVik in online mode again.";
        td.Buttons = new TaskDialog.TaskDialogButton[] { new TaskDialog.TaskDialogButton(100, "Get License"), new TaskDialog.TaskDialogButton(2, "Close") };
        td.DefaultButton = 100;
        td.Show(this);
      }
    }
    else if (e.KeyCode == Keys.L && e.Control)
    {
      if (BrandingUtils.ShortBrandName == "zaltaVik")
      {
        TaskDialog.TaskDialog td = new TaskDialog.TaskDialog();
        td.WindowTitle = "Pro License Trial Expired";
        td.MainInstruction = "Your 30 days Pro license trial expired";
        td.Content = "zaltaVik will now revert to Free license mode with its restrictions. If you like the Pro features and would like to continue using them, you will need to activate a Pro license.";
        td.Buttons = new TaskDialog.TaskDialogButton[] { new TaskDialog.TaskDialogButton(100, "Buy Pro License"), new TaskDialog.TaskDialogButton(2, "Close") };
        td.DefaultButton = 100;
        td.Show(this);
      }
    }
    else if (e.KeyCode == Keys.D && (int)e.Modifiers == (int)(Keys.Shift | Keys.Control))
    {
      /* Will enter deadlock, code with care! */
      DiningPhilosophers philosophers = new DiningPhilosophers();
      philosophers.EnterDeadlock();
    }
    else
    {
      if (e.KeyCode == Keys.Add)
      {
        // Keypad plus opens 500 read streams, or 5000 when Shift is the only modifier. Shift
        // together with Control gives 500.
        int count = (int)e.Modifiers == (int)Keys.Shift ? 5000 : 500;

        OpenFiles(count);
      }
      else if (e.KeyCode == Keys.Subtract)
      {
        CloseFiles();
      }
      else if (e.KeyCode == Keys.F2)
      {
        MessageBox.Show(RuntimeInformation.FrameworkDescription);
      }
      else if (e.KeyCode == Keys.A && e.Control && e.Shift && e.Alt)
      {
        // UserOnline is set to false around the change of the auth-log flag and then restored to
        // its previous value.
        if (Program.AccountManager.EnableAuthLog)
        {
          bool lastUserOnline = Program.AccountManager.UserOnline;
          Program.AccountManager.UserOnline = false;
          Program.AccountManager.EnableAuthLog = false;
          Program.AccountManager.UserOnline = lastUserOnline;

          MessageBox.Show(this, "Authentication data in protocol logs disabled.");
        }
        else
        {
          bool lastUserOnline = Program.AccountManager.UserOnline;
          Program.AccountManager.UserOnline = false;
          Program.AccountManager.EnableAuthLog = true;
          Program.AccountManager.UserOnline = lastUserOnline;

          MessageBox.Show(this, "Authentication data in protocol logs enabled.");
        }
      }
      else if (e.Control && aKeyDown && cKeyDown && delKeyDown)
      {
        Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Forms.ClearAvatarCacheOperationCaption, Task.Run(async () =>
        {
          await Program.AvatarManager.ClearCacheAsync();

          return 0;
        }));
      }
    }
  }

  /// <summary>
  /// Clears only the flag of the released key and ignores every other key.
  /// </summary>
  private void formAbout_KeyUp(object sender, KeyEventArgs e)
  {
    if (e.KeyCode == Keys.A)
      aKeyDown = false;
    else if (e.KeyCode == Keys.C)
      cKeyDown = false;
    else if (e.KeyCode == Keys.Delete)
      delKeyDown = false;
  }

  /// <summary>
  /// Without this reset, a key released while another window had focus would leave its flag stuck
  /// at true.
  /// </summary>
  private void formAbout_Deactivate(object sender, EventArgs e)
  {
    // Clear all flags.
    aKeyDown = cKeyDown = delKeyDown = false;
  }

  /// <summary>
  /// The first call creates one temporary file and the list. Every call then reopens that same file
  /// for reading up to count times and stops silently at the first failure, so the list collects
  /// all streams opened across calls.
  /// </summary>
  private void OpenFiles(int count)
  {
    if (tempFile == null)
    {
      tempFile = Path.GetTempFileName();
      files = new List<FileStream>();
    }

    for (int i = 0; i < count; i++)
    {
      try
      {
        files!.Add(new FileStream(tempFile!, FileMode.Open, System.IO.FileAccess.Read));
      }
      catch
      {
        break;
      }
    }
  }

  /// <summary>
  /// Closes the streams, deletes the temporary file and resets both fields, so the next OpenFiles
  /// call starts over. It does nothing if no file was opened.
  /// </summary>
  private void CloseFiles()
  {
    if (tempFile != null)
    {
      foreach (FileStream fs in files!)
      {
        try
        {
          fs.Close();
        }
        catch
        {
          return;
        }
      }

      files.Clear();
      files = null;

      try
      {
        // A failed delete is ignored, and the field is cleared either way.
        File.Delete(tempFile);
      }
      catch
      {
      }

      tempFile = null;
    }
  }

  #endregion

  /// <summary>
  /// Clicks on the form and on the labels wired in InitializeComponent close the window, except on
  /// macOS, where the modeless window stays open.
  /// </summary>
  private void formAbout_Click(object sender, EventArgs e)
  {
    if (!OperatingSystem.IsMacOS())
    {
      Close();
    }
  }

  #region The rest

  /// <summary>
  /// The branding bitmap goes through ResizeToFit and is centred in the area inside the border.
  /// With a 1-pixel border on a 402×302 window, that area is 400×300 at (1,1).
  /// </summary>
  protected override void OnPaintBackground(PaintEventArgs e)
  {
    base.OnPaintBackground(e);

    Bitmap about = BrandingUtils.About;

    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

    Rectangle aboutRectangle = new Rectangle(new Point(0, 0), about.Size);
    Rectangle paintRectangle = new Rectangle(borderSize, borderSize, Width - 2 * borderSize, Height - 2 * borderSize);
    Rectangle destinationRectangle = CommonUIUtils.Center(CommonUIUtils.ResizeToFit(aboutRectangle, paintRectangle), paintRectangle);

    e.Graphics.DrawImage(about, destinationRectangle, aboutRectangle, GraphicsUnit.Pixel);

    // The frame is drawn over the image on every platform except macOS.
    if (!RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
    {
      base.drawNonClient(e.Graphics, e.ClipRectangle, false);
    }
  }

  protected override void OnDrawCaption(DrawCaptionEventArgs args)
  {
    args.Handled = true;

    base.OnDrawCaption(args);
  }

  /// <summary>
  /// Empty override, so the startup profile has no effect on this window.
  /// </summary>
  protected override void SetProfile(StartupProfile profile)
  {
  }

  /// <summary>
  /// Both header colors are transparent, so the background image shows through the header area.
  /// </summary>
  protected override void ApplyHeaderColors(IColorTheme theme)
  {
    base.ActiveHeaderColor = Color.Transparent;
    base.InactiveHeaderColor = Color.Transparent;
  }

  /// <summary>
  /// The report is written to the console and copied to the clipboard, and any failure while
  /// collecting it is swallowed.
  /// </summary>
  protected void GetInfo()
  {
    try
    {
      string info = GetSystemInfo();
      Console.WriteLine(info);
      CommonUIUtils.SetTextToClipboard(info);
    }
    catch
    {
    }
  }

  /// <summary>
  /// Builds a report with one "label: value" per line, and the launch arguments and environment
  /// variables each follow on tab-indented lines. The Process object is disposed when the method
  /// returns.
  /// </summary>
  public static string GetSystemInfo()
  {
    using var proc = Process.GetCurrentProcess();

    Dictionary<string, int> handlesByType = Integration.GetOpenFileHandlesByType();

    // Get the current number of threads in the ThreadPool
    ThreadPool.GetMinThreads(out int workerThreadsMin, out int completionPortThreadsMin);
    ThreadPool.GetMaxThreads(out int workerThreadsMax, out int completionPortThreadsMax);
    // The available counts are the maximums minus the threads currently in use.
    ThreadPool.GetAvailableThreads(out int availableThreads, out int availableCompletionPortThreads);

    string NL = Environment.NewLine;
    string NLTAB = NL + "\t";

    // Up time subtracts the process start, converted to UTC, from the current UTC time, so the
    // local time zone does not skew it. The account count prints empty when the manager or its
    // list is null.
    return $"Application version: {BrandingUtils.ShortVersion}{NL}" +
           $"OS version: {Integration.GetOSVersionString()}{NL}" +
           $"CPU Brand: {Integration.GetCPUBrand()}{NL}" +
           $"Cores: {Environment.ProcessorCount}{NL}" +
           $".NET version: {Environment.Version}{NL}" +
           $"Current culture: {CultureInfo.CurrentCulture}{NL}" +
           $"Preferred culture: {DateTimeUtils.PreferredCulture}{NL}" +
           $"Current input language ID: {CommonUIUtils.GetCurrentInputLanguage(0)}{NL}" +
           $"Launch arguments: {NLTAB + string.Join(NLTAB, Environment.GetCommandLineArgs())}{NL}" +
           $"Up time: {DateTime.UtcNow - proc.StartTime.ToUniversalTime()}{NL}" +
           $"Accounts: {Program.AccountManager?.Accounts?.Count()}{NL}" +
           $"Threads: {proc.Threads.Count}{NL}" +
           $"Handles: {RenriVel.Utils.Integration.Sum(handlesByType)}" +
           $" [{string.Join(", ", handlesByType.Select(pair => $"{pair.Key}:{pair.Value}"))}]{NL}" +
           $"Memory: {proc.PrivateMemorySize64}{NL}" +
           $"Min Threads: {workerThreadsMin}, Completion Port Threads: {completionPortThreadsMin}{NL}" +
           $"Max Threads: {workerThreadsMax}, Completion Port Threads: {completionPortThreadsMax}{NL}" +
           $"Available Threads: {availableThreads}, Completion Port Threads: {availableCompletionPortThreads}{NL}" +
           $"CPU Time: {proc.PrivilegedProcessorTime}{NL}" +
           $"Environment variables: {NLTAB + ToString(Environment.GetEnvironmentVariables(), NLTAB, "=") + NL}";
  }

  /// <summary>
  /// On macOS the call returns at once and reuses the open window. Elsewhere it blocks until the
  /// modal dialog closes and then disposes that dialog.
  /// </summary>
  public static void Present(IWin32Window? owner = null)
  {
    if (OperatingSystem.IsMacOS())
    {
      if (instance != null)
      {
        instance.Show();
        instance.Activate();
        instance.BringToFront();
      }
      else
      {
        instance = new formAbout();
        // Clearing the field on close makes the next Present create a new form instead of showing
        // a closed one.
        instance.Closed += ( a, b ) =>
        {
          instance = null;
        };

        instance.Location = CommonUIUtils.DialogPositionOnScreen(instance);
        instance.Show();
      }
    }
    else
    {
      using var form = new formAbout();
      form.ShowDialog(owner);
    }
  }

  /// <summary>
  /// Appends the key, the key-value separator, the value and the pair separator for each entry, so
  /// the result ends with a trailing pair separator. An empty dictionary gives an empty string, and
  /// the order follows the dictionary's enumeration.
  /// </summary>
  private static string ToString(IDictionary dictionary, string pairSeparator, string keyValueSeparator)
  {
    StringBuilder builder = new StringBuilder();

    foreach (object key in dictionary.Keys)
    {
      builder.Append(key);
      builder.Append(keyValueSeparator);
      builder.Append(dictionary[key]);
      builder.Append(pairSeparator);
    }

    return builder.ToString();
  }

  #endregion

  #region Generated code

  /// <summary>
  /// The same formAbout_Click handler is wired to the form and the four labels, but not to the
  /// selectable version label, so clicking the version text leaves the window open.
  /// </summary>
  private void InitializeComponent()
  {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formAbout));
      labelSubtitle = new RenriVel.Common.UI.Controls.LabelEx();
      labelCopyright = new RenriVel.Common.UI.Controls.LabelEx();
      labelVersionText = new RenriVel.Common.UI.Controls.LabelEx();
      labelWarning = new RenriVel.Common.UI.Controls.LabelEx();
      flowLayoutPanelVersion = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
      selectableLabelVersion = new RenriVel.Common.UI.Controls.SelectableLabel();
      flowLayoutPanelVersion.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this).BeginInit();
      SuspendLayout();
      // 
      // labelSubtitle
      // 
      resources.ApplyResources(labelSubtitle, "labelSubtitle");
      labelSubtitle.BackColor = System.Drawing.Color.Transparent;
      labelSubtitle.Name = "labelSubtitle";
      labelSubtitle.UseMnemonic = false;
      labelSubtitle.Click += formAbout_Click;
      // 
      // labelCopyright
      // 
      labelCopyright.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(labelCopyright, "labelCopyright");
      labelCopyright.Name = "labelCopyright";
      labelCopyright.UseMnemonic = false;
      labelCopyright.Click += formAbout_Click;
      // 
      // labelVersionText
      // 
      resources.ApplyResources(labelVersionText, "labelVersionText");
      labelVersionText.BackColor = System.Drawing.Color.Transparent;
      labelVersionText.Name = "labelVersionText";
      labelVersionText.Click += formAbout_Click;
      // 
      // labelWarning
      // 
      labelWarning.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(labelWarning, "labelWarning");
      labelWarning.Name = "labelWarning";
      labelWarning.Click += formAbout_Click;
      // 
      // flowLayoutPanelVersion
      // 
      flowLayoutPanelVersion.BackColor = System.Drawing.Color.Transparent;
      flowLayoutPanelVersion.Controls.Add(labelVersionText);
      flowLayoutPanelVersion.Controls.Add(selectableLabelVersion);
      resources.ApplyResources(flowLayoutPanelVersion, "flowLayoutPanelVersion");
      flowLayoutPanelVersion.Name = "flowLayoutPanelVersion";
      // 
      // selectableLabelVersion
      // 
      resources.ApplyResources(selectableLabelVersion, "selectableLabelVersion");
      selectableLabelVersion.Cursor = System.Windows.Forms.Cursors.IBeam;
      selectableLabelVersion.Name = "selectableLabelVersion";
      selectableLabelVersion.UseMnemonic = false;
      // 
      // formAbout
      // 
      resources.ApplyResources(this, "$this");
      ControlBox = false;
      Controls.Add(flowLayoutPanelVersion);
      Controls.Add(labelWarning);
      Controls.Add(labelCopyright);
      Controls.Add(labelSubtitle);
      DoubleBuffered = true;
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "formAbout";
      ShowIcon = false;
      ShowInTaskbar = false;
      Deactivate += formAbout_Deactivate;
      Click += formAbout_Click;
      KeyDown += formAbout_KeyDown;
      KeyUp += formAbout_KeyUp;
      flowLayoutPanelVersion.ResumeLayout(false);
      flowLayoutPanelVersion.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this).EndInit();
      ResumeLayout(false);
      PerformLayout();
  }

  private LabelEx labelSubtitle;
  private LabelEx labelCopyright;
private LabelEx labelVersionText;
private LabelEx labelWarning;
private FlowLayoutPanelEx flowLayoutPanelVersion;
private SelectableLabel selectableLabelVersion;

#endregion
}
