/*
 * Sets up autodiscovery for the mobile app. A static constructor fills a fixed, ordered provider
 * array and loads an embedded XML resource into XmlProviderServices. A nested controller connects
 * the synchronous autodiscovery callbacks to MAUI pages and dialogs. Each callback runs its UI on
 * the main thread and blocks the calling thread until the user answers. It returns default values
 * when the user gives no usable answer.
 */
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Pages;
using RenriVel.Resources;

namespace RenriVel.Accounts.AutoDiscover;

internal class MobileAutoDiscover : AutoDiscover
{
    public static Provider[] Providers { get; }

    public static XmlProviderServices XmlProviderServices { get; }

    public static XmlProviderAutodiscover XmlProviderAutodiscover { get; }

    public static IAutoDiscoverUIController Controller { get; }

    static MobileAutoDiscover()
    {
        Controller = new MobileController();
        // The stream is disposed when this block ends, so XmlProviderServices has to read
        // everything it needs inside its constructor.
        using (var stream = typeof(RenriVel.Mobile.App).Assembly.GetManifestResourceStream("RenriVel.Mobile.Accounts.AutoDiscover.providers.xml"))
        {
            XmlProviderServices = new XmlProviderServices(stream);
        }
        XmlProviderAutodiscover = new XmlProviderAutodiscover();
        // The providers keep this listed order. The second and third entries are the same
        // instances exposed by the XmlProviderServices and XmlProviderAutodiscover properties.
        Providers =
        [
            new DomainVerifier(),
            XmlProviderServices,
            XmlProviderAutodiscover,
            new Office365Provider(),
            new XmlProviderAutodiscoverHost(),
            new MailSettingsProvider(),
        ];
    }

    private class MobileController : IAutoDiscoverUIController
    {
        /// <summary>
        /// The Running text is passed for both text arguments.
        /// </summary>
        public AutoDiscoverProgress GetProgressRunning(Provider provider) => new AutoDiscoverProgress(provider, UI_base.Running, UI_base.Running);

        public (bool ok, string username, string password, bool savePassword) OnRequestCredentials(string initialUsername, bool initialSavePassword, CancellationToken cancellationToken)
        {
            // These defaults are returned when the login page gives no usable result: not ok, an
            // empty username and password, and no saved password.
            var ok = false;
            var username = string.Empty;
            var password = string.Empty;
            var savePassword = false;

            MainThread.InvokeOnMainThreadAsync(
                async () =>
                {
                    var loginPage = new LoginPage
                    {
                        Username = initialUsername,
                        Title = RenriVel.Mobile.Resources.UI.Settings.PasswordRequired,
                        SavePassword = initialSavePassword
                    };

                    var result = await RenriVel.Mobile.App.MainPage.Navigation.PushAndAwaitResultAsync(loginPage);

                    // The result counts only if it is non-null and has a non-null username and
                    // password. For example, a result whose password is null leaves ok false and
                    // keeps the defaults.
                    if (result is { Result: { Item1: { } resUsername, Item2: { } resPassword, Item3: var resSavePassword } })
                    {
                        ok = true;
                        username = resUsername;
                        password = resPassword;
                        savePassword = resSavePassword;
                    }
                }).GetAwaiter().GetResult();

            return (ok, username, password, savePassword);
        }

        public bool OnRetryWithDifferentCredentials(CancellationToken cancellationToken)
        {
            var retry = false;

            MainThread.InvokeOnMainThreadAsync(
                async () =>
                {
                    // retry becomes true only when the user picks Yes.
                    retry = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(UI_base.AutoconfigurationServerDetectedCredentialsRejectedText, UI_base.AutoconfigurationFailed, Security_base.Yes, Security_base.No, cancellationToken);
                }).GetAwaiter().GetResult();

            return retry;
        }

        public (IAutoDiscoverUIController.SendCredentialsResult result, bool isDefault) OnSendCredentialsPrompt(string host, CancellationToken cancellationToken)
        {
            // Abort stays the answer when the user picks Cancel or the sheet closes without Yes or
            // No.
            var result = IAutoDiscoverUIController.SendCredentialsResult.Abort;

            MainThread.InvokeOnMainThreadAsync(
                async () =>
                {
                    var cancel = UI_base.Cancel;
                    var no = Security_base.No;
                    var yes = Security_base.Yes;

                    var userResult = await Acr.UserDialogs.UserDialogs.Instance.ActionSheetAsync(
                        string.Format(UI_base.ServerRequiresAuthenticationDoYouWantToSendCredentials, host),
                        cancel,
                        null,
                        cancelToken: cancellationToken,
                        buttons: [yes, no]);

                    // Answers are matched by comparing the returned string with the localized
                    // button labels.
                    if (userResult == no)
                    {
                        result = IAutoDiscoverUIController.SendCredentialsResult.SendAnonymous;
                    }
                    else if (userResult == yes)
                    {
                        result = IAutoDiscoverUIController.SendCredentialsResult.SendCredentials;
                    }
                }).GetAwaiter().GetResult();

            // This controller always returns false for isDefault.
            return (result, false);
        }
    }
}
