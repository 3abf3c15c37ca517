// Replacement for the ExCSS 2.x library (namespace ExCSS): the code uses the 2.x object model
// (Parser, StyleSheet, StyleRule, Property, Term/PrimitiveTerm/TermList and the selector classes),
// which the served ExCSS 4.x no longer has. A small CSS parser: rule sets are split into selectors
// and declarations, values into terms; at-rules (@media, @import, @font-face, ...) are kept as
// written and printed back unchanged. Only the members the code calls, plus what printing needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ExCSS
{
    public enum UnitType
    {
        Unknown,
        Number,
        Percentage,
        Dimension,
        String,
        Uri,
        Ident,
    }

    public enum Combinator
    {
        Child,
        Descendent,
        AdjacentSibling,
        Sibling,
    }

    /// <summary>A parsed CSS value.</summary>
    public abstract class Term
    {
    }

    /// <summary>
    /// One value. For a Uri the value is the address without url( ) and without quotes (quotes
    /// given by the caller are printed as given); for a String the text without quotes; for
    /// anything else the text as written.
    /// </summary>
    public class PrimitiveTerm : Term
    {
        public PrimitiveTerm(UnitType unitType, string value)
        {
            PrimitiveType = unitType;
            Value = value;
        }

        public UnitType PrimitiveType { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            string text = Value?.ToString() ?? string.Empty;
            switch (PrimitiveType)
            {
                case UnitType.Uri:
                    bool quoted = text.Length > 1 && (text[0] == '"' || text[0] == '\'') && text[text.Length - 1] == text[0];
                    bool needsQuotes = !quoted && text.IndexOfAny(new[] { ' ', '\t', '\n', '\r', '(', ')', '"', '\'' }) >= 0;
                    return "url(" + (needsQuotes ? "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"" : text) + ")";
                case UnitType.String:
                    return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                default:
                    return text;
            }
        }
    }

    /// <summary>Several values with the separators between them.</summary>
    public class TermList : Term
    {
        public enum TermSeparator
        {
            Space,
            Comma,
            Slash,
        }

        private readonly List<Term> items = new List<Term>();
        private readonly List<TermSeparator> separators = new List<TermSeparator>();

        public int Length => items.Count;

        public Term this[int index] => items[index];

        public Term[] ListItems => items.ToArray();

        public void AddTerm(Term term)
        {
            items.Add(term);
        }

        public void AddSeparator(TermSeparator separator)
        {
            separators.Add(separator);
        }

        /// <summary>The separator after the item at <paramref name="index"/>.</summary>
        public TermSeparator Separator(int index)
        {
            return index < separators.Count ? separators[index] : TermSeparator.Space;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    switch (Separator(i - 1))
                    {
                        case TermSeparator.Comma: sb.Append(", "); break;
                        case TermSeparator.Slash: sb.Append('/'); break;
                        default: sb.Append(' '); break;
                    }
                }
                sb.Append(items[i]);
            }
            return sb.ToString();
        }
    }

    /// <summary>One declaration of a rule.</summary>
    public class Property
    {
        public Property(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Term Term { get; set; }

        public bool Important { get; set; }

        public override string ToString()
        {
            return Name + ":" + Term + (Important ? " !important" : string.Empty);
        }
    }

    /// <summary>The declarations of a rule.</summary>
    public class StyleDeclaration : IEnumerable<Property>
    {
        public List<Property> Properties { get; } = new List<Property>();

        public IEnumerator<Property> GetEnumerator() => Properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join(";", Properties);
    }

    public abstract class RuleSet
    {
        public override string ToString() => ToString(false, 0);

        public abstract string ToString(bool friendlyFormat, int indentation = 0);
    }

    public class StyleRule : RuleSet
    {
        public BaseSelector Selector { get; set; }

        public string Value => Selector?.ToString() ?? string.Empty;

        public StyleDeclaration Declarations { get; } = new StyleDeclaration();

        public override string ToString(bool friendlyFormat, int indentation = 0)
        {
            string indent = new string(' ', indentation * 2);
            if (!friendlyFormat)
            {
                return Value + "{" + string.Join(";", Declarations.Properties) + (Declarations.Properties.Count > 0 ? ";" : string.Empty) + "}";
            }

            var sb = new StringBuilder();
            sb.Append(indent).Append(Value).Append(" {").Append(Environment.NewLine);
            foreach (var property in Declarations.Properties)
            {
                sb.Append(indent).Append("  ").Append(property.Name).Append(": ").Append(property.Term)
                    .Append(property.Important ? " !important" : string.Empty).Append(';').Append(Environment.NewLine);
            }
            sb.Append(indent).Append('}');
            return sb.ToString();
        }
    }

    /// <summary>An at-rule, kept and printed as written.</summary>
    public class GenericRule : RuleSet
    {
        public GenericRule(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString(bool friendlyFormat, int indentation = 0)
        {
            return friendlyFormat ? new string(' ', indentation * 2) + Text : Text;
        }
    }

    public class StyleSheet
    {
        public List<RuleSet> Rules { get; } = new List<RuleSet>();

        /// <summary>The top-level rule sets (not the ones inside at-rules).</summary>
        public List<StyleRule> StyleRules => Rules.OfType<StyleRule>().ToList();

        public override string ToString() => ToString(false, 0);

        public string ToString(bool friendlyFormat, int indentation = 0)
        {
            return string.Join(friendlyFormat ? Environment.NewLine : string.Empty, Rules.Select(r => r.ToString(friendlyFormat, indentation)));
        }
    }

    public abstract class BaseSelector
    {
        public override string ToString() => ToString(false, 0);

        public abstract string ToString(bool friendlyFormat, int indentation = 0);
    }

    public class SimpleSelector : BaseSelector
    {
        private readonly string code;

        public SimpleSelector(string selectorText)
        {
            code = selectorText;
        }

        public override string ToString(bool friendlyFormat, int indentation = 0) => code;
    }

    /// <summary>Selectors separated by commas.</summary>
    public class SelectorList : BaseSelector, IEnumerable<BaseSelector>
    {
        private readonly List<BaseSelector> selectors = new List<BaseSelector>();

        public int Length => selectors.Count;

        public BaseSelector this[int index]
        {
            get => selectors[index];
            set => selectors[index] = value;
        }

        public SelectorList AppendSelector(BaseSelector selector)
        {
            selectors.Add(selector);
            return this;
        }

        public IEnumerator<BaseSelector> GetEnumerator() => selectors.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString(bool friendlyFormat, int indentation = 0)
        {
            return string.Join(friendlyFormat ? ", " : ",", selectors.Select(s => s.ToString(friendlyFormat, indentation)));
        }
    }

    /// <summary>A selector and the combinator that follows it.</summary>
    public struct CombinatorSelector
    {
        public CombinatorSelector(BaseSelector selector, Combinator delimiter)
        {
            Selector = selector;
            Delimiter = delimiter;
        }

        public BaseSelector Selector;

        public Combinator Delimiter;
    }

    /// <summary>Selectors joined by combinators, e.g. "div > p a".</summary>
    public class ComplexSelector : BaseSelector, IEnumerable<CombinatorSelector>
    {
        private readonly List<CombinatorSelector> selectors = new List<CombinatorSelector>();

        public int Length => selectors.Count;

        public ComplexSelector AppendSelector(BaseSelector selector, Combinator combinator)
        {
            selectors.Add(new CombinatorSelector(selector, combinator));
            return this;
        }

        public ComplexSelector PrependSelector(BaseSelector selector, Combinator combinator)
        {
            selectors.Insert(0, new CombinatorSelector(selector, combinator));
            return this;
        }

        public IEnumerator<CombinatorSelector> GetEnumerator() => selectors.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString(bool friendlyFormat, int indentation = 0)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < selectors.Count; i++)
            {
                sb.Append(selectors[i].Selector.ToString(friendlyFormat, indentation));
                if (i < selectors.Count - 1)
                {
                    switch (selectors[i].Delimiter)
                    {
                        case Combinator.Child: sb.Append('>'); break;
                        case Combinator.AdjacentSibling: sb.Append('+'); break;
                        case Combinator.Sibling: sb.Append('~'); break;
                        default: sb.Append(' '); break;
                    }
                }
            }
            return sb.ToString();
        }
    }

    public class Parser
    {
        public StyleSheet Parse(Stream stream)
        {
            using var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true);
            return Parse(reader.ReadToEnd());
        }

        public StyleSheet Parse(string css)
        {
            var sheet = new StyleSheet();
            string text = StripComments(css ?? string.Empty);
            int pos = 0;
            while (true)
            {
                SkipWhitespace(text, ref pos);
                if (pos >= text.Length)
                {
                    break;
                }

                // An at-rule becomes a GenericRule that holds its whole text, block included. So
                // style rules nested in @media are never parsed or listed, and the sheet prints
                // them back unchanged. ExCSS 2.x builds MediaRule, ImportRule, FontFaceRule and
                // similar objects with their own child rules.
                if (text[pos] == '@')
                {
                    int start = pos;
                    int end = FindTopLevel(text, pos, ";{");
                    if (end < text.Length && text[end] == '{')
                    {
                        end = FindBlockEnd(text, end);
                    }
                    pos = Math.Min(end + 1, text.Length);
                    sheet.Rules.Add(new GenericRule(text.Substring(start, pos - start).Trim()));
                    continue;
                }

                int open = FindTopLevel(text, pos, "{");
                if (open >= text.Length)
                {
                    break;
                }

                string selectorText = text.Substring(pos, open - pos).Trim();
                int close = FindBlockEnd(text, open);
                string body = text.Substring(open + 1, Math.Max(0, Math.Min(close, text.Length) - open - 1));
                pos = Math.Min(close + 1, text.Length);

                var rule = new StyleRule { Selector = selectorText.Length > 0 ? ParseSelector(selectorText) : null };
                ParseDeclarations(body, rule.Declarations);
                sheet.Rules.Add(rule);
            }
            return sheet;
        }

        private static string StripComments(string css)
        {
            var sb = new StringBuilder(css.Length);
            int i = 0;
            while (i < css.Length)
            {
                char c = css[i];
                if (c == '"' || c == '\'')
                {
                    int end = SkipString(css, i);
                    sb.Append(css, i, end - i);
                    i = end;
                }
                else if (c == '/' && i + 1 < css.Length && css[i + 1] == '*')
                {
                    int end = css.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? css.Length : end + 2;
                    sb.Append(' ');
                }
                else if (string.CompareOrdinal(css, i, "<!--", 0, 4) == 0)
                {
                    i += 4;
                }
                else if (string.CompareOrdinal(css, i, "-->", 0, 3) == 0)
                {
                    i += 3;
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        private static void SkipWhitespace(string text, ref int pos)
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
            {
                pos++;
            }
        }

        /// <summary>Index just past the string that starts at <paramref name="pos"/>.</summary>
        private static int SkipString(string text, int pos)
        {
            char quote = text[pos];
            int i = pos + 1;
            while (i < text.Length && text[i] != quote)
            {
                i += text[i] == '\\' ? 2 : 1;
            }
            return Math.Min(i + 1, text.Length);
        }

        /// <summary>The first of <paramref name="stops"/> outside strings, brackets and parentheses.</summary>
        private static int FindTopLevel(string text, int pos, string stops)
        {
            int depth = 0;
            int i = pos;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '"' || c == '\'')
                {
                    i = SkipString(text, i);
                    continue;
                }
                if (depth == 0 && stops.IndexOf(c) >= 0)
                {
                    return i;
                }
                if (c == '(' || c == '[')
                {
                    depth++;
                }
                else if ((c == ')' || c == ']') && depth > 0)
                {
                    depth--;
                }
                i++;
            }
            return text.Length;
        }

        /// <summary>The index of the brace that closes the block opened at <paramref name="open"/>.</summary>
        private static int FindBlockEnd(string text, int open)
        {
            int depth = 0;
            int i = open;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '"' || c == '\'')
                {
                    i = SkipString(text, i);
                    continue;
                }
                if (c == '{')
                {
                    depth++;
                }
                else if (c == '}' && --depth == 0)
                {
                    return i;
                }
                i++;
            }
            return text.Length;
        }

        private static List<string> SplitTopLevel(string text, char separator)
        {
            var parts = new List<string>();
            int start = 0;
            while (true)
            {
                int end = FindTopLevel(text, start, separator.ToString());
                parts.Add(text.Substring(start, end - start));
                if (end >= text.Length)
                {
                    return parts;
                }
                start = end + 1;
            }
        }

        private static BaseSelector ParseSelector(string text)
        {
            var parts = SplitTopLevel(text, ',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
            if (parts.Count == 1)
            {
                return ParseComplexSelector(parts[0]);
            }

            var list = new SelectorList();
            foreach (var part in parts)
            {
                list.AppendSelector(ParseComplexSelector(part));
            }
            return list;
        }

        private static BaseSelector ParseComplexSelector(string text)
        {
            var compounds = new List<string>();
            var combinators = new List<Combinator>();
            var current = new StringBuilder();
            Combinator? pending = null;
            int depth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"' || c == '\'')
                {
                    int end = SkipString(text, i);
                    current.Append(text, i, end - i);
                    i = end - 1;
                    continue;
                }
                if (c == '(' || c == '[')
                {
                    depth++;
                }
                else if ((c == ')' || c == ']') && depth > 0)
                {
                    depth--;
                }

                if (depth == 0 && (char.IsWhiteSpace(c) || c == '>' || c == '+' || c == '~'))
                {
                    Combinator found = c == '>' ? Combinator.Child : c == '+' ? Combinator.AdjacentSibling : c == '~' ? Combinator.Sibling : Combinator.Descendent;
                    if (current.Length > 0)
                    {
                        compounds.Add(current.ToString());
                        current.Clear();
                        pending = found;
                    }
                    else if (pending != null && found != Combinator.Descendent)
                    {
                        pending = found;
                    }
                    continue;
                }

                if (pending != null)
                {
                    combinators.Add(pending.Value);
                    pending = null;
                }
                current.Append(c);
            }
            if (current.Length > 0)
            {
                compounds.Add(current.ToString());
            }

            // A compound selector such as div.note#main or a[href] stays one SimpleSelector
            // holding its text. ExCSS 2.x splits it into an AggregateSelectorList of its simple
            // parts. Only combinators break a selector apart here; for example, "ul > li.x" gives
            // two SimpleSelectors joined by Child.
            if (compounds.Count <= 1)
            {
                return new SimpleSelector(compounds.Count == 1 ? compounds[0] : text);
            }

            var complex = new ComplexSelector();
            for (int i = 0; i < compounds.Count; i++)
            {
                complex.AppendSelector(new SimpleSelector(compounds[i]), i < combinators.Count ? combinators[i] : Combinator.Descendent);
            }
            return complex;
        }

        private static void ParseDeclarations(string body, StyleDeclaration declarations)
        {
            foreach (var part in SplitTopLevel(body, ';'))
            {
                int colon = FindTopLevel(part, 0, ":");
                if (colon >= part.Length)
                {
                    continue;
                }

                string name = part.Substring(0, colon).Trim();
                string value = part.Substring(colon + 1).Trim();
                if (name.Length == 0)
                {
                    continue;
                }

                var property = new Property(name);
                int bang = value.LastIndexOf('!');
                if (bang >= 0 && value.Substring(bang + 1).Trim().Equals("important", StringComparison.OrdinalIgnoreCase))
                {
                    property.Important = true;
                    value = value.Substring(0, bang).Trim();
                }
                property.Term = ParseValue(value);
                declarations.Properties.Add(property);
            }
        }

        private static Term ParseValue(string value)
        {
            var list = new TermList();
            var token = new StringBuilder();
            TermList.TermSeparator? pending = null;
            int depth = 0;

            void Flush()
            {
                if (token.Length == 0)
                {
                    return;
                }
                if (list.Length > 0)
                {
                    list.AddSeparator(pending ?? TermList.TermSeparator.Space);
                }
                list.AddTerm(ParsePrimitive(token.ToString()));
                token.Clear();
                pending = null;
            }

            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '"' || c == '\'')
                {
                    int end = SkipString(value, i);
                    token.Append(value, i, end - i);
                    i = end - 1;
                    continue;
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' && depth > 0)
                {
                    depth--;
                }

                if (depth == 0 && (char.IsWhiteSpace(c) || c == ',' || c == '/'))
                {
                    Flush();
                    if (c == ',')
                    {
                        pending = TermList.TermSeparator.Comma;
                    }
                    else if (c == '/')
                    {
                        pending = TermList.TermSeparator.Slash;
                    }
                    continue;
                }
                token.Append(c);
            }
            Flush();

            return list.Length == 1 ? list[0] : list;
        }

        private static PrimitiveTerm ParsePrimitive(string token)
        {
            if (token.Length > 1 && (token[0] == '"' || token[0] == '\'') && token[token.Length - 1] == token[0])
            {
                return new PrimitiveTerm(UnitType.String, Unescape(token.Substring(1, token.Length - 2)));
            }

            if (token.StartsWith("url(", StringComparison.OrdinalIgnoreCase) && token.EndsWith(")", StringComparison.Ordinal))
            {
                string address = token.Substring(4, token.Length - 5).Trim();
                if (address.Length > 1 && (address[0] == '"' || address[0] == '\'') && address[address.Length - 1] == address[0])
                {
                    address = Unescape(address.Substring(1, address.Length - 2));
                }
                return new PrimitiveTerm(UnitType.Uri, address);
            }

            char first = token[0];
            if (char.IsDigit(first) || ((first == '.' || first == '-' || first == '+') && token.Length > 1 && (char.IsDigit(token[1]) || token[1] == '.')))
            {
                return new PrimitiveTerm(token.EndsWith("%", StringComparison.Ordinal) ? UnitType.Percentage
                    : char.IsLetter(token[token.Length - 1]) ? UnitType.Dimension : UnitType.Number, token);
            }

            // A hex color such as #fff becomes a PrimitiveTerm of type Unknown holding its text,
            // where ExCSS 2.x gives an HtmlColor. A token with a parenthesis that is not url(...),
            // such as rgb(0,0,0), is likewise kept whole as an Unknown term.
            return new PrimitiveTerm(token.IndexOf('(') >= 0 || first == '#' ? UnitType.Unknown : UnitType.Ident, token);
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
            {
                return text;
            }

            var sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                }
                sb.Append(text[i]);
            }
            return sb.ToString();
        }
    }
}
