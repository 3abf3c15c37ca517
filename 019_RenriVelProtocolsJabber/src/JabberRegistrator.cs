/*
 * Drives in-band account registration against an XMPP server. The constructor prepares a client on
 * port 5222 and sends certificate checks to the interaction controller.
 * ConnectAndGetRegistrationForm connects and fetches the server's form. SendRegistrationForm then
 * submits the filled-in fields. Both run on the thread pool and report only through the
 * actionExecuted callback, with a status plus a form, error text or empty string. Dispose releases
 * the client, and any later call reports Disposed.
 */
using RenriVel.Accounts;
using Sharp.Xmpp;
using Sharp.Xmpp.Extensions.Dataforms;
using RenriVel.Protocols.Jabber.Registration;
using Sharp.Xmpp.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Jabber;

public class JabberRegistrator : IDisposable
{
    #region Private field

    /// <summary>
    /// Receives every outcome on a thread-pool thread. The payload is a RegistrationForm for
    /// RegistrationStatus.RegistrationForm, a message for errors, and an empty string otherwise.
    /// </summary>
    private readonly Action<RegistrationStatus, object> actionExecuted;
    private XmppClient jabberClient { get; set; }
    public string RegisteredUsername { get; private set; }
    /// <summary>
    /// The username and password are filled only after a successful SendRegistrationForm, from the
    /// submitted fields.
    /// </summary>
    public string RegisteredPassword { get; private set; }

    #endregion

    #region Constructor

    public JabberRegistrator(string server,
                             bool useSSL,
                             IInteractionController controller,
                             Action<RegistrationStatus, object> actionExecuted,
                             bool log)
    {
        this.actionExecuted = actionExecuted;

        // The server string is passed for both of the first two arguments. Certificate validation
        // uses the same server name with no cancellation. Logging is wired only when log is true.
        jabberClient = new XmppClient(server,
                                      server,
                                      null,
                                      5222,
                                      useSSL,
                                      (sender,
                                       certificate,
                                       chain,
                                       policyErrors) => controller.ValidateCertificate(server,
                                                                                       certificate,
                                                                                       chain,
                                                                                       policyErrors,
                                                                                       CancellationToken.None,
                                                                                       null),
                                      log ? WriteLogSafe : null,
                                      null);
    }

    /// <summary>
    /// Prefixes each line with the local time and writes it to Trace under the "XMPP" category. Any
    /// exception is swallowed, so a logging failure cannot disturb the client.
    /// </summary>
    private void WriteLogSafe(string text)
    {
        try
        {
            text = DateTime.Now + ":" + text;
            Trace.WriteLineIf(true, text, "XMPP");
        }
        catch
        {
        }
    }

    #endregion

    public void ConnectAndGetRegistrationForm()
    {
        if (jabberClient is null)
        {
            actionExecuted(RegistrationStatus.Disposed, string.Empty);
            return;
        }

        // The connect and form request run off the caller's thread, so callers must wait for the
        // callback instead of a return value.
        Task.Run(() =>
        {
            try
            {
                jabberClient.Connect(CancellationToken.None, null, true, true);
                var requestForm = jabberClient.GetRegistrationForm();

                // A missing form and a form of any type other than Form are both reported as
                // RegistrationNotSupported.
                if (requestForm is null)
                {
                    actionExecuted(RegistrationStatus.RegistrationNotSupported, string.Empty);

                    return;
                }

                if (requestForm.Type != DataFormType.Form)
                {
                    actionExecuted(RegistrationStatus.RegistrationNotSupported, string.Empty);

                    return;
                }

                actionExecuted(RegistrationStatus.RegistrationForm, new RegistrationForm(requestForm));
            }
            catch (NotSupportedException)
            {
                actionExecuted(RegistrationStatus.RegistrationNotSupported, string.Empty);
            }
            catch (Exception e)
            {
                actionExecuted(RegistrationStatus.ConnectionError, e.Message);
            }
        });
    }

    public void SendRegistrationForm(RegistrationForm registrationForm)
    {
        if (jabberClient is null)
        {
            actionExecuted(RegistrationStatus.Disposed, string.Empty);
            return;
        }

        var fields = new List<DataField>();

        // Only fields holding at least one value are submitted. Each is rebuilt as a DataField
        // with its mapped type and its values.
        foreach (var f in registrationForm.Fields.Where(f => f.Values.Count != 0))
        {
            var field = new DataField(Field.MapFieldTypeToDataFieldType(f.FieldType), f.Name, false, null, null)
            {
                Values = f.Values
            };
            fields.Add(field);
        }

        var submitForm = new SubmitForm(fields.ToArray());

        Task.Run(() =>
        {
            // Register returns error text on failure and null on success. A non-null result is
            // passed through as RegistrationError.
            var errorText = jabberClient.Register(submitForm);
            if (errorText is not null)
            {
                actionExecuted(RegistrationStatus.RegistrationError, errorText);
                return;
            }

            // The credentials are taken from the first values of the fields named "username" and
            // "password". If no such field exists, the property stays null.
            RegisteredUsername = registrationForm.Fields.FirstOrDefault(f => f.Name == "username")
                ?.Values.First();
            RegisteredPassword = registrationForm.Fields.FirstOrDefault(f => f.Name == "password")
                ?.Values.First();

            actionExecuted(RegistrationStatus.RegistrationSuccess, string.Empty);
        });
    }

    #region IDisposable

    /// <summary>
    /// This can be called more than once: after the first call the client is null, so later calls
    /// return at once.
    /// </summary>
    public void Dispose()
    {
        if (jabberClient is null)
        {
            return;
        }

        jabberClient.Dispose();
        jabberClient = null;
    }

    #endregion
}
