/*
 * Sorts account types by numeric value and builds JSON settings for mobile account data that use
 * source-generated type metadata and accept numbers written as strings.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Core;
using RenriVel.Accounts.Core.Interfaces;
using RenriVel.Accounts.Mail;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.Jabber;
using RenriVel.Schedule;
using RenriVel.Storage.Accounts;
using RenriVel.Utils;
using RenriVel.Utils.Extensions;

namespace RenriVel.Accounts;

/// <summary>
/// Mobile uygulamaları için account manager
/// </summary>
public sealed partial class MobileAccountManager : AccountManager, IAccountTypePriorityProvider
{
    #region Internal

    private sealed class AccountTypePriComparer : IComparer<AccountType>
    {
        /// <summary>
        /// Both bytes widen to int before subtracting, so no overflow: values 3 and 1 give 2,
        /// placing x after y.
        /// </summary>
        public int Compare(AccountType x, AccountType y) => (byte)x - (byte)y;
    }
    /// <summary>
    /// Expression-bodied, so each read builds a new options object.
    /// </summary>
    static JsonSerializerOptions options => new()
    {
        TypeInfoResolver = MobileAccountJsonSourceGenerationContext.Default,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
    };

    #endregion

}
