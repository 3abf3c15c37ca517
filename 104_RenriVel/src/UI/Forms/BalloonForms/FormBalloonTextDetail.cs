/*
 * Abstract balloon that draws a caption and then either its plain Text or a list of key/value
 * records in two columns. SetText wraps each record in a TextRecordCache and forces a layout;
 * OnLayout measures the caption, sizes the key column and the value column, and pre-wraps every
 * value into CachedText, which OnDrawText and performAutoSize then read. getLinesCount turns a
 * value into a line count capped at the record's MaxLines, and the height of every drawn row is
 * that count times realFontHeight. With AutoHeight on, the client height is recomputed to fit
 * caption, lines and spacing. Setting Text drops the records and returns to single-block drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;

using RenriVel.Common.UI;

namespace RenriVel.UI.Forms.BalloonForms
{
	/// <summary>
	/// FormBalloonTextDetail
	/// </summary>
	public abstract class FormBalloonTextDetail : FormBalloonDetail
	{
		#region Public classes

		/// <summary>
		/// One key/value row, with the separator characters where CacheText may break the value and
		/// a line limit that defaults to 5.
		/// </summary>
		public class TextRecord
		{
			#region methods
			/// <summary>
			/// Default break points are comma, space, semicolon and period.
			/// </summary>
			public TextRecord(string key, string text)
				: this(key, text, new char[] {',', ' ', ';', '.'})
			{
			}

			public TextRecord(string key, string text, int maxLines)
				: this(key, text)
			{
				this.maxLines = maxLines;
			}


			/// <summary>
			/// The new record shares the source's Separators array rather than holding a copy.
			/// </summary>
			protected TextRecord(TextRecord record)
				: this(record.Key, record.Text, record.Separators)
			{
				maxLines = record.MaxLines;
			}

			#endregion

			#region constructors
			public TextRecord(string key, string text, char separator)
			{
				this.key = key;
				this.text = text;
				separators = new char[] { separator };
			}

			private int maxLines = 5;

			/// <summary>
			/// An empty separator array makes CacheText return the text without inserting breaks.
			/// </summary>
			public TextRecord(string key, string text, params char[] separators)
			{
				this.key = key;
				this.text = text;
				this.separators = separators;
			}
			#endregion

			#region properties
			/// <summary>
			/// Gets or sets text
			/// </summary>
			public string Text
			{
				get { return text; }
				set { text = value; }
			}

			/// <summary>
			/// Gets or sets key
			/// </summary>
			public string Key
			{
				get { return key; }
				set { key = value; }
			}

			/// <summary>
			/// Gets or sets separators
			/// </summary>
			public char[] Separators
			{
				get { return separators; }
				set { separators = value; }
			}

			/// <summary>
			/// Gets or sets maximum lines
			/// </summary>
			public int MaxLines
			{
				get { return maxLines; }
				set { maxLines = value; }
			}
			#endregion

			#region private fields
			private string text;

			private string key;

			private char[] separators;

			#endregion
		}

		/// <summary>
		/// Adds CachedText, the value already wrapped by CacheText for the current value-column
		/// width.
		/// </summary>
		protected class TextRecordCache : TextRecord
		{
			#region constructors
			public TextRecordCache(TextRecord record)
				: base(record)
			{
			}
			#endregion

			#region properties

			public string CachedText
			{
				get { return cachedText; }
				set { cachedText = value; }
			}
			#endregion

			#region private fields

			private string cachedText;
			#endregion
		}
		#endregion

        #region public constructors
        public FormBalloonTextDetail()
        {
            InitializeComponent();

            ClientSize = new Size(DisplaySettingsManager.Instance.Scale(ClientSize.Width), DisplaySettingsManager.Instance.Scale(ClientSize.Height));
        }
                
        #endregion

		#region public properties

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Clearing textLines switches layout, painting and auto-sizing back to plain-text
				// mode.
				base.Text = value;
				this.textLines = null;
				Invalidate();
			}
		}

		private bool limitLeftColumnWidth = true;

		/// <summary>
		/// Gets or sets whether left column width is limited
		/// </summary>
		[DefaultValue(true)]
		public bool LimitLeftColumnWidth
		{
			get { return limitLeftColumnWidth; }
			set { limitLeftColumnWidth = value; }
		}

		private bool autoHeight = true;

		/// <summary>
		/// Gets or sets wether to automatically determine height
		/// </summary>
		[DefaultValue(true)]
		public bool AutoHeight
		{
			get { return autoHeight; }
			set { 
				// Turning AutoHeight on resizes immediately; turning it off keeps the current
				// size.
				this.autoHeight = value;
				if (autoHeight)
				{
					performAutoSize();
				}
			}
		}


		#endregion

		#region protected methods
		/// <summary>
		/// Fires when FormAlignment is changed.
		/// </summary>
		protected override void OnFormAlignmentChanged()
		{
			if(autoHeight)
			{
				performAutoSize();
			}

			base.OnFormAlignmentChanged();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			OnDrawCaption(e);

			OnDrawText(e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
            base.OnLayout(levent);

			// Fallback line height for plain-text mode; record mode replaces it with a measured
			// value below.
			realFontHeight = Font.Height; 

			if(string.IsNullOrEmpty(Caption))
			{
				// Without a caption a 3-pixel strip starting 4 pixels above the display area still
				// fixes where the text begins.
				captionRect = new Rectangle(new Point(DisplayRectangle.Left, DisplayRectangle.Top - 4), new Size(DisplayRectangle.Right - DisplayRectangle.Left, 3));
			}
			else
			{
				Size size = TextRenderer.MeasureText(Caption, CaptionFont);
				// The caption band is the measured caption height plus 9 pixels, starting 4 pixels
				// above the display area.
				captionRect = new Rectangle(new Point(DisplayRectangle.Left, DisplayRectangle.Top-4), new Size(DisplayRectangle.Right - DisplayRectangle.Left, size.Height + 9));
			}
			if (textLines == null)
			{
				textRect1 = new Rectangle(DisplayRectangle.Left, captionRect.Bottom + 3, DisplayRectangle.Width, DisplayRectangle.Height - captionRect.Height);
				textRect2 = Rectangle.Empty;
			}
			else
			{
				int maxKeyWidth = 0;
				
				using (Graphics gr = CreateGraphics())
				{
                    // The measured height of "x" becomes the line unit used by getLinesCount,
                    // OnDrawText and performAutoSize.
                    realFontHeight = TextRenderer.MeasureText(gr, "x", Font).Height;

					foreach (TextRecordCache record in this.textLines)
					{
						// The extra 5 pixels leave a gap between key and value.
						int curWidth = TextRenderer.MeasureText(gr, record.Key, Font).Width + 5;
						maxKeyWidth = Math.Max(maxKeyWidth, curWidth);
					}

					// The key column is forced to a third of the width unless it is only slightly
					// wider: with width 300 the third is 100, so 80 becomes 100, 105 stays 105 and
					// 115 becomes 100.
					if (limitLeftColumnWidth)
					{
						if (maxKeyWidth <= DisplayRectangle.Width/3)
						{
                            maxKeyWidth = DisplayRectangle.Width/3;
						}
						else if (maxKeyWidth > DisplayRectangle.Width/3 + 10)
						{
							maxKeyWidth = DisplayRectangle.Width / 3;
						}
					}

					textRect1 = new Rectangle(DisplayRectangle.Left, captionRect.Bottom + 3, maxKeyWidth, DisplayRectangle.Height - captionRect.Height);
					// The value column starts 2 pixels right of the key column and takes the
					// remaining width less 4 pixels.
					textRect2 = new Rectangle(
						textRect1.Right + 2,
						captionRect.Bottom + 3,
						DisplayRectangle.Width - textRect1.Width - 4,
						DisplayRectangle.Height - captionRect.Height);

					// Values are re-wrapped on every layout so CachedText always matches the
					// current value-column width before painting or auto-sizing read it.
					foreach (TextRecordCache item in this.textLines)
						item.CachedText = CacheText(gr, item, textRect2.Width, Font);
				}
			}

			if (autoHeight)
			{
				performAutoSize();
			}
		}

		protected virtual void OnDrawCaption(PaintEventArgs e)
		{	
            TextRendererEx.DrawText(e.Graphics, Caption, CaptionFont, captionRect, ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}

		protected virtual void OnDrawText(PaintEventArgs e)
		{	
			if (this.textLines == null)
				TextRendererEx.DrawText(e.Graphics, Text, this.Font, textRect1, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			else
			{	
				Rectangle textDrawRect1 = textRect1;
				Rectangle textDrawRect2 = textRect2;
				int nextOffset = 0;
				foreach (TextRecordCache records in this.textLines)
				{
					// Each row starts below the rows already drawn, and the key rectangle gets all
					// remaining height.
					textDrawRect1.Y = textDrawRect2.Y = textRect1.Top + nextOffset;
					textDrawRect1.Height = textRect1.Height - nextOffset;

                    // An empty value still counts as one line, because getLinesCount returns 1 for
                    // it.
                    textDrawRect2.Height = getLinesCount(e.Graphics, records, records.CachedText, records.MaxLines) * realFontHeight;

					// Rows with zero lines are skipped and add no spacing.
					if (textDrawRect2.Height != 0)
					{
						DrawLine(e, records, textDrawRect1, textDrawRect2);
						nextOffset += textDrawRect2.Height + LINE_SPACING;
					}
				}
			}
		}

		protected virtual void DrawLine (PaintEventArgs e, TextRecordCache records, Rectangle textDrawRect1, Rectangle textDrawRect2)
		{
            TextRendererEx.DrawText(e.Graphics, records.Key, Font, textDrawRect1, ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
            TextRendererEx.DrawText(e.Graphics, records.CachedText, Font, textDrawRect2, ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
		}

		/// <summary>
		/// Shows key/value rows; autoHeight sets <see cref="AutoHeight"/> first.
		/// </summary>
		public void SetText(List<KeyValuePair<string, string>> lines, bool autoHeight)
		{
			// Setting AutoHeight first means a true value resizes for the old content before the
			// new records are applied.
			AutoHeight = autoHeight;
			SetText(lines.ConvertAll(line => new TextRecord(line.Key, line.Value)));
		}

		public void SetText(List<TextRecord> lines)
		{
			// Layout must run before auto-sizing, since performAutoSize counts lines from the
			// CachedText that OnLayout fills in.
			List<TextRecordCache> newLines = new List<TextRecordCache>(lines.Count);
			foreach (TextRecord item in lines)
				newLines.Add(new TextRecordCache(item));

			this.textLines = newLines;
			PerformLayout();
			if (autoHeight)
			{
				performAutoSize();
			}
			Invalidate();
		}

		/// <summary>
		/// Splits on newline, drops trailing carriage returns, measures each part word-wrapped to
		/// the value column and adds whole multiples of realFontHeight, stopping at maxValue; parts
		/// measuring 3 and 4 lines with maxValue 5 give 3, then 7, so 5 is returned.
		/// </summary>
		protected virtual int getLinesCount(Graphics gr, TextRecordCache record, string str, int maxValue)
		{
			if (string.IsNullOrEmpty(str))
				return 1;

			int result = 0;
			foreach (string line in str.Split('\n'))
			{
				Size size = TextRenderer.MeasureText(gr, line.TrimEnd('\r'), Font, this.textRect2.Size, TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);

				result += size.Height/realFontHeight; 
                
				if (result >= maxValue)
					return maxValue;
			}
			return result;
		}

		/// <summary>
		/// Builds lines greedily: pieces ending at a separator are appended to the current line
		/// while its measured single-line width fits; on overflow the line is emitted followed by a
		/// newline, and the piece either starts the next line or, if too wide on its own, is
		/// emitted as it is.
		/// </summary>
		protected virtual string CacheText(Graphics gr, TextRecordCache record, int width, Font font)
		{
			if (record.Separators.Length == 0)
				return record.Text;


			StringBuilder resultStr = new StringBuilder();

			string restOfString = null;
			// Only the first 1024 characters are wrapped, so longer values are cut.
			string curString = record.Text.Substring(0, Math.Min(record.Text.Length , 1024));
			while (curString != null)
			{
				int index = curString.IndexOfAny(record.Separators);
				string curPart;
				if (index >= 0)
				{
					// The separator stays at the end of the piece it closes.
					curPart = curString.Substring(0, index + 1);
					curString = curString.Substring(index + 1);
				}
				else
				{
					curPart = curString;
					curString = null;
				}
				string fullLine;
				if (restOfString == null)
					fullLine = curPart;
				else
					fullLine = restOfString + curPart;

				// The height limit of one font height and no WordBreak flag make this the width of
				// a single line.
				Size size = TextRenderer.MeasureText(gr, fullLine, font, new Size(width, font.Height), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
				if (size.Width > width)
				{
					if (restOfString != null)
					{
						resultStr.Append(restOfString);
						// A newline is added only when more text follows.
						if(curString != null && curString.Length > 0)
							resultStr.Append(Environment.NewLine);
						restOfString = null;

						size = TextRenderer.MeasureText(gr, curPart, font, new Size(width, font.Height), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
						if (size.Width > width)
							resultStr.Append(curPart);
						else
							restOfString = curPart;
					}
					else
						resultStr.Append(fullLine);
				}
				else
					restOfString = fullLine;
			}
			// The last line still being built is flushed here.
			if(!string.IsNullOrEmpty(restOfString))
			{
				resultStr.Append(restOfString);
			}

			return resultStr.ToString();
		}

		#endregion

		#region private methods

		private void performAutoSize()
		{
			// In plain-text mode the height is the word-wrapped Text height at the padded width
			// plus vertical padding; empty Text leaves the size unchanged.
			if (textLines == null)
			{
				if (!string.IsNullOrEmpty(Text))
				{
					ClientSize = new Size(ClientSize.Width, TextRenderer.MeasureText(Text, Font, new Size(ClientSize.Width - ClientPadding.Horizontal, 0), TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix).Height + ClientPadding.Vertical);
				}
			}
			else
			{
				int linesCount = 0;
				using (Graphics gr = CreateGraphics())
				{
					foreach (TextRecordCache item in this.textLines)
					{
						linesCount += getLinesCount(gr, item, item.CachedText, item.MaxLines);
					}
				}

				int captionHeight = string.IsNullOrEmpty(Caption) ? 0 : captionRect.Height;

				// Three records of 1, 2 and 1 lines with a line height of 15 give 60 pixels of
				// text plus 20 for two gaps, plus caption and padding; the 10 per gap equals
				// LINE_SPACING used when drawing.
				ClientSize = new Size(
						ClientSize.Width,
						captionHeight + linesCount * realFontHeight + (textLines.Count > 0 ? 10 * (textLines.Count-1) : 0) + ClientPadding.Vertical
				);
			}
		}

        #region private fields

        #region LayoutConstants
        /// <summary>
        /// Vertical gap added after each drawn row.
        /// </summary>
        protected const int LINE_SPACING = 10;
	    #endregion

        protected int realFontHeight;

        /// <summary>
        /// Null means plain-text mode; otherwise the records in drawing order.
        /// </summary>
        protected List<TextRecordCache> textLines = null;

        protected Rectangle captionRect;
        #endregion

	    #region private fields
        /// <summary>
        /// Key column in record mode, or the whole text area in plain-text mode.
        /// </summary>
        protected Rectangle textRect1;

	    /// <summary>
	    /// Value column; Rectangle.Empty in plain-text mode.
	    /// </summary>
	    protected Rectangle textRect2;
	    #endregion
	    #endregion

		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.SuspendLayout();
			//
			// FormBalloonTextDetail
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(260, 200);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
			this.Name = "FormBalloonTextDetail";
			this.ResumeLayout(false);
        }
		#endregion
    }
}
