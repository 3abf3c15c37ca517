using System;
using System.Buffers;

namespace RenriVel;

public sealed record PassphraseConfiguration
{
    #region Properties

    /// <summary>
    /// The decrypted master storage passphrase.
    /// NOT ENCRYPTED - can be used directly.
    /// </summary>
    public Secret<char> Passphrase { get; set; }

    /// <summary>
    /// Determines whether to save this passphrase.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if the passphrase should be saved; otherwise, <see langword="false"/>.
    /// </value>
    public bool SavePassphrase { get; set; }

    /// <summary>
    /// The passphrase creation date and time.
    /// </summary>
    public DateTime Created { get; }

    /// <summary>
    /// Determines whether the passphrase is an empty string.
    /// </summary>
    public bool IsClear => Passphrase.IsClear();

    #endregion

    #region Constructors

    public PassphraseConfiguration(Secret<char> passphrase, bool savePassphrase)
        : this()
    {
        this.Passphrase = passphrase;
        this.SavePassphrase = savePassphrase;
    }

    /// <summary>
    /// Initializes a new passphrase configuration with an empty passphrase.
    /// </summary>
    public PassphraseConfiguration()
    {
        // Stored in UTC so the stamp doesn't depend on the local time zone.
        this.Created = DateTime.UtcNow;
        // Starts as an empty secret, not null, so IsClear and RevealToString work on a new
        // instance.
        this.Passphrase = Sensitive.None;
    }

    #endregion

    #region Methods

    public string RevealToString() => Passphrase.RevealToString();

    #endregion
}
