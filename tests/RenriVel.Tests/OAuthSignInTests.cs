using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Protocols;
using RenriVel.Utils;
using Xunit;

namespace RenriVel.Tests;

public class OAuthSignInTests
{
    [Fact]
    public void SignInFormTakesTheProvidersAnswerAndItsCodeBecomesTheAccessToken()
    {
        using var service = new SignInService.SignInService();
        RegistrySettings.SetValue("OAuthServiceUri", service.Root.AbsoluteUri);
        using var invokeForm = new Form();
        _ = invokeForm.Handle;
        Marshalling.InvokeForm = invokeForm;
        using var controller = new InteractionController();
        // The sign-in log is written where the program's settings say; here it is kept in memory.
        typeof(Credentials).GetField("authLog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .SetValue(null, TextWriter.Synchronized(new StringWriter()));
        try
        {
            var configuration = new MailAccountConfiguration("Anna", "Anna Gray", "anna@example.org", AuthenticationSource.Stored,
                new CredentialsConfiguration(SecretType.OAuthRefreshToken, "anna@example.org", Sensitive.None, false), true, true, 0) { ProviderName = "MSGraph" };
            var credentials = new Credentials(configuration, controller);

            // The sign-in form opens on the UI thread (here the test's), follows the stand-in's answer to the
            // redirect address and closes; the code goes to the token address.
            var signIn = Task.Run(() => controller.ReacquireCredentials(credentials, null, CancellationToken.None));
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!signIn.IsCompleted && DateTime.UtcNow < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            Assert.True(signIn.Result);
            Assert.Equal("anna@example.org", service.UserOf(credentials.Password));
            Assert.True(configuration.HasOAuthSecretSet());
        }
        finally
        {
            RegistrySettings.SetValue<string>("OAuthServiceUri", null);
            Marshalling.InvokeForm = null;
        }
    }
}
