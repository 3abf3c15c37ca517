/*
 * Walks a vCard, iCalendar or note component tree and reports the text in its properties and
 * parameters, filtered by flag options. IterateProperties visits a component's own properties,
 * then recurses depth-first into its child components, keeping an optional stack of ancestors.
 * IterateTextValues builds on it: it turns each kind of value into strings and passes them through
 * a second filter. By default, only names in the indexable list reach the handler, and empty
 * strings are dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using RenriVel.HtmlConversion;
using RenriVel.VObject;
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;

namespace RenriVel.Storage.AttachmentIndexer;

internal static class VObjectExtensions
{
    internal delegate void PropertyHandler(RenriVel.VObject.Property property, List<RenriVel.VObject.Component> parents);

    internal delegate void TextValueHandler(string text, RenriVel.VObject.Property property, RenriVel.VObject.Parameter? parameter, List<RenriVel.VObject.Component> parents);

    /// <summary>
    /// The flags combine. All passes every property, Indexable passes listed names, Custom passes
    /// names starting with "X-", and Empty lets empty strings through. Indexable also limits which
    /// parameters are reported.
    /// </summary>
    [Flags]
    public enum Options
    {
        Indexable = 1,
        Custom = 2,
        All = 4,
        Empty = 8,
    }

    private const Options DefaultOptions = Options.Indexable;

    public static void IterateProperties(this RenriVel.VObject.Component component, PropertyHandler handler, List<RenriVel.VObject.Component>? parents = null, Options options = DefaultOptions)
    {
        // The component is pushed before its properties and popped in finally, so the list holds
        // the ancestor chain even if a handler throws. A null list turns tracking off.
        parents?.Add(component);
        try
        {
            foreach (var property in component.Properties)
            {
                Call(handler, property, parents, options);
            }

            foreach (var className in component.Components)
            {
                className.IterateProperties(handler, parents, options);
            }
        }
        finally
        {
            parents?.RemoveAt(parents.Count - 1);
        }
    }

    public static void IterateTextValues(
        this RenriVel.VObject.Component component,
        TextValueHandler handler,
        List<RenriVel.VObject.Component>? parents = null,
        Options options = DefaultOptions)
    {
        // A fresh list is passed, so the handler always gets a non-null parent chain.
        var robustParents = new List<RenriVel.VObject.Component>();

        component.IterateProperties((property, parents) =>
        {
            // X-ALT-DESC holds HTML. It is reported once as plain text, and the early return skips
            // its values and parameters.
            if (property.Name == "X-ALT-DESC" && property is RenriVel.VObject.Properties.TextProperty xAltDesc)
            {
                string plainText = HtmlConversion.HtmlConversion.MakePlainText(xAltDesc.Text, true);
                Call(handler, plainText, property, parents, options);
                return;
            }
            foreach (var value in property.Values)
            {
                // Value kinds other than these four are ignored.
                switch (value)
                {
                    case RenriVel.VObject.Values.Text text:
                        Call(handler, text.Value, property, parents, options);
                        break;

                    // Structured values such as N hold nested lists, and each piece is reported on
                    // its own, e.g. "Lee" and then "Ann".
                    case RenriVel.VObject.Values.StructuredText text:
                        foreach (var texts in text.Value)
                            foreach (var t in texts)
                                Call(handler, t, property, parents, options);
                        break;

                    case RenriVel.VObject.Values.Uri uri:
                        Call(handler, uri.Value, property, parents, options);
                        break;

                    case CalAddress address:
                        Call(handler, address.Address.OriginalString, property, parents, options);
                        break;
                }
            }

            // Parameter values go through the same Call. Under Indexable, it keeps only listed
            // parameter names such as CN.
            foreach (var parameter in property.Parameters)
            {
                Call(handler, parameter.Value, property, parents, options, parameter);
            }
        }, robustParents, options);
    }

    /// <summary>
    /// Names are matched with the default case-sensitive comparer, so they must be upper case; the
    /// repeated URL and N collapse into one entry each.
    /// </summary>
    private static readonly string[] indexableProperties = new[]
    {
        "SOURCE", "NAME", "FN", "N", "NICKNAME", "ADR", "LABEL", "TEL", "EMAIL", "IMPP", "TITLE", "ROLE", "AGENT",
        "ORG", "RELATED", "NOTE", "URI", "URL", "FBURL", "CALADRURI", "CALURI", "CATEGORY", "COMMENT", "CONTACT",
        "DESCRIPTION", "LOCATION", "RESOURCES", "SUMMARY", "RELATED-TO", "URL", "N",
        "CN", "ORGANIZER", "ATTENDEE",
        "BODY", "X-ALT-DESC",
    };

    private static HashSet<string> indexables;

    private static void Call(PropertyHandler handler, RenriVel.VObject.Property property, List<RenriVel.VObject.Component>? parents, Options options)
    {
        // With Indexable | Custom, "X-FOO" passes through Custom even though it is not listed,
        // while "PHOTO" passes neither test.
        if (options.HasFlag(Options.All) || (options.HasFlag(Options.Indexable) && property.IsIndexable()) || (options.HasFlag(Options.Custom) && property.IsCustom()))
        {
            handler(property, parents);
        }
    }

    private static void Call(TextValueHandler handler, string text, RenriVel.VObject.Property property, List<RenriVel.VObject.Component>? parents, Options options, RenriVel.VObject.Parameter? parameter = null)
    {
        // Empty or null text is dropped unless Empty is set. A null parameter means the text came
        // from a property value, so the parameter test is skipped.
        if ((options.HasFlag(Options.Empty) || !string.IsNullOrEmpty(text)) && (parameter == null || (!options.HasFlag(Options.Indexable) || parameter.IsIndexable())))
        {
            handler(text, property, parameter, parents);
        }
    }

    public static bool IsIndexable(this RenriVel.VObject.Property property)
    {
        return Indexables.Contains(property.Name);
    }

    public static bool IsIndexable(this RenriVel.VObject.Parameter parameter)
    {
        return Indexables.Contains(parameter.Name);
    }

    public static bool IsCustom(this RenriVel.VObject.Property property)
    {
        // Only an upper-case "X-" prefix counts, so "x-foo" is not custom.
        return property.Name.StartsWith("X-");
    }

    /// <summary>
    /// Built on first access and reused after that.
    /// </summary>
    private static HashSet<string> Indexables => indexables ?? (indexables = new HashSet<string>(indexableProperties));
}
