namespace RenriVel.Weather;

using RenriVel.Weather.Objects;

using System.Text.Json.Serialization;
using System.Text.Json;
using System.Collections.Generic;


/// <summary>
/// JSON serialization context for weather data. Provides source generation-based serialization/deserialization for weather forecast objects.
/// </summary>
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web)]
[JsonSerializable(typeof(CityDto))]
[JsonSerializable(typeof(WeatherForecastDto))]
[JsonSerializable(typeof(WeatherForecastDayRecord))]
[JsonSerializable(typeof(List<CityDto>))]
internal partial class WeatherJsonSourceGenerationContext : JsonSerializerContext
{
}
