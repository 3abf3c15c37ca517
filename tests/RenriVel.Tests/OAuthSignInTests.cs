using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Protocols;
using RenriVel.Utils;
using Xunit;

namespace RenriVel.Tests;

// Runs alone: Mono's Windows Forms takes one UI thread at a time.
[CollectionDefinition(nameof(OAuthSignInTests), DisableParallelization = true)]
[Collection(nameof(OAuthSignInTests))]
public class OAuthSignInTests
{
    [Fact]
    public void SignInFormTakesTheProvidersAnswerAndItsCodeBecomesTheAccessToken()
    {
        using var service = new SignInService.SignInService();
        RegistrySettings.SetValue("OAuthServiceUri", service.Root.AbsoluteUri);
        // A UI thread of its own, as the program's: the sign-in form opens on it.
        // A window that cannot be made there (no display) fails the test: the thread ends and is not waited for.
        Form invokeForm = null!;
        Exception? uiFailure = null;
        var ready = new ManualResetEventSlim();
        var ui = new Thread(() =>
        {
            try
            {
                invokeForm = new Form();
                _ = invokeForm.Handle;
                Marshalling.InvokeForm = invokeForm;
            }
            catch (Exception e)
            {
                uiFailure = e;
                return;
            }
            finally
            {
                ready.Set();
            }
            Application.Run();
        }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ready.Wait();
        Assert.Null(uiFailure);
        using var controller = new InteractionController();
        // The sign-in log is written where the program's settings say; here it is kept in memory.
        typeof(Credentials).GetField("authLog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .SetValue(null, TextWriter.Synchronized(new StringWriter()));
        try
        {
            var configuration = new MailAccountConfiguration("Anna", "Anna Gray", "anna@example.org", AuthenticationSource.Stored,
                new CredentialsConfiguration(SecretType.OAuthRefreshToken, "anna@example.org", Sensitive.None, false), true, true, 0) { ProviderName = "MSGraph" };
            var credentials = new Credentials(configuration, controller);

            // The sign-in form follows the stand-in's answer to the redirect address and closes; the code goes to the
            // token address. A form still open after 30 s is answered with an error, so the test ends.
            var signIn = Task.Run(() => controller.ReacquireCredentials(credentials, null, CancellationToken.None));
            if (!signIn.Wait(TimeSpan.FromSeconds(30)))
                InteractionController.ProcessOAuthUri(new Uri("acmemail://oauth?error=timeout"));

            Assert.True(signIn.Wait(TimeSpan.FromSeconds(10)) && signIn.Result);
            Assert.Equal("anna@example.org", service.UserOf(credentials.Password));
            Assert.True(configuration.HasOAuthSecretSet());
        }
        finally
        {
            RegistrySettings.SetValue<string>("OAuthServiceUri", null);
            Marshalling.InvokeForm = null;
            invokeForm.BeginInvoke(new Action(Application.ExitThread));
        }
    }
}
