using System.Security.Cryptography.X509Certificates;

using RenriVel.Common.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Security;

/// <summary>
/// Provides static methods for presenting certificate dialogs.
/// </summary>
public static class CertificateUI
{
    /// <summary>
    /// Presents a certificate viewer dialog.
    /// </summary>
    /// <param name="certificate">The certificate that will be viewed.</param>
    /// <param name="owner">The <see cref="IWin32Window"/> that will own the modal dialog box.</param>
    /// <param name="forceModal">True to force the dialog to not open in modeless mode.</param>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:This call site is reachable on all platforms. \'X509Certificate2UI.DisplayCertificate(X509Certificate2, nint)\' is unsupported on: \'ios\', \'maccatalyst\'", Justification = "Extension method will not be used on ios")]
    public static void DisplayCertificate(Certificate certificate, IWin32Window owner, bool? forceModal = null)
    {
        // PGP certificates use the application's own detail form; everything else goes to the
        // X.509 system viewer.
        if (certificate.IsPgpCertificate)
        {
            // macOS has a bug where it doesn't display the dialog in modal mode even if it says that it does.
            bool isMac = OperatingSystem.IsMacOS();

            // With no override, the default is modal except on macOS, which defaults to modeless.
            // forceModal true gives modal, false gives modeless.
            bool modeless = !(forceModal ?? !isMac);
            if (modeless)
            {
                // The modeless form is not disposed here because it outlives this call; passing
                // false differs from the modal branch, which passes isMac.
                FormPgpCertificateDetail pgpCertificateWindow = new(certificate, false);

                // Show() takes no owner, so the position is computed from the owner explicitly.
                pgpCertificateWindow.Location = CommonUIUtils.DialogPosition(pgpCertificateWindow, owner);

                pgpCertificateWindow.Show();
            }
            else
            {
                using FormPgpCertificateDetail pgpCertificateWindow = new(certificate, isMac);

                // The using block disposes the form once ShowDialog returns.
                pgpCertificateWindow.ShowDialog(owner);
            }
        }
        else
        {
            // A non-PGP certificate without an X509Certificate cannot be shown by the system
            // viewer, so the user is told it is invalid instead.
            if (certificate.X509Certificate == null)
            {
                MessageBox.Show(owner, Security_base.CertificateDetailsCertificateInvalid, Security_base.CertificateDetails, icon: System.Windows.Forms.MessageBoxIcon.Error);

                return;
            }

            // A null owner becomes a zero handle, so the viewer opens without a parent window.
            DisplayCertificate(certificate.X509Certificate, owner?.Handle ?? IntPtr.Zero);
        }

    }

    /// <summary>
    /// Presents a certificate viewer dialog.
    /// </summary>
    /// <param name="certificate">The certificate that will be viewed.</param>
    /// <exception cref="PlatformNotSupportedException">
    /// This method will always fail on macOS.
    /// </exception>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:This call site is reachable on all platforms. \'X509Certificate2UI.DisplayCertificate(X509Certificate2, nint)\' is unsupported on: \'ios\', \'maccatalyst\'", Justification = "Extension method will not be used on ios")]
    [System.Runtime.Versioning.UnsupportedOSPlatform("macos")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:This call site is reachable on all platforms. 'X509Certificate2UI.DisplayCertificate(X509Certificate2, nint)' is unsupported on: 'ios', 'maccatalyst', 'tvos'", Justification = "Method will only be available on Windows")]
    public static void DisplayCertificate(X509Certificate2 certificate)
    {
        // A zero handle means the viewer has no owning window.
        DisplayCertificate(certificate, IntPtr.Zero);
    }

    /// <summary>
    /// Presents a certificate viewer dialog.
    /// </summary>
    /// <param name="certificate">The certificate that will be viewed.</param>
    /// <param name="hwndParent">The handle of the window that owns the dialog.</param>
    /// <exception cref="PlatformNotSupportedException">
    /// This method will always fail on macOS.
    /// </exception>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:This call site is reachable on all platforms. \'X509Certificate2UI.DisplayCertificate(X509Certificate2, nint)\' is unsupported on: \'ios\', \'maccatalyst\'", Justification = "Extension method will not be used on ios")]
    [System.Runtime.Versioning.UnsupportedOSPlatform("macos")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:This call site is reachable on all platforms. 'X509Certificate2UI.DisplayCertificate(X509Certificate2, nint)' is unsupported on: 'ios', 'maccatalyst', 'tvos'", Justification = "Method will only be available on Windows")]
    public static void DisplayCertificate(X509Certificate2 certificate, nint hwndParent)
    {
        // A CryptographicException from the viewer is reported in a message box rather than
        // thrown; other exceptions still reach the caller.
        try
        {
            X509Certificate2UI.DisplayCertificate(certificate, hwndParent);
        }
        catch (System.Security.Cryptography.CryptographicException ex)
        {
            // This message box has no owner, unlike the invalid-certificate message.
            MessageBox.Show(ex.Message, Security_base.UnknownError, icon: System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
    /// <summary>
    /// Presents a certificate viewer dialog.
    /// </summary>
    /// <param name="certificates">The certificates that will be viewed.</param>
    /// <param name="owner">The <see cref="IWin32Window"/> that will own the modal dialog box.</param>
    /// <param name="forceModal">True to force the dialog to not open in modeless mode.</param>
    public static void DisplayCertificates(IReadOnlyCollection<Certificate> certificates, IWin32Window owner, bool? forceModal = null)
    {
        // Each certificate opens its own dialog; in modal mode they appear one after another, and
        // an empty collection shows nothing.
        foreach (Certificate certificate in certificates)
        {
            DisplayCertificate(certificate, owner, forceModal);
        }
    }
}
