/*
 * Extension methods on ProviderXml that turn a provider record into display data for one account
 * type: a localized name, an image resource name, and whether the provider should be offered at
 * all. The name and image lookups each try the most specific key first and fall back step by step.
 * CanDisplay builds account-type flags from the Display element, then checks the brand through
 * InCurrentBrand, then walks the current UI culture up through its parents, matching culture names
 * against yes and no lists.
 */
using CommunityToolkit.Maui;
using RenriVel.Accounts.AutoDiscover.Xml;
using RenriVel.Mobile.App;
using RenriVel.Resources;
using SkiaSharp;
using System;
using System.Globalization;
using System.Resources;
using Microsoft.Maui.Graphics;
using RenriVel.Mobile.App.Utils;

namespace RenriVel.Accounts.AutoDiscover
{
    internal static class Extensions
    {
        public static string GetProviderName(this ProviderXml provider, AccountType type)
        {
            // Id is preferred as the resource key prefix; Name is used only when Id is null.
            string id = provider.Id ?? provider.Name;

            // With id "x" and type Pop3 the key is "x_Pop3_Name"; a missing key yields null and
            // falls through.
            string s = RenriVel.Resources.Providers.ResourceManager.GetObject($"{id}_{type}_Name") as string;
            if (s != null)
            {
                return s;
            }

            // Without a resource string, Pop3 shows the bare provider name, while other types get
            // the type's text appended.
            if (type == AccountType.Pop3)
            {
                return provider.Name ?? string.Empty;
            }

            return $"{ provider.Name } { MobileAccountUtils.AccountTypeToString(type) }";
        }

        public static string GetProviderImage(this ProviderXml providerXml, AccountType type)
        {
            // Normalizes the key for resource names: hyphens and spaces become underscores, dots
            // and exclamation marks are dropped, and the result is lowercased, so "My-Mail.co"
            // becomes "my_mailco".
            string name = (providerXml.Id ?? providerXml.Name)?.Replace("-", "_").Replace(".", "").Replace("!", "").Replace(" ", "_").ToLowerInvariant();

            string image = $"providers_{name}_{type.ToLowerString()}";
            if (PlatformUtils.CheckResourceImageExists(image))
            {
                return image;
            }

            // Second try drops the type suffix so one image can serve every account type of the
            // provider.
            image = $"providers_{name}";
            if (PlatformUtils.CheckResourceImageExists(image))
            {
                return image;
            }

            // Third try uses Name alone, which differs from the earlier candidates only when Id is
            // set.
            image = $"providers_{providerXml.Name?.Replace("-", "_").Replace(".", "").Replace("!", "").Replace(" ", "_").ToLowerInvariant()}";
            if (PlatformUtils.CheckResourceImageExists(image))
            {
                return image;
            }

            // Callers must handle null when no candidate image exists.
            return null;
        }

        public static bool CanDisplay(this ProviderXml providerXml, AccountType accountType)
        {
            CultureInfo cultureInfo = CultureInfo.CurrentUICulture;

            if (providerXml.Display != null)
            {
                AccountType types = AccountType.None;
                if (providerXml.Display.Type != null)
                {
                    try
                    {
                        foreach (string s in providerXml.Display.Type)
                        {
                            // An unknown name makes Enum.Parse throw; the catch stops parsing
                            // there but keeps the flags already collected.
                            types |= (AccountType)Enum.Parse(typeof(AccountType), s);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                else
                {
                    // A Display element without a Type list allows Pop3 only.
                    types = AccountType.Pop3;
                }
                // Every bit of the requested type must be present, so a combined accountType needs
                // all its flags listed.
                if ((types & accountType) != accountType)
                {
                    return false;
                }

                if (!providerXml.InCurrentBrand())
                {
                    return false;
                }

                // Checks from the specific culture outwards, e.g. "de-AT", then "de", then
                // invariant; at each level a Yes match wins over a No match.
                while (true)
                {
                    string name = cultureInfo.Name;

                    if (providerXml.Display.Yes != null)
                    {
                        foreach (string s2 in providerXml.Display.Yes)
                        {
                            if (name.Equals(s2, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }

                    if (providerXml.Display.No != null)
                    {
                        foreach (string s2 in providerXml.Display.No)
                        {
                            if (name.Equals(s2, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return false;
                            }
                        }
                    }

                    // InvariantCulture is its own Parent, so without this break the loop would
                    // never end.
                    if (Equals(cultureInfo, CultureInfo.InvariantCulture))
                    {
                        break;
                    }

                    cultureInfo = cultureInfo.Parent;
                }
            }
            // Reached when Display is null or no culture level matched, so providers are hidden
            // unless explicitly allowed.
            return false;
        }

        /// <summary>
        /// No Brand element allows every brand; a Yes list must contain the current brand, and any
        /// match in the No list excludes it.
        /// </summary>
        public static bool InCurrentBrand(this ProviderXml providerXml)
        {
            if (providerXml.Brand != null)
            {
                if (providerXml.Brand.Yes != null)
                {
                    bool found = false;

                    foreach (string s in providerXml.Brand.Yes)
                    {
                        if (BrandingUtils.BrandName.Equals(s, StringComparison.InvariantCultureIgnoreCase))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        return false;
                    }
                }

                if (providerXml.Brand.No != null)
                {
                    foreach (string s in providerXml.Brand.No)
                    {
                        if (BrandingUtils.BrandName.Equals(s, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
