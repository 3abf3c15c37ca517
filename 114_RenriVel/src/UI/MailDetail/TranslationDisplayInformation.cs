/*
 * Presents a translation as UTF-8 HTML content to be shown in place of the body it translates,
 * filtering the translated HTML together with the stored CSS.
 */
namespace RenriVel.UI.MailDetail
{
	using System.IO;
	using System.Text;
	using RenriVel.HtmlConversion;
	using RenriVel.UI.Mail;

	public class TranslationDisplayInformation : IDisplayInformation
    {
        private readonly ITranslation translation;
        private string css;

        public TranslationDisplayInformation(ITranslation translation, string css)
        {
            this.translation = translation;
            this.css = css;
        }

        public string ContentType => $"text/html; charset=utf-8";

        public bool IsPlain => this.translation.IsPlain;

        /// <summary>
        /// Each read builds a new filter stream over a fresh translation stream, decoded as UTF-8
        /// with the CSS applied.
        /// </summary>
        public virtual Stream ContentStream => new HtmlFilterStream(this.translation.GetContentStream(), Encoding.UTF8, false, css, true);

        public string MediaType => "text/html";

        public string CharSet => "utf-8";

        /// <summary>Shown in place of the body it translates, never picked among alternatives.</summary>
        public double AlternativeScore => 0;
    }
}
