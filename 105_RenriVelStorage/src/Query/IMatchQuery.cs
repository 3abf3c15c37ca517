namespace RenriVel.Storage.Query;

/// <summary>
/// Uyum sorgusu.
/// </summary>
public interface IMatchQuery
{
    /// <summary>
    /// Uyum türü.
    /// </summary>
    QueryMatchType Match { get; }
}

/// <summary>
/// <see cref="IMatchQuery"/> için uyum türü.
/// </summary>
public enum QueryMatchType
{
    /// <summary>
    /// Büyük küçük harf duyarsız olarak birebir uyum.
    /// </summary>
    EqualsIgnoreCase,

    /// <summary>
    /// Birebir uyum.
    /// </summary>
    Equal,

    /// <summary>
    /// İçerir.
    /// </summary>
    Contains,

    /// <summary>
    /// Şununla başlar.
    /// </summary>
    StartsWith,

    /// <summary>
    /// Kelimeleri içerir.
    /// </summary>
    ContainsWords,

    /// <summary>
    /// Joker metinler dahil olmak üzere içerme.
    /// </summary>
    WildcardContains,

    /// <summary>
    /// Joker metinler dahil olmak üzere kelimeleri içerme.
    /// </summary>
    WildcardContainsWords,

    /// <summary>
    /// Daha küçük.
    /// </summary>
    Lower,

    /// <summary>
    /// Daha küçük veya eşit.
    /// </summary>
    LowerOrEqual,

    /// <summary>
    /// Daha büyük.
    /// </summary>
    Greater,

    /// <summary>
    /// Daha büyük veya eşit.
    /// </summary>
    GreaterOrEqual,

    /// <summary>
    /// Not equal.
    /// </summary>
    NotEqualTo,

    /// <summary>
    /// Tam metin dizininde birebir ifade uyumu.
    /// </summary>
    MatchExact,

    /// <summary>
    /// Tam metin dizininde ifade ile başlar.
    /// </summary>
    MatchStartsWith,

    /// <summary>
    /// Tam metin dizininde kelimeleri içerir.
    /// </summary>
    MatchContains,

    /// <summary>
    /// Tam metin dizininde kelimeleri içermez.
    /// </summary>
    MatchNotContains,
}
