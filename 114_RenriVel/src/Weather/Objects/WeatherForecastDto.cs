using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Weather.Objects;

/// <summary>
/// A daily forecast of a place: the unit its temperatures are in and one record a day.
/// </summary>
public sealed record WeatherForecastDto
{
    public WeatherUnitsDto Units { get; init; } = new WeatherUnitsDto();

    public List<WeatherForecastDayRecord> Forecast { get; init; } = new List<WeatherForecastDayRecord>();
}

/// <summary>
/// Temperature is "C" or "F".
/// </summary>
public sealed record WeatherUnitsDto
{
    public string Temperature { get; init; } = "C";
}

/// <summary>
/// One day of a forecast: its date, sunrise and sunset, and the day and the night part.
/// </summary>
public sealed record WeatherForecastDayRecord
{
    [JsonConverter(typeof(DateOnlyJsonConverter))]
    public DateOnly Date { get; init; }

    public DateTime Sunrise { get; init; }

    public DateTime Sunset { get; init; }

    public WeatherForecastPartRecord Day { get; init; } = new WeatherForecastPartRecord();

    public WeatherForecastPartRecord Night { get; init; } = new WeatherForecastPartRecord();
}

/// <summary>
/// The day or night part of a forecast day: its temperature range, the service's icon code and the
/// phrase that goes with it.
/// </summary>
public sealed record WeatherForecastPartRecord
{
    public double TemperatureMin { get; init; }

    public double TemperatureMax { get; init; }

    public int Icon { get; init; }

    public string? IconPhrase { get; init; }
}
