/*
 * Round-trips licences through GenerateLicenseXML and ParseFromXml. It then checks how a parsed
 * licence derives its type, its lifetime flag and its expiry from the XML it was given.
 */
using RenriVel.Licensing;
using Xunit;

namespace RenriVel.Tests;

public class LicenseTests
{
    /// <summary>
    /// Builds a three-user licence for the given dates and type, writes it to XML and parses it
    /// back; the null-forgiving operator assumes ParseFromXml accepts its own output.
    /// </summary>
    static License RoundTrip(DateTime issued, DateTime expires, LicenseType type) =>
        License.ParseFromXml(new License("Jana Nováková", "Example s.r.o.", issued, expires, 3, "10.0", null,
            type, License.LicenseTypeToString(type)).GenerateLicenseXML())!;

    [Fact]
    public void A_licence_read_back_from_its_xml_is_in_force_only_between_its_dates()
    {
        var today = DateTime.UtcNow.Date;
        var current = RoundTrip(today.AddYears(-1), today.AddYears(1), LicenseType.Subscription);
        Assert.Equal(LicenseType.Subscription, current.Type);
        Assert.Equal(3, current.NumberOfUsers);
        Assert.False(current.Expired);

        Assert.True(RoundTrip(today.AddYears(-2), today.AddDays(-1), LicenseType.Subscription).Expired);
        // Expired is also true before the issue date: a licence issued two days ahead is not yet
        // in force.
        Assert.True(RoundTrip(today.AddDays(2), today.AddYears(1), LicenseType.Normal).Expired);
    }

    [Fact]
    public void Only_the_known_type_names_and_lifetime_values_are_recognised()
    {
        // A lower-case type name is not recognised, yet its DisplayedValue is kept as given; with
        // no dates in the XML the licence counts as expired.
        var license = License.ParseFromXml("<License><Type DisplayedValue=\"Team\">normal</Type><HasLifetime>yes</HasLifetime></License>")!;
        Assert.Equal(LicenseType.Unknown, license.Type);
        Assert.Equal("Team", license.TypeDisplayedValue);
        Assert.False(license.HasLifetime);
        Assert.True(license.Expired);
        // HasLifetime follows from a lifetime type name even when the element says 0, and TRUE in
        // capitals is accepted while yes is not.
        Assert.True(License.ParseFromXml("<License><Type>Normal with Lifetime Updates</Type><HasLifetime>0</HasLifetime></License>")!.HasLifetime);
        Assert.True(License.ParseFromXml("<License><Type>Free</Type><HasLifetime>TRUE</HasLifetime></License>")!.HasLifetime);
    }
}
