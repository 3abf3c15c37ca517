using RenriVel.Sync;
using System.Buffers;

namespace RenriVel.Accounts;

/// <summary>
/// An immutable configuration object for secret based login credentials.
/// </summary>
public sealed record CredentialsConfiguration
{
    /// <summary>
    /// Gets the type of secret configured.
    /// </summary>
    public SecretType Type { get; init; }

    /// <summary>
    /// Gets the username to be configured.
    /// </summary>
    public string Username { get; init; }

    /// <summary>
    /// Gets the secret to be configured.
    /// </summary>
    public Secret<char> Secret { get; init; }

    /// <summary>
    /// Gets the flag indidcation whether this account should persist the configured secret into storage.
    /// </summary>
    public bool SaveSecret { get; init; }

    /// <summary>
    /// Reveals the OAuth refresh token if the type is indeed configured as such.
    /// </summary>
    public string RevealOAuthRefreshToken()
        => Reveal(SecretType.OAuthRefreshToken);

    /// <summary>
    /// Reveals the password if the type is indeed configured as such.
    /// </summary>
    public string RevealPassword()
        => Reveal(SecretType.Password);

    /// <summary>
    /// Initializes a new empty <see cref="CredentialsConfiguration"/>.
    /// </summary>
    public CredentialsConfiguration()
        : this(SecretType.None, string.Empty, Sensitive.None, false)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="CredentialsConfiguration"/> with the provided data.
    /// </summary>
    /// <param name="type">The type of secret configured.</param>
    /// <param name="username">The username to be configured.</param>
    /// <param name="secret">The secret to be configured.</param>
    /// <param name="saveSecret">The flag indidcation whether this account should persist the configured secret into storage.</param>
    public CredentialsConfiguration(SecretType type, string username, Secret<char> secret, bool saveSecret)
    {
        Type = type;
        Username = username;
        Secret = secret;
        SaveSecret = saveSecret;
    }

    /// <summary>
    /// Clones the <paramref name="original"/> configuration.
    /// </summary>
    /// <param name="original">The configuration object to clone. Can be <c>null</c>.</param>
    public CredentialsConfiguration(CredentialsConfiguration original)
    {
        // Each field falls back to the same values as the empty constructor when original is null,
        // so cloning null equals None.
        Type = original?.Type ?? SecretType.None;
        Username = original?.Username ?? string.Empty;
        // A null original yields an empty secret; otherwise the secret is revealed and wrapped
        // again, so the clone holds its own Secret instance rather than sharing the original's.
        Secret = Sensitive.From(original is not null ? Sensitive.Reveal(original.Secret) : null);
        SaveSecret = original?.SaveSecret ?? false;
    }

    /// <summary>
    /// Sets the <paramref name="password"/>.
    /// </summary>
    /// <param name="password">The password to set.</param>
    public CredentialsConfiguration SetPassword(string password)
        => SetPassword(Sensitive.From(password));

    /// <summary>
    /// Sets the <paramref name="oAuthRefreshToken"/>.
    /// </summary>
    /// <param name="oAuthRefreshToken">The OAuth refresh token to set.</param>
    public CredentialsConfiguration SetOAuthRefreshToken(string oAuthRefreshToken)
        => SetOAuthRefreshToken(Sensitive.From(oAuthRefreshToken));

    /// <summary>
    /// Sets the <paramref name="password"/>.
    /// </summary>
    /// <param name="password">The password to set.</param>
    public CredentialsConfiguration SetPassword(Secret<char> password)
        => Set(SecretType.Password, password);

    /// <summary>
    /// Sets the <paramref name="oAuthRefreshToken"/>.
    /// </summary>
    /// <param name="oAuthRefreshToken">The OAuth refresh token to set.</param>
    public CredentialsConfiguration SetOAuthRefreshToken(Secret<char> oAuthRefreshToken)
        => Set(SecretType.OAuthRefreshToken, oAuthRefreshToken);

    /// <summary>
    /// Clears any password previously configured.
    /// </summary>
    public CredentialsConfiguration ClearPassword()
        => Clear(SecretType.Password);

    /// <summary>
    /// Clears any OAuth refresh token previously configured.
    /// </summary>
    public CredentialsConfiguration ClearOAuthRefreshToken()
        => Clear(SecretType.OAuthRefreshToken);

    /// <summary>
    /// Sets the flag indidcation whether this account should persist the configured secret into storage.
    /// </summary>
    /// <param name="save">The flag state to set.</param>
    public CredentialsConfiguration WithSaveFlag(bool save = true)
        => this with { SaveSecret = save };

    /// <summary>
    /// Gets an empty <see cref="CredentialsConfiguration"/>.
    /// </summary>
    public static CredentialsConfiguration None
        => new CredentialsConfiguration(SecretType.None, string.Empty, Sensitive.None, false);

    /// <summary>
    /// Gets a <see cref="CredentialsConfiguration"/> with only the username set to the specified value.
    /// </summary>
    /// <param name="username">The username to be configured.</param>
    public static CredentialsConfiguration FromUsername(string username)
        => new CredentialsConfiguration(SecretType.None ,username ?? string.Empty, Sensitive.None, false);

    /// <inheritdoc/>
    public override int GetHashCode()
        => HashCode.Combine(Type, Username, Sensitive.Reveal(Secret), SaveSecret);

    /// <inheritdoc/>
    public bool Equals(CredentialsConfiguration that)
    {
        if (that is null)
            return false;

        if (ReferenceEquals(this, that))
            return true;

        // Secrets are compared by their revealed text, so two configurations with equal secrets in
        // distinct Secret instances are equal; GetHashCode reveals the same way to stay consistent
        // with this.
        return Type == that.Type
            && Username == that.Username
            && Sensitive.Reveal(Secret) == Sensitive.Reveal(that.Secret)
            && SaveSecret == that.SaveSecret;
    }

    string Reveal(SecretType type)
    {
        // Asking for a password while a refresh token is configured, or the reverse, gives an
        // empty string rather than the other secret.
        if (Type != type || Sensitive.IsClear(Secret))
            return string.Empty;

        return Sensitive.Reveal(Secret);
    }

    CredentialsConfiguration Clear(SecretType type)
    {
        // Clearing also sets Type when it was None, so ClearPassword on an empty configuration
        // leaves Type as Password with no secret.
        if (Type == SecretType.None || Type == type)
            return this with { Type = type, Secret = Sensitive.None };

        // Do nothing if another secret is set.
        return this;
    }

    CredentialsConfiguration Set(SecretType type, Secret<char> secret)
    {
        // A new secret replaces the current one when none is typed, the type matches, the current
        // secret is cleared, or a password is being replaced by a refresh token; a refresh token
        // is never replaced by a password while it holds a value.
        if (Type == SecretType.None || Type == type || Sensitive.IsClear(Secret) || (Type == SecretType.Password && type == SecretType.OAuthRefreshToken))
            return this with { Type = type, Secret = secret, SaveSecret = true };

        // Do nothing if another secret is set and we are not upgrading.
        return this;
    }
}
