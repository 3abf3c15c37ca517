// The weather provider: the place search and the forecast are asked of the weather service whose address the
// setting WeatherServiceUrl holds (the service itself cannot be reached here: a local one stands in for it, see
// README); the chosen location is kept in the settings, and the service's icon codes map to the program's
// weather icons.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Weather.Objects;

namespace RenriVel.Weather;

public sealed class WeatherProvider : IWeatherProvider
{
    private readonly RenriVel.Settings.Settings settings;
    private readonly HttpClient httpClient = new HttpClient();

    public WeatherProvider(RenriVel.Settings.Settings settings)
    {
        this.settings = settings;
    }

    /// <summary>
    /// The places whose name the service matches; none when no service is set or it does not answer.
    /// </summary>
    public async Task<List<CityDto>> CityLookupAsync(string city, CancellationToken cancellation)
    {
        if (!Uri.TryCreate(settings.WeatherServiceUrl, UriKind.Absolute, out var service))
            return new List<CityDto>();
        try
        {
            return await httpClient.GetFromJsonAsync(new Uri(service, "locations?q=" + Uri.EscapeDataString(city)),
                WeatherJsonSourceGenerationContext.Default.ListCityDto, cancellation).ConfigureAwait(false) ?? new List<CityDto>();
        }
        catch (Exception e) when (e is HttpRequestException or JsonException)
        {
            return new List<CityDto>();
        }
    }

    /// <summary>
    /// The daily forecast of the stored location; null when no location is stored, no service is set or it
    /// does not answer.
    /// </summary>
    public async Task<WeatherForecastDto?> GetWeatherAsync(CancellationToken cancellationToken)
    {
        var city = GetStoredWeatherLocation();
        if (city == null || !Uri.TryCreate(settings.WeatherServiceUrl, UriKind.Absolute, out var service))
            return null;
        try
        {
            return await httpClient.GetFromJsonAsync(new Uri(service, "forecast/" + Uri.EscapeDataString(city.Key)),
                WeatherJsonSourceGenerationContext.Default.WeatherForecastDto, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e) when (e is HttpRequestException or JsonException)
        {
            return null;
        }
    }

    public void StoreWeatherLocation(CityDto city)
    {
        settings.WeatherLocationData = city == null
            ? string.Empty
            : JsonSerializer.Serialize(city, WeatherJsonSourceGenerationContext.Default.CityDto);
    }

    public CityDto? GetStoredWeatherLocation()
    {
        string data = settings.WeatherLocationData;
        if (string.IsNullOrEmpty(data))
            return null;
        try
        {
            return JsonSerializer.Deserialize(data, WeatherJsonSourceGenerationContext.Default.CityDto);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// The service's icon codes: 1-5 sunny, 6-8 cloudy, 11 fog, 12-18 showers, rain and storms,
    /// 19-29 snow and ice, 30-32 hot, cold and windy, 33-44 the night ones.
    /// </summary>
    public WeatherIcon GetWeatherIconForCode(int code) => code switch
    {
        1 or 2 or 5 or 30 => WeatherIcon.Sun,
        3 or 4 => WeatherIcon.SunWithClouds,
        6 or 31 or 32 => WeatherIcon.Clouds,
        7 or 8 or 38 => WeatherIcon.MoreClouds,
        11 => WeatherIcon.Fog,
        12 or 13 or 14 or 18 or 26 or 39 or 40 => WeatherIcon.Rain,
        15 or 16 or 17 or 41 or 42 => WeatherIcon.Storm,
        >= 19 and <= 25 or 29 or 43 or 44 => WeatherIcon.Snow,
        33 or 34 => WeatherIcon.Moon,
        35 or 36 => WeatherIcon.MoonClouds,
        37 => WeatherIcon.MoonFog,
        _ => WeatherIcon.Unknown
    };

    public void Dispose()
    {
        httpClient.Dispose();
    }
}
