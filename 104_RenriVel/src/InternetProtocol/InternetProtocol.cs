/*
 * Declares shared contracts and enumerations with no behaviour of their own, only shapes for other
 * code to implement or pass around. They cover a mail paired with its view, a flag set choosing
 * which setting groups to import, category descriptions, recurrence and meeting values for PST
 * import, certificate lookup and certificate-store operations, translations, undoable commands and
 * MIME part display. The enums with [Flags] use power-of-two values so they combine. The other
 * enums are plain choices.
 */
namespace InternetProtocol { using RenriVel; using RenriVel.Accounts; using RenriVel.Accounts.AutoDiscover; using RenriVel.Categories; using RenriVel.Exporters.Settings; using RenriVel.Filters.Sieve; using RenriVel.Import.Pst; using RenriVel.Jabber; using RenriVel.Licensing; using RenriVel.Logging; using RenriVel.Mail; using RenriVel.Reminders; using RenriVel.Schedule; using RenriVel.Security; using RenriVel.Security.CertificateStorage; using RenriVel.Settings; using RenriVel.Storage.Query.TextConversion; using RenriVel.UI; using RenriVel.UI.Commands; using RenriVel.UI.Mail; using Microsoft.Win32; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.Drawing; using System.IO; using System.Security.Cryptography; using System.Text; using System.Threading; using System.Threading.Tasks; 
 public interface IMailInfo
{
    public RenriVel.Mail.MailView View{ get; }
    public RenriVel.Mail.IMail Mail{ get; }
}
}

namespace RenriVel { using System; 
/// <summary>
/// Each member is a distinct power of two, so groups combine with bitwise OR, e.g. Settings |
/// Accounts = 1 | 32 = 33, and are tested with &amp;. No member is 0, so a zero value means no
/// group is selected.
/// </summary>
[Flags]
public enum SettingImport
{
    Settings = 1, 
Signatures = 2, 
Templates = 4, 
QuickTexts = 8, 
Restrictions = 16, 
Accounts = 32, 
Rules = 64, 
Categories = 128, 
InternetCalendars = 256
}
}


namespace RenriVel.Accounts.AutoDiscover { 
}

namespace RenriVel.Categories { using System.Drawing; 
public interface ICategory
{
    public string Name{ get; }
    public string DisplayName{ get; }
    public Color Color{ get; }
    public int ID{ get; }
    public int Priority{ get; }
    public System.Windows.Forms.Keys Shortcut{ get; }
    public bool IsSystemCategory{ get; }
    public bool IsLocalizable{ get; }
    public bool IsUsedFirstTime{ get; }
}
}


namespace RenriVel.Exporters.Settings { 
/// <summary>
/// Members take implicit values New = 0, Reply = 1, Forward = 2, so default(SignatureTemplateType)
/// is New.
/// </summary>
internal enum SignatureTemplateType
{
    New, 
    Reply, 
    Forward
}
}

namespace RenriVel.Filters.Sieve { using System; using System.Collections; 
internal interface ISieveComparator
{
    public int Compare(string value, string key);
    public bool Matches(string value, string key);
    public bool Contains(string value, string key);
}
}

namespace RenriVel.Import.Pst { using RenriVel; using RenriVel.Import; using RenriVel.Schedule; using System; using System.Collections.Generic; using System.Globalization; using System.IO; using System.Linq; 
public enum BusyStatus
{
    Free, 
Tentative, 
Busy, 
OutOfOffice
}
/// <summary>
/// The explicit numbers fix each member's value, so reordering the declarations does not change
/// what an existing number means.
/// </summary>
public enum EndType
{
    EndAfterDate = 0, 
EndAfterNOccurrence = 1, 
NeverEnd = 2
}
public enum MeetingType
{
    Meeting = 0, 
Received = 1, 
Canceled = 2
}
/// <summary>
/// Flags combine the same way as SettingImport, e.g. Subject | Location = 1 | 16 = 17 marks both as
/// modified.
/// </summary>
[Flags]
public enum ModifiedItemType
{
    Subject = 1, 
MeetingType = 2, 
ReminderDelta = 4, 
Reminder = 8, 
Location = 16, 
BusyStatus = 32, 
Attachment = 64, 
SubType = 128, 
AppointmentColor = 256, 
ExceptionalBody = 512
}
/// <summary>
/// Numbering starts at 1, so the default value 0 names no member. Last is 5, one past Fourth.
/// </summary>
public enum OccurrenceType
{
    First = 1, 
Second = 2, 
Third = 3, 
Fourth = 4, 
Last = 5
}
public enum PatternType
{
    Day = 0, 
Week = 1, 
Month = 2, 
MonthEnd = 3, 
MonthNth = 4, 
HjMonth = 5, 
HjMonthNth = 6, 
HjMonthEnd = 7
}
public enum RecurFrequency
{
    Daily = 0, 
Weekly = 1, 
Monthly = 2, 
Yearly = 3
}
}

namespace RenriVel.Licensing { using System; 
public interface IForcedOfflineController
{
    /// <summary>
    /// The property has both a getter and a setter, so implementers must support being switched at
    /// runtime, not only read.
    /// </summary>
    public bool ForcedOffline{ get; set; }
}
}


namespace RenriVel.Security { using System; using System.Collections.Generic; 
/// <summary>
/// Both is its own value (2), not SMime | PGP, which would be 0 | 1 = 1, i.e. PGP.
/// </summary>
public enum CertificateFindType
{
    SMime, 
PGP, 
Both
}
public interface ICertificateSource
{
    public IEnumerable<Certificate> FindCertificatesByEmail(string email);
}
/// <summary>
/// NoError is not the first member, so a zero-initialised value reads as Untrusted rather than
/// NoError.
/// </summary>
public enum ValidationErrorType
{
    Untrusted, 
Revoked, 
DateExpired, 
DateNotValidYet, 
KeySigningCredentials, 
InvalidCertificate, 
ValidationError, 
MissingReferencedCertificate, 
NoError, 
Unknown
}
}


namespace RenriVel.Security.CertificateStorage { using System; using System.Collections.Generic; using System.Globalization; using System.IO; using System.Linq; using System.Text; using System.Threading; using System.Threading.Tasks; using RenriVel.Storage.Application.Mail; using RenriVel.Security;
public interface ICertificateStorageClient
{
    /// <summary>
    /// Each operation is asynchronous and takes a CancellationToken. Upload reports its outcome as
    /// a VerifyPublicKeyResult, while delete and the two Guid-based verify calls report only a
    /// bool. Delete identifies a certificate by address plus a long fingerprint.
    /// </summary>
    public Task<List<Certificate>> DownloadCertificateToCertificateStoreInternalAsync(string emailAddress, CancellationToken cancellationToken);
    public Task<VerifyPublicKeyResult> UploadCertificateToCertificateStoreAsync(Certificate certificate, CultureInfo culture, CancellationToken cancellationToken);
    public Task<bool> VerifyCertificateWithVerificationIdAsync(Guid certificateId, Guid verificationId, CancellationToken cancellationToken);
    public Task<bool> DeleteCertificateFromCertificateStoreAsync(string emailAddress, long fingerprint, CultureInfo culture, CancellationToken cancellationToken);
    public Task<bool> VerifyCertificateDeleteWithVerificationIdAsync(Guid certificateId, Guid verificationId, CancellationToken cancellationToken);
}
/// <summary>
/// VerificationFailed is 0, so an unset value reads as a failure.
/// </summary>
public enum VerificationResult
{
    VerificationFailed, 
VerificationCancelled, 
VerificationSuccessful
}
public enum VerifyPublicKeyResult
{
    SentVerificationMail, 
AlreadyVerified, 
Failed
}
}


namespace RenriVel.Settings { using static RenriVel.UI.Security.PassphraseSource; using System; 
}


namespace RenriVel.Storage.Query.TextConversion { using System; using System.Collections.Generic; using RenriVel.Storage.Application; 


}

namespace RenriVel.UI { using System.IO; 
public interface ITranslation
{
    public bool Show{ get; set; }
    public string From{ get; }
    public string To{ get; }
    public bool IsPlain{ get; }

    public Stream GetContentStream();
}
}

namespace RenriVel.UI.Commands { 

public interface ICommandWithUndo
{
    public bool CanUndo{ get; }

    /// <summary>
    /// The undo operation type is nested in UndoManager.
    /// </summary>
    public RenriVel.UI.UndoManager.IUndoOperation CreateUndo();
    public void Execute();
    public void SetUndoIfPossibleAndExecute();
}
}

namespace RenriVel.UI.Mail { using RenriVel.Mail; using static RenriVel.UI.Security.PassphraseSource; using System; using System.Collections.Generic; using System.IO; using System.Linq; using System.Web; 
public interface IDisplayHandler
{
    /// <summary>
    /// Callers that omit makePlain pass false.
    /// </summary>
    public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain = false);
}

}
