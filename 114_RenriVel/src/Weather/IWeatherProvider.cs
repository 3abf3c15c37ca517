/*
 * Disposable weather service contract: look up cities, store a chosen location, fetch a forecast
 * and map weather codes to icons.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Weather.Objects;

namespace RenriVel.Weather;

public interface IWeatherProvider : IDisposable
{
    Task<List<CityDto>> CityLookupAsync(string city,
                                        CancellationToken cancellation);

    /// <summary>
    /// Takes no location argument, and its result may be null.
    /// </summary>
    Task<WeatherForecastDto?> GetWeatherAsync(CancellationToken cancellationToken);

    void StoreWeatherLocation(CityDto city);

    CityDto? GetStoredWeatherLocation();

    WeatherIcon GetWeatherIconForCode(int code);
}
