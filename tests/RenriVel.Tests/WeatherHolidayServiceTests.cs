/*
 * Each test gets Settings backed by a DataStore in its own temp directory and a LoopbackHttp
 * server that returns canned replies and records each request line. Both services are first
 * checked with their URL setting unset, where they give nothing. Only then are they pointed at the
 * loopback root. The weather test chains a place search, storing the chosen place and a forecast
 * request keyed by that place's key.
 */
using RenriVel.Remote;
using RenriVel.Storage.Data;
using RenriVel.Weather;
using Xunit;

namespace RenriVel.Tests;

// Jobs C11/C12: the calendar's weather (place search, then the forecast of the place chosen) and the holiday
// calendars offered for the region are asked of the services the settings point at.
public class WeatherHolidayServiceTests
{
    static void WithSettings(Action<RenriVel.Settings.Settings> test)
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-services-" + Guid.NewGuid().ToString("N"));
        try
        {
            // The using declarations dispose settings before the data store, and both before the
            // finally block deletes the directory.
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            test(settings);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void APlaceFoundByTheWeatherServiceGetsItsForecast() => WithSettings(settings =>
    {
        using var service = new LoopbackHttp(
            LoopbackHttp.Reply("200 OK", "application/json", "[{\"key\":\"254946\",\"localizedName\":\"Oslo\",\"countryLocalizedName\":\"Norway\"}]"),
            LoopbackHttp.Reply("200 OK", "application/json", "{\"units\":{\"temperature\":\"C\"},\"forecast\":[{\"date\":\"2025-03-01\",\"day\":{\"temperatureMax\":4,\"icon\":3}}]}"));
        using var weather = new WeatherProvider(settings);
        // With no service URL set and no place stored, the forecast comes back null.
        Assert.Null(weather.GetWeatherAsync(CancellationToken.None).Result);

        settings.WeatherServiceUrl = service.Root.ToString();
        var city = Assert.Single(weather.CityLookupAsync("Oslo", CancellationToken.None).Result);
        weather.StoreWeatherLocation(city);
        var forecast = weather.GetWeatherAsync(CancellationToken.None).Result!;

        // The request lines show that the search text goes into the q parameter and that the
        // forecast path uses the key from the search reply.
        Assert.StartsWith("GET /locations?q=Oslo ", service.Requests[0]);
        Assert.StartsWith("GET /forecast/254946 ", service.Requests[1]);
        var day = Assert.Single(forecast.Forecast);
        Assert.Equal((new DateOnly(2025, 3, 1), 4.0), (day.Date, day.Day.TemperatureMax));
        // Icon code 3 from the forecast reply is expected to map to SunWithClouds.
        Assert.Equal(Weather.Objects.WeatherIcon.SunWithClouds, weather.GetWeatherIconForCode(day.Day.Icon));
    });

    [Fact]
    public void TheHolidayCalendarsOfTheRegionComeFromTheServer() => WithSettings(settings =>
    {
        using var server = new LoopbackHttp(LoopbackHttp.Reply("200 OK", "application/json",
            "[{\"englishName\":\"Norway holidays\",\"localizedName\":\"Helligdager\",\"url\":\"http://127.0.0.1/no.ics\"}]"));
        var remote = new RemoteCalls(settings);
        // With no remote server URL set, the holiday list is empty.
        Assert.Empty(remote.GetHolidaysCalendarUrls(177));

        settings.RemoteServerUrl = server.Root.ToString();
        var holiday = Assert.Single(remote.GetHolidaysCalendarUrls(177));

        // The geo id passed in becomes a path segment and is echoed back as LocationGeoId on each
        // result.
        Assert.StartsWith("GET /api/Calendar/location/177/holidays ", server.Requests[0]);
        Assert.Equal((177, "Norway holidays", "Helligdager", "http://127.0.0.1/no.ics"),
            (holiday.LocationGeoId, holiday.EnglishName, holiday.LocalizedName, holiday.Url));
    });
}
