/*
 * Keeps a contact's group members in step with the item's URL entries in the "MEMBER" group. Each
 * member maps to the ContactHomepage entry it came from or created, so Remove and Clear delete
 * exactly that entry from item.URIs. The constructor reads existing entries, and Add writes new
 * ones, in the same form: the URL is the member address and the description is a composed property
 * carrying X-CN and X-EMAIL parameters.
 */
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.VObject;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Values;
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Storage.Application.Contact;

/// <summary>
/// Represents a collection of contact members.
/// </summary>
internal class ContactMemberCollection : ICollection<ContactMember>
{
    readonly ContactItem item;
    readonly Dictionary<ContactMember, ContactHomepage> members;

    public ContactMemberCollection(ContactItem item)
    {
        this.item = item;

        members = [];

        foreach (var url in item.getURLsByGroup("MEMBER"))
        {
            // A URL that cannot be parsed is not skipped; it becomes a member whose address is
            // built from MailAddress.Invalid.Address.
            if (!System.Uri.TryCreate(url.Url, UriKindRelativeOrAbsolute, out var uri))
                uri = new(MailAddress.Invalid.Address, UriKindRelativeOrAbsolute);

            ContactMember member;

            if (url.Description == "X:" || string.IsNullOrEmpty(url.Description))
            {
                // Mono Zimbra client creates a member with the description "X:"
                member = new(uri, null, string.Empty);
            }
            else
            {
                // If the description cannot be loaded, prop is null, and the member gets a null
                // email and an empty name.
                var prop = CardReader.TryLoadProperty(url.Description);

                var email = prop?.Parameters.Find<Parameter>("X-EMAIL")?.Value;
                var cn = prop?.Parameters.Find<Parameter>("X-CN")?.Value;

                member = new(uri, string.IsNullOrEmpty(email) ? null : email, cn ?? string.Empty);
            }

            // When several URLs give equal members, only the first is tracked. The later entries
            // stay in item.URIs, but Remove and Clear never touch them.
            if (!members.ContainsKey(member))
                members.Add(member, url);
        }
    }

    public int Count => members.Count;
    public bool IsReadOnly => false;

    public void Add(ContactMember member)
    {
        // The property's own value is empty text; only its parameters carry the member data.
        XProperty prop = new("X", new Text(""));

        if (member.CommonName is not null)
            prop.Parameters.Add(new XParameter("X-CN", member.CommonName));

        if (member.Email is not null)
        {
            // Example: with address "mailto:a@b" the email is not written, because the address
            // already holds it. With a non-mailto or relative address, X-EMAIL is added.
            if (!member.Address.IsAbsoluteUri || member.Address.Scheme != "mailto")
                prop.Parameters.Add(new XParameter("X-EMAIL", member.Email));
        }

        ContactHomepage homePage = new(member.Address.OriginalString, "MEMBER", prop.ComposeCard());

        // Adding an equal member again changes neither item.URIs nor the dictionary.
        if (!members.ContainsKey(member))
        {
            item.URIs.Add(homePage);
            members.Add(member, homePage);
        }
    }

    public void Clear()
    {
        foreach (var member in members.Values)
            item.URIs.Remove(member);

        members.Clear();
    }

    public bool Contains(ContactMember member) => members.ContainsKey(member);

    public void CopyTo(ContactMember[] array, int arrayIndex) => members.Keys.CopyTo(array, arrayIndex);

    /// <inheritdoc/>
    public IEnumerator<ContactMember> GetEnumerator() => members.Keys.GetEnumerator();

    public bool Remove(ContactMember member)
    {
        // The homepage entry is removed from item.URIs only when the member was tracked, which
        // keeps the two collections in step.
        if (members.TryGetValue(member, out var homePage) && members.Remove(member))
        {
            item.URIs.Remove(homePage);
            return true;
        }

        return false;
    }

    /// <inheritdoc/>
    IEnumerator IEnumerable.GetEnumerator() => members.Keys.GetEnumerator();

    /// <summary>
    /// Evaluated once, when the type is initialized: RelativeOrAbsolute normally, and the numeric
    /// value shown when the Mono.Runtime type can be loaded.
    /// </summary>
    private static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null
                                                              ? UriKind.RelativeOrAbsolute
                                                              : (UriKind)300;
}
