// Stand-in for the weather service (a cloud service, AccuWeather, that this build does not reach):
// the location search finds no place and there is no forecast. The chosen location is kept in the
// settings, and the service's icon codes map to the program's weather icons.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Weather.Objects;

namespace RenriVel.Weather;

public sealed class WeatherProvider : IWeatherProvider
{
    private readonly RenriVel.Settings.Settings settings;

    public WeatherProvider(RenriVel.Settings.Settings settings)
    {
        this.settings = settings;
    }

    public Task<List<CityDto>> CityLookupAsync(string city, CancellationToken cancellation) =>
        Task.FromResult(new List<CityDto>());

    public Task<WeatherForecastDto?> GetWeatherAsync(CancellationToken cancellationToken) =>
        Task.FromResult<WeatherForecastDto?>(null);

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
    }
}
