using Xunit;

namespace RenriVel.Tests;

// Links from outside: the registered command line (/url "%1") and a link handed over bare both reach OpenUrl,
// which opens mailto: as a new message and webcal: as a subscription.
public class LinkTests
{
    [Fact]
    public void MailtoAndWebcalLinksAreOpenedAsLinksNotFiles()
    {
        Assert.Equal("mailto:bob@renrivel.test?subject=Hi", StartupOptions.Parse(new[] { "/url", "mailto:bob@renrivel.test?subject=Hi" }).Url);

        var bare = StartupOptions.Parse(new[] { "/dblocation", "/tmp/x", "webcal://127.0.0.1:8080/holidays.ics" });
        Assert.Equal("webcal://127.0.0.1:8080/holidays.ics", bare.Url);
        Assert.Empty(bare.Files);
        Assert.NotNull(bare.PendingCommand);

        Assert.Null(StartupOptions.Parse(new[] { "message.eml" }).Url);
    }
}
