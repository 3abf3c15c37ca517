/*
 * One holiday calendar entry: location id, English and localized names, URL.
 */
namespace RenriVel.Remote
{
    public struct HolidayData
    {
        public int LocationGeoId;
        public string EnglishName;
        public string LocalizedName;
        public string Url;
    }
}
