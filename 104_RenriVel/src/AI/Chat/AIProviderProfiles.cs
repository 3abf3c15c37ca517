using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.AI.Chat;

/// <summary>
/// The account-scoped <c>String</c> settings value embedding every provider's discovery
/// key. Reads and writes are lock-serialised as one unit, so a per-model profile cannot be
/// clobbered by a concurrent discovery, and a base-URL change clears every model at once.
/// </summary>
internal sealed record AIProviderProfileDocument
{
    /// <summary>
    /// Gets the document format version. Only the current version is accepted, so a
    /// document written by a future version is ignored rather than misread.
    /// </summary>
    /// <value>The <see cref="int"/> schema version.</value>
    public int SchemaVersion { get; init; } = 6;

    /// <summary>
    /// Gets the random identifier of this document's clear generation. Requests pin it,
    /// so a clear discards retry knowledge captured from an incompatible model.
    /// </summary>
    /// <value>A <see cref="string"/> identifier, or <see langword="null"/> for a document
    /// written before generations existed.</value>
    public string? Generation { get; init; }

    /// <summary>
    /// Gets the base URL these profiles were discovered against.
    /// </summary>
    /// <value>The provider's base-URL string, or an empty string.</value>
    public string BaseUrl { get; init; } = string.Empty;

    /// <summary>
    /// Gets the discovered profile of each model, keyed by model identifier.
    /// </summary>
    /// <value>A dictionary of <see cref="AIProviderProfile"/> values.</value>
    public Dictionary<string, AIProviderProfile> Profiles { get; init; } =
        new(StringComparer.Ordinal);
}

/// <summary>
/// Stores discovered wire profiles in the account's committed <c>String</c> settings.
/// </summary>
internal sealed class AIProviderProfileStore
{
    /// <summary>
    /// The settings key this store reads and writes.
    /// </summary>
    public const string SettingsKey = "__AiChat_ProviderProfiles";

    // The lock is static so read-modify-write stays atomic across instances as well as
    // within one.
    private static readonly Lock @lock = new();

    private readonly Func<string?> load;
    private readonly Action<string> save;

    private string? generation;

    /// <summary>
    /// Initializes a new instance of the <see cref="AIProviderProfileStore"/> class.
    /// </summary>
    /// <param name="load">Reads the stored <c>String</c> value, or <see langword="null"/>.</param>
    /// <param name="save">Persists a <c>String</c> value.</param>
    public AIProviderProfileStore(Func<string?> load, Action<string> save)
    {
        this.load = load;
        this.save = save;
        // Captures the clear generation current at construction; Save later refuses to write once
        // the stored generation differs. With no readable document this is null, which still
        // matches a document that has no generation.
        generation = ReadDocument()?.Generation;
    }

    /// <summary>
    /// Creates a fresh value that makes already-open account forms adopt a cleared setting.
    /// Its random generation cannot collide with the value a form saved before the clear.
    /// </summary>
    /// <returns>A serialised all-empty profile document.</returns>
    public static string CreateClearedValue()
    {
        AIProviderProfileDocument document = new()
        {
            Generation = Guid.NewGuid().ToString("N")
        };

        // Serialising a fresh record writes the default SchemaVersion, so ReadDocument accepts the
        // cleared value.
        return JsonSerializer.Serialize(document, AIChatJsonContext.Default.AIProviderProfileDocument);
    }

    /// <summary>
    /// Clears the committed <c>String</c> setting through the account-form writer.
    /// </summary>
    /// <param name="write">Persists the supplied serialised profile document.</param>
    public static void Clear(Action<string> write)
    {
        using Lock.Scope _ = @lock.EnterScope();

        // The write runs under the same static lock as Save, so a clear cannot interleave with
        // another store's read-modify-write.
        write(CreateClearedValue());
    }

    /// <summary>
    /// Gets the stored profile of one model.
    /// </summary>
    /// <param name="baseUri">The provider's base URI; a mismatch yields <see langword="null"/>.</param>
    /// <param name="model">The model identifier.</param>
    /// <returns>The discovered profile, or <see langword="null"/> if there is none yet.</returns>
    public AIProviderProfile? Get(Uri baseUri, string model)
    {
        using Lock.Scope _ = @lock.EnterScope();

        // GetValueOrDefault yields null for a model with no entry, the same as a base-URL
        // mismatch.
        return Read(baseUri)?.Profiles.GetValueOrDefault(model);
    }

    /// <summary>
    /// Gets any profile stored for the provider, regardless of model — the provider's wire
    /// behaviour holds for every model behind it.
    /// </summary>
    /// <param name="baseUri">The provider's base URI; a mismatch yields <see langword="null"/>.</param>
    /// <returns>Any stored profile, or <see langword="null"/>.</returns>
    public AIProviderProfile? GetAny(Uri baseUri)
    {
        using Lock.Scope _ = @lock.EnterScope();

        // Dictionary enumeration order is unspecified, so which profile comes back is arbitrary
        // when several are stored.
        return Read(baseUri)?.Profiles.Values.FirstOrDefault();
    }

    /// <summary>
    /// Stores the profile of one model, replacing anything stored against another base URL.
    /// </summary>
    /// <param name="baseUri">The provider's base URI the profile was discovered against.</param>
    /// <param name="model">The model identifier.</param>
    /// <param name="profile">The discovered wire profile.</param>
    /// <returns><see langword="true"/> when the profile was still current and persisted; otherwise,
    /// <see langword="false"/> when the stored clear generation differs from the one this store observed.</returns>
    public bool Save(Uri baseUri, string model, AIProviderProfile profile)
    {
        using Lock.Scope _ = @lock.EnterScope();

        // Re-read under the lock so discoveries for different models cannot clobber each
        // other through a stale read-modify-write.
        AIProviderProfileDocument? current = ReadDocument();
        // Null equals null here, so a store constructed with no document, or with one written
        // before generations, can still save into it.
        if (current?.Generation != generation)
        {
            // The setting was cleared since this store observed it. Writing the old
            // generation's profiles back would resurrect what the clear discarded.
            return false;
        }

        // A different base URL starts a new document, which drops every other model's profile but
        // keeps the observed generation. The comparison is an ordinal string match on AbsoluteUri,
        // so URLs that differ only textually do not match.
        AIProviderProfileDocument document = current is not null && current.BaseUrl == baseUri.AbsoluteUri
            ? current
            : new AIProviderProfileDocument { Generation = generation, BaseUrl = baseUri.AbsoluteUri };

        // This mutates the freshly deserialised document in place; nothing else holds it, so only
        // the serialised copy is persisted.
        document.Profiles[model] = profile;

        save(JsonSerializer.Serialize(document, AIChatJsonContext.Default.AIProviderProfileDocument));
        return true;
    }

    /// <summary>
    /// Clears every profile — the catch-all re-discovery for providers whose quirks change.
    /// </summary>
    public void Clear()
    {
        using Lock.Scope _ = @lock.EnterScope();

        string cleared = CreateClearedValue();
        save(cleared);
        // The store adopts the new generation so its own later Save calls are not rejected as
        // stale. Other instances keep their old generation and stop saving.
        generation = JsonSerializer.Deserialize(cleared, AIChatJsonContext.Default.AIProviderProfileDocument)?.Generation;
    }

    /// <summary>
    /// Returns the stored document when it is readable, current, and for the given URL.
    /// </summary>
    /// <param name="baseUri">The base URI the document must match.</param>
    /// <returns>The document, or <see langword="null"/> when none applies.</returns>
    private AIProviderProfileDocument? Read(Uri baseUri)
    {
        AIProviderProfileDocument? document = ReadDocument();
        // The same ordinal AbsoluteUri comparison as Save, so a read finds only what a save under
        // an identical URL wrote.
        return document is not null && document.BaseUrl == baseUri.AbsoluteUri ? document : null;
    }

    /// <summary>
    /// Deserializes the whole document, or returns <see langword="null"/> when absent,
    /// unreadable, or written by an unknown schema version.
    /// </summary>
    /// <returns>The document, or <see langword="null"/>.</returns>
    private AIProviderProfileDocument? ReadDocument()
    {
        string? raw = load();
        // An empty or whitespace value counts as absent rather than as a parse failure.
        if (string.IsNullOrWhiteSpace(raw))
        {
            return null;
        }

        try
        {
            AIProviderProfileDocument? document =
                JsonSerializer.Deserialize(raw, AIChatJsonContext.Default.AIProviderProfileDocument);

            // This must equal the SchemaVersion default in AIProviderProfileDocument. If the two
            // diverge, every freshly written document reads back as null.
            return document?.SchemaVersion == 6 ? document : null;
        }
        catch (JsonException)
        {
            // A corrupt document is not worth failing a request over — the caller falls
            // back to discovery and overwrites it with a valid one.
            return null;
        }
    }
}
