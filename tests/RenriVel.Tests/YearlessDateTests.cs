/*
 * Checks that a yearless 29 February lands in the leap year 1908 and reads as yearless, and that a
 * 1910 date counts as having a year.
 */
using RenriVel.Utils.Text;
using Xunit;

namespace RenriVel.Tests;

public class YearlessDateTests
{
    [Fact]
    public void LeapDayGetsALeapYearAndReadsAsYearless()
    {
        var leap = YearlessDateUtils.CreateYearlessDate(2, 29);
        Assert.Equal(new DateTime(1908, 2, 29), leap);
        Assert.True(YearlessDateUtils.IsYearlessDate(leap));
        Assert.True(YearlessDateUtils.HasYear(new DateTime(1910, 1, 1)));
    }
}
