/*
 * Wraps a stored snippet item so callers can read and change its name, body, edit flag and styles,
 * while type and UniqueId stay read-only. Each setter changes the item first and writes that one
 * field to the repository only when the item's Oid is nonzero; otherwise the change stays in
 * memory. The public constructor makes a new item with a fresh Guid and no repository, and the
 * internal one binds an item to the repository it came from. Two snippets are equal when their
 * UniqueId matches. FromStream parses HTML into a new unsaved snippet, and ToHtml rebuilds a full
 * HTML document from it.
 */
using System;
using System.IO;
using RenriVel.HtmlOperations;
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;

namespace RenriVel.UI.Mail
{
    public class Snippet
    {
        internal IRepository<ISnippetRepositoryItem> Repository { get; set; }

        internal ISnippetRepositoryItem DataObject { get; set; }

        public string Name
        {
            get
            {
                return DataObject.Name;
            }
            set
            {
                DataObject.Name = value;

                // An Oid of zero marks an item with no stored record, so there is nothing to
                // update and Repository may be null.
                if (DataObject.Oid != 0)
                    Repository.ModifyItem(DataObject, "name");
            }
        }

        public string Body
        {
            get
            {
                return DataObject.Body;
            }
            set
            {
                DataObject.Body = value;

                if (DataObject.Oid != 0)
                    Repository.ModifyItem(DataObject, "body");
            }
        }

        public bool AllowEdit
        {
            get
            {
                return DataObject.AllowEdit;
            }
            set
            {
                DataObject.AllowEdit = value;

                if (DataObject.Oid != 0)
                    Repository.ModifyItem(DataObject, "allowEdit");
            }
        }

        public string Styles
        {
            get
            {
                return DataObject.Styles;
            }
            set
            {
                DataObject.Styles = value;

                if (DataObject.Oid != 0)
                    Repository.ModifyItem(DataObject, "styles");
            }
        }

        public Guid UniqueId
        {
            get
            {
                return DataObject.UniqueId;
            }
        }

        public SnippetType Type
        {
            get
            {
                return DataObject.Type;
            }
        }

        public Snippet(SnippetType type, string name, bool allowEdit, string body, string styles)
        {
            // A new Guid gives this snippet its own identity; Repository is left unset.
            this.DataObject = new SnippetRepositoryItem(Guid.NewGuid(), type, name, allowEdit, body, styles);
        }

        /// <summary>
        /// Binds an item already held by the repository, so setters can persist changes when its
        /// Oid is nonzero.
        /// </summary>
        internal Snippet(IRepository<ISnippetRepositoryItem> repository, ISnippetRepositoryItem repositoryItem)
        {
            this.Repository = repository;
            this.DataObject = repositoryItem;
        }

        public override bool Equals(object obj)
        {
            // Snippets wrapping different item objects still count as equal when their UniqueId
            // matches.
            if (obj is Snippet)
                return (obj as Snippet).UniqueId == this.UniqueId;

            // For any object that is not a Snippet, the reference check in object.Equals cannot
            // match, so the result is false.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashes on the same UniqueId that Equals compares, so equal snippets share a hash
            // code.
            return this.UniqueId.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        public string ToHtml()
        {
            // Styles and Body go in exactly as stored, inside the style element and the body.
            return "<html>\r\n\t<head>\r\n\t\t<style type=\"text/css\">\r\n\t\t\t" + this.Styles +
                "\r\n\t\t</style>\r\n\t</head>\r\n\t<body>\r\n\t\t" + this.Body +
                "\r\n\t</body>\r\n</html>";
        }

        /// <summary>
        /// Creates snippet instance from stream.
        /// </summary>
        /// <param name="stream">Stream where HTML markup can be read from.</param>
        /// <param name="type">Type of signature or snippet.</param>
        public static Snippet FromStream(Stream stream, SnippetType type)
        {
            // Both start empty, so a stream with no style fragments yields empty Styles.
            string bodyHtml = string.Empty;
            string stylesCss = string.Empty;

            using (var composer = new HtmlComposer(stream))
            {
                composer.WriteBodyOnly = true;

                while (composer.Read())
                {
                    if (composer.FragmentType == HtmlFragmentType.Style)
                    {
                        // Handle style.
                        if (!string.IsNullOrEmpty(stylesCss))
                        {
                            // Separates style blocks: "a{}" followed by " b{} " gives "a{}", a
                            // newline, then "b{}".
                            stylesCss += Environment.NewLine;
                        }

                        stylesCss += composer.ReadCurrentStyle().Trim();
                        composer.Handled = true;
                    }
                    else if (composer.FragmentType == HtmlFragmentType.OpeningTag)
                    {
                        // Every opening tag writes a div start, whether or not the tag is defined,
                        // and every closing tag writes the matching end.
                        composer.HtmlWriter.WriteStartElement("div");

                        // Handle only tags we knew for sure.
                        if (composer.IsTagDefined)
                        {
                            composer.Handled = true;
                        }
                    }
                    else if (composer.FragmentType == HtmlFragmentType.ClosingTag)
                    {
                        composer.HtmlWriter.WriteEndElement();

                        // Handle only tags we knew for sure.
                        if (composer.IsTagDefined)
                        {
                            composer.Handled = true;
                        }
                    }
                }

                bodyHtml = composer.GetComposedHtml();

                // Removes one outer div wrapper. 5 is the length of "<div>" and 11 is 5 plus the 6
                // of "</div>", so "<div>hi</div>" (13 characters) becomes "hi", and "<div></div>"
                // becomes empty.
                if (bodyHtml.StartsWith("<div>") && bodyHtml.EndsWith("</div>"))
                {
                    bodyHtml = bodyHtml.Substring(5, bodyHtml.Length - 11);
                }
            }

            // The new snippet has an empty name, can be edited, and has no repository.
            return new Snippet(type, "", true, bodyHtml, stylesCss);
        }
    }
}
