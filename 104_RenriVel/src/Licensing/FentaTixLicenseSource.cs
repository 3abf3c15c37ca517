/*
 * Adds a licence source step: in demo mode or with no licence, it first tries to activate from a
 * code stored on the machine, then runs the base validation. On Windows the code is read from an
 * AES-encrypted file under the common application data folder. On other systems no code is found,
 * so activation is skipped.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Licensing;

public class FentaTixLicenseSource : zaltaVikLicenseSource
{
  public FentaTixLicenseSource(LicensingManager licensingManager, IForcedOfflineController accountManage)
    : base(licensingManager, accountManage)
  {
  }

  public override void Validate()
  {
    if (DemoMode || License == null)
      AttemptAutoActivation();
    base.Validate();
  }

  public override void OpenGetLicenseLink() => UI.UIUtils.OpenUrl(BrandingUtils.SupportUrl);

  protected void AttemptAutoActivation()
  {
    string? activationCode = !OperatingSystem.IsWindows() ? GetActivationCodeMAC() : GetActivationCodeWindows();
    if (activationCode == null)
      return;
    Activate(activationCode, true, true);
  }

  private string? GetActivationCodeWindows()
  {
    // If the file is absent, null is returned and no activation is attempted.
    string activationFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "zaltaVik", "pla.dat");
    if (!File.Exists(activationFile))
      return null;
    FileInfo fileInfo = new FileInfo(activationFile);
    using (StreamReader streamReader = fileInfo.OpenText())
    {
      string cipherText = streamReader.ReadToEnd();
      Aes aes = Aes.Create();
      aes.Mode = CipherMode.CBC;
      aes.KeySize = 128;
      aes.Padding = PaddingMode.PKCS7;
      // Key and IV are the UTF-8 bytes of a six-letter word plus the file's local creation time as
      // ten digits: 6 + 10 = 16 bytes, matching the 128-bit key and the AES block. A file whose
      // creation time changes no longer decrypts and yields null.
      string datetime = fileInfo.CreationTime.ToString("yyMMddHHmm");
      aes.Key = Encoding.UTF8.GetBytes("office" + datetime);
      aes.IV = Encoding.UTF8.GetBytes("verify" + datetime);
      try
      {
        string str = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), aes.IV, aes.Padding));
        // A decrypted value of "deactivate", in any letter case, counts as no code.
        return !str.Equals("deactivate", StringComparison.InvariantCultureIgnoreCase) ? str : (string) null;
      }
      catch
      {
        return null;
      }
    }
  }

  private string? GetActivationCodeMAC() => null;
}
