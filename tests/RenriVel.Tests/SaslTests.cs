/*
 * Checks SASL mechanism choice against the offered names and the credential. It also checks the
 * CRAM-MD5 exchange against a fixed challenge and its known answer.
 */
using System.Text;
using RenriVel.Authentication;
using Xunit;

namespace RenriVel.Tests;

public class SaslTests
{
    [Fact]
    public void FactoryPicksThePreferredOfferedMechanismAndCramMd5AnswersTheChallenge()
    {
        var credential = new ClientCredential("tim", "tanstaaftanstaaf");
        // CRAM-MD5 is listed last but still chosen, so the factory's own preference decides, not
        // the server's order.
        var mechanism = SaslFactory.GetMechanism(new[] { "LOGIN", "PLAIN", "CRAM-MD5" }, credential);
        Assert.Equal("CRAM-MD5", mechanism.Name);

        var client = mechanism.CreateClient(credential, "imap", "postoffice.reston.mci.net", null);
        Assert.False(client.HasInitialResponse);
        var response = client.EvaluateChallenge(Encoding.ASCII.GetBytes("<1896.697170952@postoffice.reston.mci.net>"));
        // The answer is the user name, a space and the lowercase hex HMAC-MD5 of the challenge
        // keyed with the password; one answer completes the exchange.
        Assert.Equal("tim b913a602c7eda7a495b4e6e7334d3890", Encoding.ASCII.GetString(response));
        Assert.True(client.IsComplete);
    }

    [Fact]
    public void WithoutAPasswordOnlyAnonymousIsOffered()
    {
        var credential = new ClientCredential("tim", "");
        // With an empty password, the password mechanisms are not chosen: PLAIN and LOGIN alone
        // give null, and ANONYMOUS is picked when offered.
        Assert.Null(SaslFactory.GetMechanism(new[] { "PLAIN", "LOGIN" }, credential));
        Assert.Equal("ANONYMOUS", SaslFactory.GetMechanism(new[] { "PLAIN", "ANONYMOUS" }, credential).Name);
    }
}
