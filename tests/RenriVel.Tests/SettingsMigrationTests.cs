using System.Xml;
using RenriVel.Settings;
using Xunit;

namespace RenriVel.Tests;

// Job I12: a settings document of an older format (version 0, the "export" root) is upgraded through every format
// to the current one before it is checked against the schema; one from a newer format is refused.
public class SettingsMigrationTests
{
    [Fact]
    public void OldSettingsDocumentIsUpgradedAndANewerOneRefused()
    {
        var document = new XmlDocument();
        document.LoadXml("<export allow-refuse=\"true\"><settings><server-settings><AddMessageId>false</AddMessageId>" +
                         "<EmailViewZoomFactor>2</EmailViewZoomFactor></server-settings></settings></export>");

        Assert.True(SettingsImporter.TransformAndValidate(ref document, out bool newer, out Exception error, out var invalid),
            error?.ToString() ?? string.Join("; ", invalid?.Select(e => e.ToString()) ?? new string[0]));
        Assert.False(newer);
        Assert.Equal(Transformation.CurrentFormatVersion.ToString(), document.SelectSingleNode("/settings/format-version")?.InnerText);
        Assert.Equal("false", document.SelectSingleNode("/settings/general-settings/AddMessageId")?.InnerText);
        Assert.Null(document.SelectSingleNode("/settings/general-settings/EmailViewZoomFactor"));
        Assert.Equal("true", document.DocumentElement.GetAttribute("allow-refuse"));

        var future = new XmlDocument();
        future.LoadXml("<settings><format-version>" + (Transformation.CurrentFormatVersion + 1) + "</format-version></settings>");
        Assert.False(SettingsImporter.TransformAndValidate(ref future, out newer, out error, out invalid));
        Assert.True(newer);
    }
}
