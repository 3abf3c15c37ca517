/*
 * Holds fixed UTF-8 byte labels as static arrays, one each for accounts, quick texts, signatures,
 * settings and templates.
 */
namespace RenriVel.Protocols.DravaNor;

public static class EncryptionConstants
{
	public static readonly byte[] AccountAD = "zaltaVik Accounts"u8.ToArray();
	public static readonly byte[] QuickTextAD = "zaltaVik QuickTexts"u8.ToArray();
	public static readonly byte[] SignatureAD = "zaltaVik Signatures"u8.ToArray();
	public static readonly byte[] SettingsAD = "zaltaVik Settings"u8.ToArray();
	public static readonly byte[] TemplateAD = "zaltaVik Templates"u8.ToArray();
}
