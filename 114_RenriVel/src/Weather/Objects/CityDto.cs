namespace RenriVel.Weather.Objects;

/// <summary>
/// A place the weather service knows, as its location search returns it: the service's key for it,
/// its names and the region and country it lies in.
/// </summary>
public sealed record CityDto
{
    public string Key { get; init; } = string.Empty;

    public string Name { get; init; } = string.Empty;

    public string LocalizedName { get; init; } = string.Empty;

    public AdministrativeAreaDto? AdministrativeArea { get; init; }

    public string CountryLocalizedName { get; init; } = string.Empty;
}

/// <summary>
/// The region (state, province) of a place.
/// </summary>
public sealed record AdministrativeAreaDto
{
    public string Name { get; init; } = string.Empty;
}
