/*
 * Scopes CSS to one wrapper element and formats packed colours as CSS rgba() values. WrapStyles
 * parses a stylesheet and hands each style rule to ReplaceStyle. ReplaceStyle rewrites the rule's
 * selector through the recursive getModifiedSelector, so the rule applies under "#" plus the given
 * id. WrapStyles then prints the sheet again.
 */
using ExCSS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RenriVel.HtmlOperations;

public class CssUtils
{
    public static string ColorToCSS(int rgba)
    {
        // The int is read as ARGB: 0x80FF0000 gives red 255, green 0, blue 0 and alpha 128,
        // written as about 0.502. Masking each shift with 0xFF keeps the sign bits of a negative
        // int out of the bytes.
        byte blue = (byte)(rgba & 0xFF);
        byte green = (byte)((rgba >> 8) & 0xFF);
        byte red = (byte)((rgba >> 16) & 0xFF);
        byte alpha = (byte)((rgba >> 24) & 0xFF);
        return $"rgba({red}, {green}, {blue}, {(alpha / 255f).ToString(CultureInfo.InvariantCulture)})";
    }

    public static string ColorToCSS(int rgb, float alpha)
    {
        // The top byte of rgb is ignored, and alpha is written as given, without clamping, in
        // invariant culture so the decimal point stays a dot.
        byte blue = (byte)(rgb & 0xFF);
        byte green = (byte)((rgb >> 8) & 0xFF);
        byte red = (byte)((rgb >> 16) & 0xFF);
        return $"rgba({red}, {green}, {blue}, {alpha.ToString(CultureInfo.InvariantCulture)})";
    }

    public static void ReplaceStyle(StyleRule rule, string divId)
    {
        if (rule.Selector != null)
        {
            rule.Selector = getModifiedSelector(rule.Selector, divId);
        }
    }

    private static BaseSelector getModifiedSelector(BaseSelector selector, string divId)
    {
        // A selector list is rewritten member by member in place, so "p, a" becomes "#wrap p,
        // #wrap a".
        if (selector is SelectorList)
        {
            SelectorList selList = (SelectorList)selector;
            for (int i = 0; i < selList.Length; i++)
            {
                selList[i] = getModifiedSelector(selList[i], divId);
            }
        }
        else if (selector is ComplexSelector)
        {
            List<CombinatorSelector> selList = ((ComplexSelector)selector).ToList();
            // A complex selector that starts with body is rebuilt from a plain body selector and
            // its remaining parts, without the id. Any other complex selector gets "#id" prepended
            // in place and is returned at the end.
            if (selList[0].Selector.ToString().Equals("body", StringComparison.OrdinalIgnoreCase))
            {
                ComplexSelector compSelector = new ComplexSelector();
                compSelector.AppendSelector(new SimpleSelector("body"), selList[0].Delimiter);
                for (int i = 1; i < selList.Count; i++)
                {
                    compSelector.AppendSelector(selList[i].Selector, selList[i].Delimiter);
                }
                return compSelector;
            }
            else
            {
                ((ComplexSelector)selector).PrependSelector(new SimpleSelector("#" + divId), Combinator.Descendent);
            }
        }
        else if (selector is SimpleSelector)
        {
            string selText = ((SimpleSelector)selector).ToString();
            if (selText.Equals("body", StringComparison.OrdinalIgnoreCase))
            {
                return new SimpleSelector("#" + divId);
            }
            else
            {
                string tmpSel = selText.TrimStart();
                // A simple selector starting with ":" or "[" is left as it is. Others, such as
                // "p", become the descendant selector "#wrap p", and body itself becomes "#wrap".
                if (!tmpSel.StartsWith(":") && !tmpSel.StartsWith("["))
                {
                    ComplexSelector compSelector = new ComplexSelector();
                    compSelector.AppendSelector(new SimpleSelector("#" + divId), Combinator.Descendent);
                    compSelector.AppendSelector(selector, Combinator.Descendent);
                    return compSelector;
                }
            }
        }
        return selector;
    }

    public static string WrapStyles(string styles, string wrapId)
    {
        try
        {
            Parser parser = new Parser();
            StyleSheet stylesheet = parser.Parse(styles);
            foreach (StyleRule rule in stylesheet.StyleRules)
            {
                ReplaceStyle(rule, wrapId);
            }
            return stylesheet.ToString(true, 0);
        }
        catch { }
        // Reached only when parsing or rewriting threw; the exception is swallowed and no partial
        // output is returned.
        return string.Empty;
    }
}
