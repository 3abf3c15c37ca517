/*
 * Event arguments that carry an item together with prefix and postfix text, plus an optional mail
 * that can be attached later.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Filters.Sieve;
using RenriVel.Mail;

namespace RenriVel.Filters;


public class ItemWithChangeSubjectEventArgs<T> : ItemEventArgs<T>
{
    public ItemWithChangeSubjectEventArgs(T item, string prefixText, string postfixText) : base(item)
    {
        PrefixText = prefixText;
        PostfixText = postfixText;
    }

    public string PrefixText { get; init; }

    public string PostfixText { get; init; }
    /// <summary>
    /// Unlike the two texts, which are fixed at construction or in an initializer, this can be set
    /// at any time and stays null until assigned.
    /// </summary>
    public MailItem? NewMail { get; set; }
}
