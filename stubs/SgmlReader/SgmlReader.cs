// Stand-in for the SgmlReader library (namespace Sgml), which no package registry serves.
// It is an XmlReader over HTML: the input is parsed by HtmlAgilityPack (a served package) and the
// resulting tree is reported node by node as elements, end elements, text, whitespace, comments
// and CDATA (the raw content of script and style), with only the members the code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using HtmlAgilityPack;

namespace Sgml
{
    public class SgmlReader : XmlReader
    {
        private sealed class Node
        {
            public XmlNodeType Type;
            public string Name = string.Empty;
            public string Value = string.Empty;
            public int Depth;
            public bool IsEmpty;
            public bool AutoClosed;
            public List<KeyValuePair<string, string>> Attributes = new();
        }

        private readonly NameTable nameTable = new();
        private List<Node> nodes;
        private int index = -1;
        private int attributeIndex = -1;
        private bool inAttributeValue;
        private ReadState readState = ReadState.Initial;

        /// <summary>
        /// The HTML to read.
        /// </summary>
        public TextReader InputStream { get; set; }

        /// <summary>
        /// The document type; only HTML is read here.
        /// </summary>
        public string DocType { get; set; }

        /// <summary>
        /// Whether the document is read as HTML, i.e. its document type is HTML.
        /// </summary>
        public bool IsHtml => string.Equals(DocType, "html", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Whether the input is a fragment without a single root element.
        /// </summary>
        public bool Fragment { get; set; }

        /// <summary>
        /// Whether an element still open at the end of the input is left without its end tag.
        /// </summary>
        public bool IgnoreUnclosedLastElement { get; set; }

        /// <summary>
        /// Whether end tags must match their start tags; the HTML parser below always mends the
        /// nesting itself, so no mismatch reaches the reader either way.
        /// </summary>
        public bool CheckMatchingTags { get; set; } = true;

        /// <summary>
        /// Whether the current end element was supplied by the parser because the input has no
        /// end tag for it.
        /// </summary>
        public bool IsAutoClosed => attributeIndex < 0 && Current is { Type: XmlNodeType.EndElement, AutoClosed: true };

        /// <summary>
        /// Removes the attribute of the current element, so that it is no longer reported.
        /// </summary>
        public void RemoveAttribute(string name)
        {
            Current?.Attributes.RemoveAll(attribute => string.Equals(attribute.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        private Node Current => index >= 0 && nodes != null && index < nodes.Count ? nodes[index] : null;

        public override XmlNodeType NodeType
        {
            get
            {
                Node node = Current;

                if (node == null)
                {
                    return XmlNodeType.None;
                }

                if (attributeIndex >= 0)
                {
                    return inAttributeValue ? XmlNodeType.Text : XmlNodeType.Attribute;
                }

                return node.Type;
            }
        }

        public override string LocalName => Name;

        public override string Name
        {
            get
            {
                Node node = Current;

                if (node == null || inAttributeValue)
                {
                    return string.Empty;
                }

                return attributeIndex >= 0 ? node.Attributes[attributeIndex].Key : node.Name;
            }
        }

        public override string NamespaceURI => string.Empty;

        public override string Prefix => string.Empty;

        public override string Value
        {
            get
            {
                Node node = Current;

                if (node == null)
                {
                    return string.Empty;
                }

                return attributeIndex >= 0 ? node.Attributes[attributeIndex].Value : node.Value;
            }
        }

        public override int Depth
        {
            get
            {
                Node node = Current;

                if (node == null)
                {
                    return 0;
                }

                return node.Depth + (attributeIndex >= 0 ? 1 : 0) + (inAttributeValue ? 1 : 0);
            }
        }

        public override string BaseURI => string.Empty;

        public override bool IsEmptyElement => attributeIndex < 0 && Current is { Type: XmlNodeType.Element, IsEmpty: true };

        public override int AttributeCount => Current?.Attributes.Count ?? 0;

        public override bool EOF => readState == ReadState.EndOfFile;

        public override ReadState ReadState => readState;

        public override XmlNameTable NameTable => nameTable;

        public override string GetAttribute(string name)
        {
            Node node = Current;

            if (node != null)
            {
                foreach (KeyValuePair<string, string> attribute in node.Attributes)
                {
                    if (string.Equals(attribute.Key, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return attribute.Value;
                    }
                }
            }

            return null;
        }

        public override string GetAttribute(string name, string namespaceURI) => GetAttribute(name);

        public override string GetAttribute(int i) => Current.Attributes[i].Value;

        public override bool MoveToAttribute(string name)
        {
            Node node = Current;

            for (int i = 0; node != null && i < node.Attributes.Count; i++)
            {
                if (string.Equals(node.Attributes[i].Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    attributeIndex = i;
                    inAttributeValue = false;
                    return true;
                }
            }

            return false;
        }

        public override bool MoveToAttribute(string name, string ns) => MoveToAttribute(name);

        public override void MoveToAttribute(int i)
        {
            if (i < 0 || i >= AttributeCount)
            {
                throw new ArgumentOutOfRangeException(nameof(i));
            }

            attributeIndex = i;
            inAttributeValue = false;
        }

        public override bool MoveToFirstAttribute()
        {
            if (AttributeCount == 0)
            {
                return false;
            }

            attributeIndex = 0;
            inAttributeValue = false;
            return true;
        }

        public override bool MoveToNextAttribute()
        {
            if (attributeIndex + 1 >= AttributeCount)
            {
                return false;
            }

            attributeIndex++;
            inAttributeValue = false;
            return true;
        }

        public override bool MoveToElement()
        {
            bool moved = attributeIndex >= 0;
            attributeIndex = -1;
            inAttributeValue = false;
            return moved;
        }

        public override bool ReadAttributeValue()
        {
            if (attributeIndex < 0 || inAttributeValue)
            {
                return false;
            }

            inAttributeValue = true;
            return true;
        }

        public override string LookupNamespace(string prefix) => null;

        public override void ResolveEntity()
        {
            throw new InvalidOperationException();
        }

        public override bool Read()
        {
            if (readState == ReadState.Closed || readState == ReadState.EndOfFile)
            {
                return false;
            }

            if (nodes == null)
            {
                Load();
            }

            attributeIndex = -1;
            inAttributeValue = false;
            index++;

            if (index >= nodes.Count)
            {
                readState = ReadState.EndOfFile;
                return false;
            }

            readState = ReadState.Interactive;
            return true;
        }

        public override void Close()
        {
            readState = ReadState.Closed;
            InputStream?.Dispose();
        }

        /// <summary>
        /// The whole input is parsed into the node list at the first Read, and later calls only
        /// step through that list, whereas the SgmlReader library parses its input bit by bit as
        /// Read advances.
        /// </summary>
        private void Load()
        {
            HtmlAgilityPack.HtmlDocument document = new();
            document.OptionAutoCloseOnEnd = true;
            document.Load(InputStream ?? new StringReader(string.Empty));
            nodes = new List<Node>();

            foreach (HtmlNode child in document.DocumentNode.ChildNodes)
            {
                Add(child, 0);
            }

            if (IgnoreUnclosedLastElement && nodes.Count > 0 && nodes[nodes.Count - 1].Type == XmlNodeType.EndElement && !document.DocumentNode.OuterHtml.TrimEnd().EndsWith(">", StringComparison.Ordinal))
            {
                nodes.RemoveAt(nodes.Count - 1);
            }
        }

        private void Add(HtmlNode node, int depth)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Element:
                {
                    Node element = new() { Type = XmlNodeType.Element, Name = nameTable.Add(node.Name), Depth = depth };

                    foreach (HtmlAttribute attribute in node.Attributes)
                    {
                        element.Attributes.Add(new KeyValuePair<string, string>(attribute.Name, HtmlEntity.DeEntitize(attribute.Value ?? string.Empty)));
                    }

                    element.IsEmpty = !node.HasChildNodes && HtmlNode.IsEmptyElement(node.Name);
                    nodes.Add(element);

                    if (element.IsEmpty)
                    {
                        return;
                    }

                    if (node.Name is "script" or "style")
                    {
                        if (node.InnerHtml.Length > 0)
                        {
                            nodes.Add(new Node { Type = XmlNodeType.CDATA, Value = node.InnerHtml, Depth = depth + 1 });
                        }
                    }
                    else
                    {
                        foreach (HtmlNode child in node.ChildNodes)
                        {
                            Add(child, depth + 1);
                        }
                    }

                    nodes.Add(new Node { Type = XmlNodeType.EndElement, Name = element.Name, Depth = depth, AutoClosed = node.EndNode == null || node.EndNode == node });
                    break;
                }

                case HtmlNodeType.Text:
                {
                    string text = ((HtmlTextNode)node).Text;

                    if (text.Length == 0 || text.StartsWith("<!DOCTYPE", StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    nodes.Add(new Node
                    {
                        Type = string.IsNullOrWhiteSpace(text) ? XmlNodeType.Whitespace : XmlNodeType.Text,
                        Value = HtmlEntity.DeEntitize(text),
                        Depth = depth,
                    });
                    break;
                }

                case HtmlNodeType.Comment:
                {
                    string comment = ((HtmlCommentNode)node).Comment;

                    if (comment.StartsWith("<!DOCTYPE", StringComparison.OrdinalIgnoreCase))
                    {
                        nodes.Add(new Node { Type = XmlNodeType.DocumentType, Name = DocType ?? "HTML", Depth = depth });
                        return;
                    }

                    if (comment.StartsWith("<!--", StringComparison.Ordinal))
                    {
                        comment = comment.Substring(4);
                    }

                    if (comment.EndsWith("-->", StringComparison.Ordinal))
                    {
                        comment = comment.Substring(0, comment.Length - 3);
                    }

                    nodes.Add(new Node { Type = XmlNodeType.Comment, Value = comment, Depth = depth });
                    break;
                }

                default:
                    foreach (HtmlNode child in node.ChildNodes)
                    {
                        Add(child, depth);
                    }

                    break;
            }
        }
    }
}
