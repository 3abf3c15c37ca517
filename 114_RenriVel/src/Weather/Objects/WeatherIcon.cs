/*
 * Weather condition icons, with Unknown as the default zero value.
 */
namespace RenriVel.Weather.Objects;

public enum WeatherIcon
{
    Unknown,
    Sun,
    SunWithClouds,
    Clouds,
    MoreClouds,
    Rain,
    Storm,
    Snow,
    Moon,
    MoonClouds,
    MoonFog,
    Fog
}
