using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Dictionaries;
using RenriVel.Common.UI.Controls.ControlTextBox;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Rich text box with spell checking.
	/// </summary>
	public class ControlSpellCheckTextBox : RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox
	{
		private class SpellCheckRange
		{
			private int start;
			private int end;
			private bool isDirty;
			private RenriVel.Common.UI.Controls.ControlTextBox.TextPosition cachedStartTextPosition;
			private RenriVel.Common.UI.Controls.ControlTextBox.TextPosition cachedEndTextPosition;

			public RenriVel.Common.UI.Controls.ControlTextBox.TextPosition CachedStartTextPosition
			{
				get { return cachedStartTextPosition; }
				set { cachedStartTextPosition = value; }
			}

			public RenriVel.Common.UI.Controls.ControlTextBox.TextPosition CachedEndTextPosition
			{
				get { return cachedEndTextPosition; }
				set { cachedEndTextPosition = value; }
			}

			/// <summary>
			/// Gets whether this range has been modified and its text positions need 
			/// to be computed and cached again.
			/// </summary>
			public bool IsDirty
			{
				get { return isDirty; }
				set { isDirty = value; }
			}
			
			/// <summary>
			/// Gets offset within the control text string.
			/// </summary>
			public int Start
			{
				get { return start; }
				// Any change to the bounds marks the range dirty, so its cached positions are
				// recomputed on the next paint.
				set
				{
					isDirty = true;
					start = value;
				}
			}

			/// <summary>
			/// Gets offset within the control text string.
			/// </summary>
			public int End
			{
				get { return end; }
				set
				{
					isDirty = true;
					end = value;
				}
			}

			public SpellCheckRange(int start, int end)
			{
				this.isDirty = true;
				this.start = start;
				this.end = end;
			}

			public override bool Equals(object obj)
			{
				// Ranges are equal when their bounds match, which is what List.Contains and Remove
				// rely on. GetHashCode is not consistent with this, so these ranges should not be
				// used as hash keys.
				if (obj is SpellCheckRange)
				{
					SpellCheckRange other = (SpellCheckRange)obj;
					return other.Start == this.start && other.End == this.end;
				}
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		protected class TextChange
		{
			private int charIndex;
			private int length;
			private bool isDeleted;

			/// <summary>
			/// Gets offset within the control text string.
			/// </summary>
			public int CharIndex
			{
				get { return charIndex; }
				set { charIndex = value; }
			}

			public int Length
			{
				get { return length; }
				set { length = value; }
			}

			public bool IsDeleted
			{
				get { return isDeleted; }
				set { isDeleted = value; }
			}

			public TextChange(int charIndex, int length, bool deleted)
			{
				this.charIndex = charIndex;
				this.length = length;
				this.isDeleted = deleted;
			}
		}
		
		private bool spellCheckEnabled = true;
		private ISpellChecker spellChecker;
		private SpellCheckerHandler spellCheckerHandler;
		private List<SpellCheckRange> misspelled = new List<SpellCheckRange>();
		private List<TextChange> textChanges = new List<TextChange>();
		private List<TextChange> postponedTextChanges = new List<TextChange>();
		private Timer spellCheckTimer;
		private int contextMenuWordStart = -1;
		private int contextMenuWordEnd = -1;
		private string contextMenuWord;
		private bool suspended = false;
		private bool applyingChanges = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlSpellCheckTextBox"/> class.
		/// </summary>
		public ControlSpellCheckTextBox()
		{
			spellCheckTimer = new Timer();
			spellCheckTimer.Tick += spellCheckTimer_Tick;
			spellCheckTimer.Interval = 3000;
		}
		
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				spellCheckTimer.Dispose();
			}
		}

		/// <summary>
		/// Gets or sets whether spell checking is enabled.
		/// </summary>
		[DefaultValue(true)]
		public bool SpellCheckEnabled
		{
			get { return spellCheckEnabled; }
			set
			{
				if (spellCheckEnabled != value)
				{
					spellCheckEnabled = value;
					// Turning spell checking on before a handler is set throws here, because
					// spellCheckerHandler is dereferenced.
					if (spellCheckEnabled && SpellChecker == null)
					{
						SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
					}
					recheck();
				}
			}
		}

		/// <summary>
		/// Gets or sets the SpellChecker instance.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		private ISpellChecker SpellChecker
		{
			get { return spellChecker; }
			set
			{
				spellChecker = value;
				recheck();
			}
		}

		/// <summary>
		/// Gets or sets the SpellCheckerHandler.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public SpellCheckerHandler SpellCheckerHandler
		{
			get
			{
				return spellCheckerHandler;
			}
			set
			{
				if (spellCheckerHandler != value)
				{
					if (spellCheckerHandler != null)
					{
						spellCheckerHandler.SpellCheckerChanged -= spellCheckerHandler_SpellCheckerChanged;
						spellCheckerHandler.SpellCheckerNeedsUpdate -= spellCheckerHandler_SpellCheckerNeedsUpdate;
					}
					spellCheckerHandler = value;
					if (spellCheckerHandler != null)
					{
						// Setting SpellChecker rechecks the text once, then SpellCheckEnabled may
						// recheck it again when its value changes.
						if (spellCheckerHandler.SpellCheckerSettings.UseSpellChecker)
						{
							SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
						}
						SpellCheckEnabled = spellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
						spellCheckerHandler.SpellCheckerChanged += spellCheckerHandler_SpellCheckerChanged;
						spellCheckerHandler.SpellCheckerNeedsUpdate += spellCheckerHandler_SpellCheckerNeedsUpdate;
					}
				}
			}
		}

		/// <summary>
		/// Suspends spell checking until <see cref="Resume"/> is called.
		/// </summary>
		public void Suspend()
		{
			suspended = true;
		}

		/// <summary>
		/// Resumes spell checking after <see cref="Suspend"/> has been called.
		/// </summary>
		public void Resume()
		{
			suspended = false;
		}

		/// <summary>
		/// Applies any text changes that have been accumulated but not yet checked.
		/// </summary>
		public void ApplyAllTextChanges()
		{
			// Postponed changes are applied before the fresh ones, which keeps their order. The
			// batches are adjusted separately, so indexes are only shifted within each batch.
			applyTextChanges(postponedTextChanges);
			applyTextChanges(textChanges);
		}

		private void spellCheckTimer_Tick(object sender, EventArgs e)
		{
			spellCheckTimer.Stop();
			applyTextChanges(postponedTextChanges);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			switch (e.KeyCode)
			{
				case Keys.Space:
				case Keys.Enter:
				case Keys.Tab:
				
				// Space, Enter and Tab fall through to this case. All four keys end a word, so the
				// postponed checks run at once instead of waiting for the timer.
				case Keys.Delete:  // crude but effective way for now to clean up after deleting chars anywhere
					applyTextChanges(postponedTextChanges);
					break;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			if (!spellCheckEnabled)
			{
				return;
			}

			applyTextChanges(postponedTextChanges);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			int lineHeight = Font.Height;
			RenriVel.Common.UI.Controls.ControlTextBox.TextPosition? previousRangeEnd = null;
			int charIndexOffset = -1;
			bool previousCharIsRtl = false;

			// Draw the squiggly underlines
			for (int i = 0; i < this.misspelled.Count; i++)
			{
				SpellCheckRange range = this.misspelled[i];

				// Recompute the cached text positions only if necessary
				if (range.IsDirty)
				{
					// The first dirty range is located from the start of the text. Later dirty
					// ranges walk forward from the previous dirty start, which avoids rescanning
					// from zero. This relies on misspelled being in ascending order.
					if (previousRangeEnd == null)
						range.CachedStartTextPosition = getTextPositionFromAbsoluteCharIndex(range.Start);
					else
						range.CachedStartTextPosition = getTextPositionRelative((RenriVel.Common.UI.Controls.ControlTextBox.TextPosition)previousRangeEnd, range.Start - charIndexOffset);
					previousRangeEnd = range.CachedStartTextPosition;
					charIndexOffset = range.Start;
					// End is inclusive, so the relative walk uses End + 1. For Start 10 and End
					// 14, it steps 5 characters from the start position.
					range.CachedEndTextPosition = getTextPositionRelative((RenriVel.Common.UI.Controls.ControlTextBox.TextPosition)previousRangeEnd, range.End + 1 - charIndexOffset);
					range.IsDirty = false;
				}
				
				// Don't draw if not visible or its containing block hasn't been laid out
				if (range.CachedEndTextPosition.TextBlock == null || range.CachedStartTextPosition.TextBlock == null)
					continue;

				// Start and end knowns
				Rectangle rect = range.CachedStartTextPosition.TextBlock.Bounds;

				// Culls ranges whose start block is below the view or whose end block is above it.
				// Single-line mode does the same check on the horizontal scroll offset.
				if (this.Multiline)
				{
					rect.Y -= this.VScrollValue;
					if (rect.Top >= this.ClientRectangle.Bottom)
						continue;
					rect = range.CachedEndTextPosition.TextBlock.Bounds;
					rect.Y -= this.VScrollValue;
					if (rect.Bottom <= 0)
						continue;
				}
				else
				{
					rect.X -= this.FirstVisiblePosition;
					if (rect.Left > this.Width)
						continue;
					rect = range.CachedEndTextPosition.TextBlock.Bounds;
					rect.X -= this.FirstVisiblePosition;
					if (rect.Right < 0)
						continue;
				}
				
				// This part handles ranges that span (embedded) RTL -> LTR boundaries
				TextRange? rightmostTextRange = null;
				TextRange? leftmostTextRange = null;
				Point rangeStart;
				Point rangeEnd;
				bool doNextRange = false;
				do
				{
					rangeStart = rightmostTextRange == null ? this.getPosFromTextPos(range.CachedStartTextPosition)
						: this.getPosFromTextPos(range.CachedStartTextPosition, rightmostTextRange);
					rangeEnd = leftmostTextRange == null ? this.getPosFromTextPos(range.CachedEndTextPosition)
						: this.getPosFromTextPos(range.CachedEndTextPosition, leftmostTextRange);
					rangeStart.Y += lineHeight;
					rangeEnd.Y += lineHeight;
					
					// In multiline mode, draw only up to the rightmost visible partial letter if it goes beyond a line break
					if (this.Multiline && rangeEnd.Y > rangeStart.Y)
					{
						rangeEnd.Y = rangeStart.Y;
						rangeEnd.X = this.ClientRectangle.Width - this.Padding.Horizontal - (this.VScroll ? SystemInformation.VerticalScrollBarWidth : 0);
					}

					bool isCurrentCharRtl = false;
					// When the start is drawn to the right of the end on the same line, the points
					// are swapped and the range is treated as reversed text.
					if (rangeEnd.Y == rangeStart.Y && rangeStart.X > rangeEnd.X)
					{
						// swap
						Point tempPos = rangeStart;
						rangeStart = rangeEnd;
						rangeEnd = tempPos;
						
						// it's a line break or text direction change, which are treated the same by 
						// the squiggly line algorithm
						isCurrentCharRtl = true;
					}

					// When the direction differs from the previous range, positions are computed a
					// second time against the RTL boundary text ranges. doNextRange allows at most
					// that one extra pass.
					if (previousCharIsRtl != isCurrentCharRtl && i > 0 && !doNextRange)
					{
						TextRangeBoundary firstBoundary = this.getRtlRangeBoundaryInFront(range.Start);
						TextRangeBoundary lastBoundary = this.getRtlRangeBoundaryBehind(range.End);
						if (firstBoundary != null)
							rightmostTextRange = firstBoundary.TextRange;
						if (lastBoundary != null)
							leftmostTextRange = lastBoundary.TextRange;
						doNextRange = true;
					}
					else
					{
						doNextRange = false;
					}

					previousCharIsRtl = isCurrentCharRtl;
				} while (doNextRange);

				// Don't draw if out of bounds
				if (!this.ClientRectangle.Contains(rangeStart) && !this.ClientRectangle.Contains(rangeEnd))
					continue;

				Pen pen = Pens.Red;

				// If the text is long enough, it's worth drawing a squiggly line
				if (rangeEnd.X - rangeStart.X > 4)
				{
					List<Point> connectingLines = new List<Point>();
					for (int x = rangeStart.X; x <= rangeEnd.X; x += 4)
					{
						connectingLines.Add(new Point(x, rangeStart.Y));
						if (x <= rangeEnd.X - 2)
							connectingLines.Add(new Point(x + 2, rangeStart.Y + 2));
					}
					Point[] points = connectingLines.ToArray();

					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					e.Graphics.DrawLines(pen, points);
				}
				else
				{
					e.Graphics.DrawLine(pen, rangeStart, rangeEnd);
				}
			}
		}

		protected override void OnTextBlocksChange()
		{
			base.OnTextBlocksChange();

			// Text block structure has changed so we must recompute the cached text positions
			foreach (SpellCheckRange range in this.misspelled)
			{
				range.IsDirty = true;
			}
		}

		protected override void OnTextDelete(RenriVel.Common.UI.Controls.ControlTextBox.TextPosition pos, int length)
		{
			base.OnTextDelete(pos, length);
			if (suspended)
				return;

			int charIndex = getAbsoluteCharIndexFromTextPosition(pos);

			// Add this text change to list of pending text changes
			textChanges.Add(new TextChange(charIndex, length, true));
			
			// Adjust existing misspellings
			for (int i = this.misspelled.Count - 1; i >= 0; i--)
			{
				SpellCheckRange range = this.misspelled[i];
				if (range.Start > charIndex)
					range.Start = Math.Max(range.Start - length, charIndex);
				if (range.End > charIndex)
					range.End -= length;
				if (range.End <= range.Start)
					this.misspelled.RemoveAt(i);
			}
		}

		protected override void OnTextInsert(RenriVel.Common.UI.Controls.ControlTextBox.TextPosition pos, int length)
		{
			base.OnTextInsert(pos, length);
			if (suspended)
				return;
			// Add this text change to list of pending text changes
			int charIndex = getAbsoluteCharIndexFromTextPosition(pos);
			textChanges.Add(new TextChange(charIndex, length, false));

			// Adjust existing misspellings
			foreach (SpellCheckRange range in this.misspelled)
			{
				if (range.Start > charIndex)
					range.Start += length;
				if (range.End > charIndex)
					range.End += length;
			}
		}

		protected override void OnTextChanged(RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			if (suspended)
				return;
			// Zero-length changes are dropped before they are batched, so they never reach
			// applyTextChanges.
			for (int i = textChanges.Count - 1; i >= 0; i--)
			{
				if (textChanges[i].Length == 0)
				{
					textChanges.RemoveAt(i);
				}
			}

			if (e.Type == TextChangeType.TextInserted)
			{
				// Wait a few seconds before spell checking on text insertions other than spaces
				this.postponedTextChanges.AddRange(this.textChanges);
				this.textChanges.Clear();
				this.spellCheckTimer.Start();
			}
			else
			{
				// Check right away since it's only a redraw
				this.spellCheckTimer.Stop();
				this.ApplyAllTextChanges();
			}
		}

		private void applyTextChanges(List<TextChange> textChanges)
		{
			// Guards against re-entry. The spell checking and Invalidate calls below can raise
			// text events that call back into this method.
			if (this.applyingChanges)
				return;
			this.applyingChanges = true;
			
			// All following changes must be adjusted higher because of text insertions in front, and lower for changes behind
			for (int i = 1; i < textChanges.Count; i++)
			{
				for (int j = 0; j < i; j++)
				{
					if (textChanges[j].CharIndex >= textChanges[i].CharIndex + textChanges[i].Length)
					{
						if (textChanges[j].IsDeleted)
							textChanges[j].CharIndex -= textChanges[i].Length;
						else
							textChanges[j].CharIndex += textChanges[i].Length;
					}
				}
			}

			// Apply text changes
			if (textChanges.Count > 0)
			{
				applyTextChangesInternal(textChanges);
				this.Invalidate();
			}
			// The list is cleared even when it was empty. Callers pass postponedTextChanges or
			// textChanges, so that buffer is emptied in place.
			textChanges.Clear();
			this.applyingChanges = false;
		}

		protected virtual void applyTextChangesInternal(List<TextChange> textChanges)
		{
			List<SpellCheckRange> newMisspelled = new List<SpellCheckRange>();
			foreach (TextChange textChange in textChanges)
			{
				// Obtain word start point
				int wordStart = Math.Max(0, this.findWordStart(textChange.CharIndex));
				// For an insertion, the word is looked up again past the inserted run. Typing "x"
				// at 5 in "the cat" probes index 6, so the word being typed extends to the end of
				// the whole token.
				int oldWordStart = Math.Max(0, this.findWordStart(textChange.CharIndex + (textChange.IsDeleted ? 0 : textChange.Length)));
				int wordEnd = Math.Max(0, this.findWordEnd(oldWordStart));
				
				SpellCheckRange range = new SpellCheckRange(wordStart, wordEnd);
				// Ranges often overlap, and duplicates wreak havoc in the squiggly line algorithm
				if (!newMisspelled.Contains(range))
				{
					// Any squiggle that overlaps this word is dropped first. The spell check that
					// follows then adds it back only if the word is still wrong.
					this.removeMisspelledRange(wordStart, wordEnd - wordStart + 1);

					// New potential word location, spell check it
					newMisspelled.Add(range);
					if (textChange.IsDeleted)
						this.checkWordAtAbsolutePos(textChange.CharIndex);
					else if (wordStart != wordEnd)
						this.recheckRange(wordStart, wordEnd - wordStart + 1);
				}
			}
		}

		private void spellCheckerHandler_SpellCheckerNeedsUpdate(object sender, EventArgs e)
		{
			this.SpellChecker = this.spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
		}

		private void spellCheckerHandler_SpellCheckerChanged(object sender, EventArgs e)
		{
			this.SpellChecker = this.spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
		}

		protected override void onContextMenuOpening()
		{
			base.onContextMenuOpening();

			this.contextMenu.SuspendLayout();

			if (spellCheckerHandler != null)
			{
				spellCheckerHandler.CreateContextMenu(this.contextMenu);
			}

			contextMenuWordStart = contextMenuWordEnd = -1;

			// First clean up any previously added suggestion items
			for (int i = this.contextMenu.Items.Count - 1; i >= 0; i--)
			{
				if (contextMenu.Items[i].Tag as string == "suggestion")
					this.contextMenu.Items.RemoveAt(i);
			}

			// If not checking spelling, leave it at that
			if (!canSpellCheck())
			{
				this.contextMenu.ResumeLayout();
				return;
			}

			this.contextMenuWord = getWordFromPos(this.selectionManager.SelStart, out this.contextMenuWordStart, out this.contextMenuWordEnd);

			// At most 5 suggestions are inserted at the top. Each insert at index puts the
			// separator, then "Add to dictionary", then the separator in front of each other, so
			// they appear as separator / Add / separator below the suggestions.
			if (!string.IsNullOrEmpty(this.contextMenuWord) && !this.spellChecker.Spell(this.contextMenuWord))
			{
				int index = 0;
				foreach (string suggestion in this.spellChecker.Suggest(this.contextMenuWord, 5))
				{
					this.contextMenu.Items.Insert(index, new ToolStripMenuItem(suggestion, null, this.suggestionClick) { Tag = "suggestion" });
					index++;
				}

				// For when there are no suggestions
				if (index == 0)
				{
					this.contextMenu.Items.Insert(index, new ToolStripMenuItem(RenriVel.Resources.UI.Controls_base.NoSuggestions) { Enabled = false, Tag = "suggestion" });
					index++;
				}

				this.contextMenu.Items.Insert(index, new ToolStripSeparator() { Tag = "suggestion" });
				this.contextMenu.Items.Insert(index, new ToolStripMenuItem(RenriVel.Resources.UI.Controls_base.AddToDictionary, null, this.addToDictionaryClick) { Tag = "suggestion" });
				this.contextMenu.Items.Insert(index, new ToolStripSeparator() { Tag = "suggestion" });
			}

			this.contextMenu.ResumeLayout();
		}

		private void suggestionClick(object sender, EventArgs e)
		{
			this.SetUndo();

			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			// The word bounds are inclusive, so the length is End - Start + 1. The bounds were
			// captured when the menu opened.
			replaceText(this.contextMenuWordStart, this.contextMenuWordEnd - this.contextMenuWordStart + 1, item.Text);
		}

		private void addToDictionaryClick(object sender, EventArgs e)
		{
			if (!canSpellCheck())
				return;

			if (!string.IsNullOrEmpty(this.contextMenuWord))
			{
				// Squiggles are removed only when the spell checker reports that the add
				// succeeded. Every range whose text matches the word is cleared, not just the
				// clicked one.
				if (this.spellChecker.Add(this.contextMenuWord))
					removeMisspelledWord(this.contextMenuWord);
			}
		}

		private bool canSpellCheck()
		{
			return this.spellCheckEnabled && this.spellChecker != null && !this.spellChecker.IsDisposed;
		}

		private void removeMisspelledRange(int rangeStart, int length)
		{
			// rangeEnd is inclusive. A stored range is removed when its End falls in (rangeStart,
			// rangeEnd] or its Start falls in [rangeStart, rangeEnd).
			int rangeEnd = rangeStart + length - 1;
			for (int i = misspelled.Count - 1; i >= 0; i--)
			{
				if ((rangeStart < misspelled[i].End && misspelled[i].End <= rangeEnd)     // Range end in within our end
					|| (rangeStart <= misspelled[i].Start && misspelled[i].Start < rangeEnd))  // Range start is within our end
				{
					misspelled.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Refreshes the entire text block.
		/// </summary>
		private void recheck()
		{
			bool hadMisspelled = this.misspelled.Count > 0;
			
			this.misspelled.Clear();
			
			// If not checking spelling, leave it at that
			if (!canSpellCheck())
			{
				if (hadMisspelled)
					this.Invalidate();
				return;
			}

			// Clears every range and scans the whole text. It invalidates only when something was
			// or now is underlined.
			this.recheckRange(0, this.Text.Length);

			if (this.misspelled.Count > 0 || hadMisspelled)
				this.Invalidate();
		}

		/// <summary>
		/// This is O(n^2), might be a problem for very large blocks of text.
		/// </summary>
		private void recheckRange(int rangeStart, int length)
		{
			// If not checking spelling, leave it at that
			if (!canSpellCheck())
				return;

			int rangeEnd = rangeStart + length - 1;
			int i = rangeStart;
			int start, end, oldEnd;
			string word;
			// Each pass skips non-word characters, takes the word at i and jumps past its
			// inclusive end. The loop stops when there are no more words, on a negative bound,
			// when the end reaches rangeEnd, or when i no longer falls inside the word it found.
			do
			{
				// Skip to the next letter or digit
				while (i < this.Text.Length && !char.IsLetterOrDigit(Text[i]))
					i++;

				word = this.getWordFromAbsolutePos(i, out start, out end);
				oldEnd = i;

				if (!string.IsNullOrEmpty(word) && i >= start && i <= end)
				{
					i = end + 1;

					if (!this.spellChecker.Spell(word))
						this.misspelled.Add(new SpellCheckRange(start, end));
				}
			} while (!string.IsNullOrEmpty(word) && start >= 0 && end >= 0 && end < rangeEnd && oldEnd >= start && oldEnd <= end);
		}

		private void checkWordAtAbsolutePos(int absolutePos)
		{
			int wordStart, wordEnd;
			string word = this.getWordFromAbsolutePos(absolutePos, out wordStart, out wordEnd);
			// A null word means no word was found at that position. A correctly spelled word
			// removes its range by value equality.
			if (word != null && this.spellChecker != null && !this.spellChecker.IsDisposed)
			{
				SpellCheckRange range = new SpellCheckRange(wordStart, wordEnd);
				if (this.spellChecker.Spell(word))
				{
					// Correct spelling, remove from potential spelling error collection if present
					this.misspelled.Remove(range);
				}
				else
				{
					// Misspelled
					if (!this.misspelled.Contains(range))
						this.misspelled.Add(range);
					this.Invalidate();
				}
			}
		}

		private string getWordFromPos(RenriVel.Common.UI.Controls.ControlTextBox.TextPosition pos, out int wordStart, out int wordEnd)
		{
			wordStart = wordEnd = -1;
			int charIndex = this.getAbsoluteCharIndexFromTextPosition(pos);
			if (charIndex < 0)
				return null;
			return this.getWordFromAbsolutePos(charIndex, out wordStart, out wordEnd);
		}

		private string getWordFromAbsolutePos(int absolutePos, out int wordStart, out int wordEnd)
		{
			wordStart = wordEnd = -1;
			int start = this.findWordStart(absolutePos);
			if (start < 0)
				return null;
			int end = this.findWordEnd(start);
			wordStart = start;
			wordEnd = end;
			if (end >= start && start >= 0)
				return this.Text.Substring(start, end - start + 1);
			else
				return null;
		}
		
		private void removeMisspelledWord(string word)
		{
			int length = word.Length;
			for (int i = misspelled.Count - 1; i >= 0; i--)
			{
				SpellCheckRange range = misspelled[i];
				if ((range.End - range.Start) == (length - 1) && range.Start >= 0 && range.End >= 0
					&& range.End < this.Text.Length &&
					this.Text.Substring(range.Start, length) == word)
				{
					this.misspelled.RemoveAt(i);
				}
			}
		}

		private int findWordStart(int absolutePos)
		{
			// Find word start
			if (string.IsNullOrEmpty(this.Text))
				return -1;

			TextRangeBoundary rangeBoundary = this.getRtlRangeBoundaryInFront(absolutePos);
			int firstPossibleIndex = rangeBoundary != null ? rangeBoundary.CharIndex : 0;

			int wordStart = -1;
			int wordEnd = -1;
			bool skippingWhiteSpace = true;
			bool isPartialWord = false;

			// Go backwards with fence post equal to line beginning
			for (int i = Math.Max(0, Math.Min(absolutePos, this.Text.Length - 1)); i >= firstPossibleIndex; i--)
			{
				if (skippingWhiteSpace && Char.IsWhiteSpace(this.Text[i]))
				{
					continue;
				}
				else
					skippingWhiteSpace = false;

				if (Char.IsLetterOrDigit(this.Text[i]))
				{
					wordStart = wordEnd = i;
				}
				else if (isValidPunctuationChar(this.Text[i]))
				{
					isPartialWord = true;
				}
				else if (wordEnd >= 0)
				{
					// An apostrophe seen before the stop cuts the word back to the earliest letter
					// scanned after it.
					if (isPartialWord)
						wordStart = wordEnd;
					break;
				}
			}
			return wordStart;
		}

		private int findWordEnd(int absolutePos)
		{
			// Find word end
			if (string.IsNullOrEmpty(this.Text))
				return -1;

			TextRangeBoundary boundary = this.getRtlRangeBoundaryBehind(absolutePos);
			int lastPossibleIndex = boundary != null ? boundary.CharIndex : this.Text.Length - 1;

			int wordStart = -1;
			int wordEnd = -1;
			bool isPartialWord = false;

			// Fence post equal to line end
			for (int i = Math.Max(0, Math.Min(absolutePos, this.Text.Length - 1)); i <= lastPossibleIndex; i++)
			{
				if (Char.IsLetterOrDigit(this.Text[i]))
				{
					wordStart = wordEnd = i;
					isPartialWord = false;
				}
				else if (isValidPunctuationChar(this.Text[i]))
				{
					isPartialWord = true;
				}
				else
				{
					if (isPartialWord)
						wordEnd = wordStart;
					break;
				}
			}
			return wordEnd;
		}

		private bool isValidPunctuationChar(char ch)
		{
			// Both the straight and the typographic apostrophe count as part of a word, as in
			// "don't".
			return ch == '\'' || ch == '’';
		}
	}
}
