using ExCSS;

using RenriVel.Attachments;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlOperations;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Application.Template;
using RenriVel.Streams;
using RenriVel.Utils;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using static RenriVel.Storage.Application.Template.Template;
using HtmlFragmentType = RenriVel.Utils.HtmlFragmentType;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Provides methods for handling message templates.
	/// </summary>
	public static class PlatformTemplateExtensions
	{
		#region Public methods

		/// <summary>
		/// Applies style and contents of the specified <see cref="Template"/> to the specified <see cref="CefWebBrowserEx"/> control.
		/// </summary>
		/// <param name="template">A <see cref="Template"/> that contain style and contents to apply to the HTML editor.</param>
		/// <param name="browser">An <see cref="CefWebBrowserEx"/> which will be styled and its contents will be modified according to the template.</param>
		public static void ApplyAll(this Template template,
			CefWebBrowserEx browser)
		{
			browser.ExecuteJavaScript(template.GetApplyAllScript());
		}

		/// <summary>
		/// Applies style of the specified <see cref="Template"/> to the specified <see cref="CefWebBrowserEx"/> control.
		/// </summary>
		/// <param name="template">A <see cref="Template"/> that contain style to apply to the HTML editor.</param>
		/// <param name="browser">An <see cref="CefWebBrowserEx"/> which will be styled according to the template.</param>
		public static void ApplyStyles(this Template template,
			CefWebBrowserEx browser)
		{
			browser.ExecuteJavaScript(template.GetApplyStylesScript());
		}

		/// <summary>
		/// Applies style of the specified <see cref="Template"/> of the specified <see cref="TemplateStyleType"/> to the specified <see cref="CefWebBrowserEx"/> control.
		/// </summary>
		/// <param name="template">A <see cref="Template"/> that contain style to apply to the HTML editor.</param>
		/// <param name="browser">An <see cref="CefWebBrowserEx"/> which will be styled according to the template.</param>
		/// <param name="styleType">The <see cref="TemplateStyleType"/> to apply to the HTML editor.</param>
		public static void ApplyStyles(this Template template,
			CefWebBrowserEx browser,
			TemplateStyleType styleType)
		{
			browser.ExecuteJavaScript(template.GetApplyStylesScript(styleType));
		}

		public static Template FromMail(this IMail mail)
		{
			var composer = new MailView(mail);

			//	Find best match
			IDisplayHandler? outputHandler = BaseCommonOperations.GetBestDisplayHandler(composer, false, out IMimePart? outputPart, out IBody? outputBody);

			IDisplayInformation? displayInformation = null;
			if (outputHandler != null &&
				outputPart != null)
			{
				// HTML and plain-text parts are read without the viewer's styling, so only the
				// mail's own look ends up in the template.
				if (outputHandler is TextHtmlHandler htmlHandler)
				{
					displayInformation = htmlHandler.GetDisplayInformationWithoutStyle(outputPart);
				}
				else if (outputHandler is TextPlainHandler plainHandler)
				{
					displayInformation = plainHandler.GetDisplayInformationWithoutStyle(outputPart);
				}
				else
				{
					displayInformation = outputHandler.GetDisplayInformation(outputPart);
				}
			}
			// When no handler or part is found, an empty display information is used instead, so
			// the template is built from empty HTML rather than failing.
			displayInformation ??= new DummyDisplayInformation();

			// A mail without a subject takes the generic template name. The template's own subject
			// comes only from the X-TemplateSubject header, decoded from RFC 2047 form.
			string name = string.IsNullOrEmpty(mail.Envelope.Subject) ? Resources.UI.Mail.Template : mail.Envelope.Subject;

			string templateSubject = string.Empty;
			if (mail.Headers.TryGetValue("X-TemplateSubject", out string? templateSubjectValue))
			{
				templateSubject = MailHeaderDictionary.DecodeRfc2047Value(templateSubjectValue);
			}

			// Attachments and linked resources are merged into file attachments. MIME parts keep
			// their Content-ID so that images referenced through cid: in the body can still be
			// resolved.
			return FromHtml(displayInformation.ContentStream, name,
				mail: mail,
				subject: templateSubject,
				to: mail.Envelope.To.ToString(),
				cc: mail.Envelope.CC.ToString(),
				bcc: mail.Envelope.Bcc.ToString(),
				attachments: composer.Attachments.Union(composer.LinkedResources).Select(a =>
				{
					AttachmentComposer attachment = new AttachmentComposer(AttachmentType.Local, a.FileName ?? string.Empty, string.Empty, a.ContentStream, null, null)
					{
						ContentId = a is MimePartAttachment mpa ? mpa.MimePart.ContentId : null
					};
					return attachment;
				}));
		}

		/// <summary>
		/// Loads the specified HTML as a template.
		/// </summary>
		public static Template FromHtml(this Stream htmlStream, string name, IMail? mail = null, string? subject = null, string? to = null, string? cc = null, string? bcc = null, IEnumerable<IAttachment>? attachments = null)
		{
			string htmlBody = string.Empty;
			string htmlStyle = string.Empty;

			string fontFamily = string.Empty;
			int fontSize = 12;
			bool italic = false;
			bool bold = false;
			string backgroundImage = string.Empty;
			System.Drawing.Color? backgroundColor = null;
			System.Drawing.Color? color = null;

			//	Convert scanned body to HTML
			using (HtmlComposer htmlComposer =
				new HtmlComposer(htmlStream)
				{
					WriteBodyOnly = true
				})
			{
				while (htmlComposer.Read())
				{
					//	Styles
					if (htmlComposer.FragmentType == HtmlFragmentType.Style)
					{
						if (!string.IsNullOrEmpty(htmlStyle))
						{
							htmlStyle += Environment.NewLine;
						}
						// Style blocks are moved out of the body and collected separately, with
						// each block on its own line.
						htmlStyle += htmlComposer.ReadCurrentStyle()?.Trim();
						htmlComposer.Handled = true;
					}

					//	Parse tags (that are converted to a div)
					else if (htmlComposer.FragmentType == HtmlFragmentType.Element)
					{
						// Every start tag is written as a div so the body keeps its nesting. Tags
						// marked as handled are not copied as they are. The matching TagEnd branch
						// closes the div, so start and end calls must stay paired.
						htmlComposer.HtmlWriter.WriteStartElement("div");

						if (htmlComposer.IsTagDefined)
						{
							htmlComposer.Handled = true;
						}

						string? tagStyle = htmlComposer.Reader.GetAttribute("style");
						if (!string.IsNullOrEmpty(tagStyle))
						{
							try
							{
								//	Load as a style sheet
								using ScatteredMemoryStream tagStyleStream = new ScatteredMemoryStream();
								using (StreamWriter tagStyleComposer = new StreamWriter(tagStyleStream))
								{
									// The inline style attribute is wrapped in a "body { ... }"
									// rule so the stylesheet parser can read bare declarations.
									tagStyleComposer.Write("body { ");
									tagStyleComposer.Write(tagStyle);
									tagStyleComposer.Write(" }");
									tagStyleComposer.Flush();

									tagStyleStream.Position = 0;
									Parser parser = new Parser();
									StyleSheet tagStyleSheet = parser.Parse(tagStyleStream);

									foreach (StyleRule? styleRule in tagStyleSheet.StyleRules)
									{
										foreach (Property property in styleRule.Declarations)
										{
											// Settings from later tags overwrite earlier ones, so
											// the last style attribute in the document wins for
											// each property.
											string value = property.Term.ToString();
											switch (property.Name.ToLower())
											{
												case "font-family":
													fontFamily = value;
													break;

												case "font-size":
													bool pixels = false;

													//	Trim size
													if (value.EndsWith("pt"))
													{
														value = value.Substring(0, value.Length - 2).TrimEnd();
													}
													else if (value.EndsWith("px"))
													{
														value = value.Substring(0, value.Length - 2).TrimEnd();
														pixels = true;
													}

													// A value that is not a whole number after trimming
													// "pt" or "px" leaves the previous size unchanged.
													// This includes "1.5em", "12.5pt" and "medium".
													if (!int.TryParse(value, out int parsedFontSize))
													{
														break;
													}
													fontSize = parsedFontSize;

													if (pixels)
													{
														//	Convert pixels to points
														//	(see http://kullabs.com/python-programming/540/font-size-in-points-and-pixels)
														fontSize = (int)((72f * fontSize) / 96f);
													}
													break;

												case "font-style":
													italic = value.ToLower() == "italic";
													break;

												case "font-weight":
													bold = value.ToLower() == "bold";
													break;

												case "background-image":
													if (property.Term is not PrimitiveTerm)
													{
														break;
													}
													backgroundImage = (((PrimitiveTerm)property.Term).Value as string) ?? string.Empty;
													break;

												case "background-color":
													// ColorTranslator throws on a value it cannot read.
													// The catch below then skips the rest of this tag's
													// declarations, but values set before the throw are
													// kept.
													backgroundColor = System.Drawing.ColorTranslator.FromHtml(value);
													break;

												case "color":
													color = System.Drawing.ColorTranslator.FromHtml(value);
													break;
											}
										}
									}
								}
							}
							catch
							{
								//	Ignore invalid CSS styles
							}
						}
					}

					//	Finish tags
					else if (htmlComposer.FragmentType == HtmlFragmentType.EndElement)
					{
						htmlComposer.HtmlWriter.WriteEndElement();

						if (htmlComposer.IsTagDefined)
						{
							htmlComposer.Handled = true;
						}
					}
				}

				htmlBody = htmlComposer.GetComposedHtml();

				//	Remove <div></div>
				while (htmlBody.StartsWith("<div>") &&
					htmlBody.EndsWith("</div>"))
				{
					// Strips wrappers only while the whole body starts with "<div>" and ends with
					// "</div>", 5 and 6 characters long. "<div><p>a</p></div>" becomes "<p>a</p>".
					// A body like "<div>a</div><div>b</div>" also matches and loses its outer
					// tags, leaving "a</div><div>b".
					htmlBody = htmlBody.Substring(5, htmlBody.Length - 5 - 6);
				}

				//	Remove non-existing content
				if (htmlBody == "<div />")
				{
					htmlBody = string.Empty;
				}
				if (htmlBody == "<br />")
				{
					htmlBody = string.Empty;
				}
				htmlBody = htmlBody.Trim();
			}

			//	Rewrite HTML
			if (mail != null)
			{
				string clientFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				clientFolder = Path.Combine(clientFolder, BrandingUtils.BrandName);
				clientFolder = Path.Combine(clientFolder, "templates");
				using (HtmlRewriter rewriter = new HtmlRewriter(htmlBody))
				{
					HtmlImageFileRewriterHandler imageHandler = new HtmlImageFileRewriterHandler(mail)
					{
						ImageDir = clientFolder
					};
					// Images are first written to files under the application-data templates
					// folder. A second pass then embeds them as Base64, and that pass runs on the
					// output of the first.
					rewriter.Rewrite(imageHandler);
					htmlBody = rewriter.GetRewrittenHtml();

					//	Convert images to Base64
					using (HtmlRewriter rewriter2 = new HtmlRewriter(htmlBody))
					{
						HtmlImageBase64RewriterHandler imageBase64Handler = new HtmlImageBase64RewriterHandler();
						rewriter2.Rewrite(imageBase64Handler);
						htmlBody = rewriter2.GetRewrittenHtml();
					}
				}
			}

			// New templates start with priority 0 and version 0, and they can be edited.
			return new Template(name: name,
				priority: 0,
				allowEdit: true,
				body: htmlBody,
				styles: htmlStyle,
				to: to,
				cc: cc,
				bcc: bcc,
				subject: subject ?? string.Empty,
				fontFamily: fontFamily,
				fontSize: fontSize,
				fontIsBold: bold,
				fontIsItalic: italic,
				textColor: color,
				backgroundColor: backgroundColor,
				backgroundImage: backgroundImage,
				version: 0,
				attachments: attachments ?? [],
				dataSource: RenriVel.Storage.Data.DataSource.Local);
		}
		#endregion
	}
}
