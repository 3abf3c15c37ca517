/*
 * Holds one subscription's type, display label and dates, and converts between XML and these
 * records. ParseMultipleFromXml walks a document, cuts out each "subscription" element as raw
 * outer XML and hands it to ParseFromXML, which fills a new record from the text of its child
 * elements; null results are skipped. ToXml only wraps strings that are already XML under a
 * "subscriptions" root, so its output can be read back by ParseMultipleFromXml.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace RenriVel.Licensing;

public record Subscription
{
    public string TypeAsString { get; set; } = string.Empty;

    /// <summary>
    /// Stays null when no Type element is read, and is also null when the Type element has no
    /// DisplayedValue attribute.
    /// </summary>
    public string TypeDisplayedValue { get; set; } = null!;

    /// <summary>
    /// Keeps the enum's default value when no Type text is read.
    /// </summary>
    public SubscriptionType Type { get; set; }

    public DateTime ActivationDate { get; set; }

    public DateTime ExpirationDate { get; set; }

    /// <summary>
    /// Parses multiple subscriptions from an XML string.
    /// </summary>
    /// <param name="subscriptionXml">The XML string containing multiple subscriptions.</param>
    /// <returns>List of parsed subscriptions.</returns>
    public static List<Subscription> ParseMultipleFromXml(string subscriptionXml)
    {
        if (string.IsNullOrEmpty(subscriptionXml))
            return [];

        List<Subscription> subscriptions = new();

        using (StringReader stringReader = new(subscriptionXml))
        using (XmlReader xmlReader = XmlReader.Create(stringReader))
        {
            // Moves past the declaration and leading whitespace to the root element, so the loop
            // starts on an element node.
            xmlReader.MoveToContent();

            while (!xmlReader.EOF)
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "subscription")
                {
                    // ReadOuterXml already advances the reader past the whole element, so this
                    // branch needs no Read call; any nested "subscription" elements are taken
                    // along inside this chunk.
                    string subscriptionXmlContent = xmlReader.ReadOuterXml();

                    Subscription? subscription = ParseFromXML(subscriptionXmlContent);

                    if (subscription != null)
                    {
                        subscriptions.Add(subscription);
                    }
                }
                else
                {
                    xmlReader.Read();
                }
            }
        }

        return subscriptions;
    }

    /// <summary>
    /// Parses a subscription from an XML string.
    /// </summary>
    /// <param name="subscriptionXml">The XML string containing the subscription.</param>
    /// <returns>The parsed subscription, or null if parsing fails.</returns>
    public static Subscription? ParseFromXML(string? subscriptionXml)
    {
        if (subscriptionXml == null)
            return null;

        XmlTextReader reader = new(new StringReader(subscriptionXml));
        // With no resolver, external resources referenced by the XML are not fetched.
        reader.XmlResolver = null;

        Subscription subscription = new();

        bool validSubscription = false;

        // Text nodes are credited to the most recently started element, because end tags never
        // reset this name.
        string node = string.Empty;

        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    node = reader.Name;

                    // Any element other than "subscription" makes the result valid, so
                    // "<subscription/>" alone gives null while
                    // "<subscription><Foo/></subscription>" gives a record with default values.
                    if (node != "subscription")
                    {
                        validSubscription = true;
                    }

                    if (node == "Type")
                    {
                        subscription.TypeDisplayedValue = reader.GetAttribute("DisplayedValue")!;
                    }
                    break;
                case XmlNodeType.Text:
                    if (node == "Type")
                    {
                        subscription.TypeAsString = reader.Value;

                        // Names not defined in SubscriptionType, including empty text, fall back
                        // to Unknown; TypeAsString still keeps the raw text.
                        subscription.Type = Enum.TryParse(subscription.TypeAsString, out SubscriptionType value) ?
                            value : SubscriptionType.Unknown;
                    }
                    else if (node == "ActivationDate")
                    {
                        // The text must match yyyy-MM-dd exactly, or a FormatException escapes
                        // this method and ParseMultipleFromXml.
                        subscription.ActivationDate = DateTime.ParseExact(reader.Value, "yyyy-MM-dd",
                            CultureInfo.InvariantCulture);
                    }
                    else if (node == "ExpirationDate")
                    {
                        subscription.ExpirationDate = DateTime.ParseExact(reader.Value, "yyyy-MM-dd",
                            CultureInfo.InvariantCulture);
                    }
                    break;
            }
        }

        if (!validSubscription)
        {
            return null;
        }

        return subscription;
    }

    /// <summary>
    /// Converts a list of subscriptions to an XML string.
    /// </summary>
    /// <returns>The XML string.</returns>
    public static string ToXml(List<string> subscriptions)
    {
        // Items are joined verbatim with no escaping, and an empty list gives
        // "<subscriptions></subscriptions>".
        return "<subscriptions>" + string.Join(Environment.NewLine, subscriptions) + "</subscriptions>";
    }
}
