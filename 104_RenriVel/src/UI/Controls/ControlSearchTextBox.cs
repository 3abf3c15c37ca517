using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;

using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Application;
using Resources = RenriVel.Resources.UI.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.Controls.TextBox;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// This class represents the search text box together with filter functionality.
	/// </summary>
	public class ControlSearchTextBox : ControlSuggestionTextBox<
		ControlSearchTextBox.SearchSuggestion>
	{
		#region SearchSuggestion class

		/// <summary>
		/// Represents search suggestion object.
		/// </summary>
		public class SearchSuggestion : Suggestion
		{
			//- token position in base text
			int tokenPosition;
			//- token length
			int tokenLength;
			//- separator after active token
			string defaultSeparator;
			//- separator between prefix and search term
			string prefixSeparator;
			//- delegate to remove this suggestion from history
			QuerySuggestion.RemoveSuggestionDelegate removeSuggestion;
			//- if true, search will be performed after confirmation
			bool searchAfterConfirmation;

			/// <summary>
			/// Returns token position.
			/// </summary>
			public int TokenPosition
			{
				get { return tokenPosition; }
			}

			/// <summary>
			/// Returns token length.
			/// </summary>
			public int TokenLength
			{
				get { return tokenLength; }
			}

			/// <summary>
			/// Returns default separator.
			/// </summary>
			public string DefaultSeparator
			{
				get { return defaultSeparator; }
			}

			/// <summary>
			/// Returns prefix separator.
			/// </summary>
			public string PrefixSeparator
			{
				get { return prefixSeparator; }
			}

			/// <summary>
			/// Returns delegate to remove this suggestion from history.
			/// </summary>
			public QuerySuggestion.RemoveSuggestionDelegate RemoveSuggestion
			{
				get { return removeSuggestion; }
			}

			/// <summary>
			/// Returns whether suggestion can be removed from history.
			/// </summary>
			public bool CanBeRemoved
			{
				get { return this.RemoveSuggestion != null; }
			}

			/// <summary>
			/// If true, search will be performed after confirmation.
			/// </summary>
			public bool SearchAfterConfirmation
			{
				get { return searchAfterConfirmation; }
			}

			/// <summary>
			/// Creates new instance of the SearchSuggestion class.
			/// </summary>
			/// <param name="caption">Text of the suggestion.</param>
			/// <param name="details">Details of the suggestion.</param>
			/// <param name="value">Value of the suggestion.</param>
			/// <param name="score">Score of the suggestion.</param>
			/// <param name="tokenPosition">Position of the active token in search string.</param>
			/// <param name="tokenLength">Length of the active token in search string.</param>
			/// <param name="prefixSeparator">Separator between prefix and search term.</param>
			/// <param name="defaultSeparator">Default separator after active token.</param>
			/// <param name="searchAfterConfirmation">Whether filter should be performed after confirmation of this suggestion.</param>
			public SearchSuggestion(string caption, string details, object value, double score, int tokenPosition, int tokenLength,
				string prefixSeparator, string defaultSeparator, bool searchAfterConfirmation)
				: this(caption, details, value, score, tokenPosition, tokenLength, prefixSeparator, defaultSeparator,
				searchAfterConfirmation, null)
			{
			}

			/// <summary>
			/// Creates new instance of the SearchSuggestion class.
			/// </summary>
			/// <param name="caption">Text of the suggestion.</param>
			/// <param name="details">Details of the suggestion.</param>
			/// <param name="value">Value of the suggestion.</param>
			/// <param name="score">Score of the suggestion.</param>
			/// <param name="tokenPosition">Position of the active token in search string.</param>
			/// <param name="tokenLength">Length of the active token in search string.</param>
			/// <param name="prefixSeparator">Separator between prefix and search term.</param>
			/// <param name="defaultSeparator">Default separator after active token.</param>
			/// <param name="searchAfterConfirmation">Whether filter should be performed after confirmation of this suggestion.</param>
			/// <param name="removeSuggestion">Delegate to remove this suggestion from history.</param>
			public SearchSuggestion(string caption, string details, object value, double score, int tokenPosition, int tokenLength,
				string prefixSeparator, string defaultSeparator, bool searchAfterConfirmation, QuerySuggestion.RemoveSuggestionDelegate removeSuggestion)
				: base(caption, details, value, score)
			{
				this.tokenLength = tokenLength;
				this.tokenPosition = tokenPosition;
				this.prefixSeparator = prefixSeparator;
				this.defaultSeparator = defaultSeparator;
				this.searchAfterConfirmation = searchAfterConfirmation;
				this.removeSuggestion = removeSuggestion;
			}
		}

		#endregion

		#region FilterClearEventArgs class

		/// <summary>
		/// This class represents event arguments for the <see cref="FilterClear"/> event.
		/// </summary>
		public class FilterClearEventArgs : System.EventArgs
		{
			//- reason for filter clear operation
			FilterReason filterClearReason;

			/// <summary>
			/// Returns reason for filter clear operation.
			/// </summary>
			public FilterReason FilterClearReason
			{
				get { return filterClearReason; }
			}

			/// <summary>
			/// Creates new instance of the <see cref="FilterClearEventArgs"/> class.
			/// </summary>
			/// <param name="filterClearReason">Reason for filter.</param>
			public FilterClearEventArgs(FilterReason filterClearReason)
			{
				this.filterClearReason = filterClearReason;
			}
		}

		#endregion

		/// <summary>
		/// Represents reason for filter.
		/// </summary>
		public enum FilterReason
		{
			/// <summary>
			/// Filter was deleted by mouse.
			/// </summary>
			ByMouse,
			/// <summary>
			/// Filter was deleted by keyboard.
			/// </summary>
			ByKeyboard,
			/// <summary>
			/// Filter was deleted because control lost focus.
			/// </summary>
			LostFocus,
			/// <summary>
			/// Unknown reason.
			/// </summary>
			Unknown
		}

		//- search string rectangle
		Rectangle searchImgRect;
		//- search context menu down arrow image
		Rectangle downArrow;
		//- whether control is filtered
		bool isFiltered;
		//- search string
		string searchString;
		//- tooltip
		ToolTip toolTip;
		//- components container
		System.ComponentModel.IContainer components;
		//- font
		Font italicFont;
		//- state of question mark key
		bool questionMarkPressed;
		//- item type we want to filter
		ItemType searchedItemType;
		//- image of the cross
		Bitmap crossImg;
		//- image of the magnifier
		Bitmap searchImg;
		//- filtered text 
		string currentFilterText;
		//- timer that is used when user searches after suggestion
		Timer timerAfterSuggest;
		//- true while escape key is active
		bool escaped;
		//- true while quote key is active
		bool quoted;
		//- override separator used when user choose suggestion using keyboard
		string overrideSuffix;
		//- timer used for auto search functionality
		Timer timerType;
		//- automatically search when user is typing
		bool autoSearch;
		//- context menu for search string
		ContextMenuStrip searchContextMenu;

		/// <summary>
		/// Gets or sets context menu.
		/// </summary>
		[DefaultValue(null)]
		public ContextMenuStrip SearchContextMenu
		{
			get { return searchContextMenu; }
			set { searchContextMenu = value; }
		}

		/// <summary>
		/// Gets or sets whether control is filtered.
		/// </summary>
		[DefaultValue(false)]
		public bool IsFiltered
		{
			get { return isFiltered; }
			set
			{
				if (isFiltered != value)
				{
					// Setting the property raises FilterChanged or FilterClear with Unknown
					// reason. Assigning the current value raises nothing.
					setFilter(value, FilterReason.Unknown);
				}
			}
		}

		/// <summary>
		/// Gets or sets search string.
		/// </summary>
		[DefaultValue(null)]
		public string SearchString
		{
			get { return searchString; }
			set { searchString = value; }
		}

		/// <summary>
		/// Gets or sets flag that indicates whether search is performed as user types.
		/// </summary>
		[DefaultValue(false)]
		public bool AutoSearch
		{
			get { return autoSearch; }
			set
			{
				if (autoSearch != value)
					autoSearch = value;
			}
		}

		//- flag whether entered text is stored to history
		bool storeHistory = true;

		/// <summary>
		/// Gets or sets flag whether entered text is stored to history.
		/// </summary>
		[DefaultValue(true)]
		public bool StoreHistory
		{
			get { return storeHistory; }
			set { storeHistory = value; }
		}

		/// <summary>
		/// Returns possible suggestions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<string> History
		{
			get
			{
				if (storeHistory)
				{
					foreach (QuerySuggestion querySuggestion in 
							QuerySuggestionProvider.SuggestQueries(SearchedItemType, string.Empty, int.MaxValue))
					{
						yield return querySuggestion.Caption;
					}
				}
				yield break;
			}
		}

		//- show search icon
		bool showSearchIcon = true;

		/// <summary>
		/// Gets or sets flag whether search icon should be shown.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowSearchIcon
		{
			get { return showSearchIcon; }
			set { showSearchIcon = value; }
		}

		/// <summary>
		/// Gets or sets item type that will be searched.
		/// </summary>
		public ItemType SearchedItemType
		{
			get { return searchedItemType; }
			set { searchedItemType = value; }
		}

		/// <summary>
		/// Occurs when filter status was changed.
		/// </summary>
		public event EventHandler FilterChanged;

		/// <summary>
		/// Raises the <see cref="FilterChanged"/> method.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected virtual void OnFilterChanged(EventArgs e)
		{
			if (FilterChanged != null)
				FilterChanged(this, e);
		}

		/// <summary>
		/// Occurs when filter is cleared.
		/// </summary>
		public event EventHandler<FilterClearEventArgs> FilterClear;

		/// <summary>
		/// Raises the <see cref="FilterClear"/> method.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected virtual void OnFilterClear(FilterClearEventArgs e)
		{
			if (FilterClear != null)
				FilterClear(this, e);
		}

		/// <summary>
		/// Gets or sets padding of the control.
		/// </summary>
		[DefaultValue(typeof(Padding), "3,0,35,0")]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		#region TextFormatFlags flags

		//- text format flags for row caption
		TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.Left |
			TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.Default;

		#endregion

		//- whether suggestions can be displayed.
		bool allowSuggestions = true;
		/// <summary>
		/// Gets or sets flag that indicates whether suggestion can be displayed.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowSuggestions
		{
			get { return allowSuggestions; }
			set { allowSuggestions = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenriVel.UI.Controls.ControlSearchTextBox"/> class.
		/// </summary>
		public ControlSearchTextBox()
		{
			InitializeComponent();
			// The 35-pixel right padding keeps text clear of the icon and menu arrow drawn there.
			this.Padding = new Padding(3, 0, 35, 0);
			this.DontShowContextMenuIfMouseOutOfPadding = true;

			//handler for drawing cell.
			dataGrid.DrawCell += new EventHandler<ControlDataGrid.DrawDataGridCellEventArgs>(dataGrid_DrawCell);

			ControlDataGrid.DataGridColumn captionColumn =
				new ControlDataGrid.DataGridColumn("Caption", String.Empty, 100);
			captionColumn.Binding = "Caption";
			captionColumn.EditMode = ControlDataGrid.EditModeType.None;
			dataGrid.Columns.Add(captionColumn);

			ControlDataGrid.DataGridColumn resetColumn =
				new ControlDataGrid.DataGridColumn("Reset", String.Empty, 22);
			resetColumn.DisplayMode = ControlDataGrid.DataGridColumn.DisplayModeType.Image;
			resetColumn.HorizontalAlign = HorizontalAlignment.Center;
			resetColumn.ContentHorizontalAlign = HorizontalAlignment.Center;
			resetColumn.ContentVerticalAlign = ControlDataGrid.VerticalAlignment.Center;
			resetColumn.EditMode = ControlDataGrid.EditModeType.None;
			resetColumn.UseFixedWidth = true;
			dataGrid.Columns.Add(resetColumn);

			if (this.ContextMenuStrip != null)
			{
				this.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
			}

			escaped = false;
			quoted = false;
			overrideSuffix = null;
			autoselectSuggestion = false;
			// The automatic search runs after 750 ms without typing.
			timerType.Interval = 750;
			timerType.Tick += new EventHandler(timerType_Tick);
			timerAfterSuggest.Tick += new EventHandler(timerAfterSuggest_Tick);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// ControlSearchTextBox
			// 
			this.Name = "ControlSearchTextBox";
			this.ResumeLayout(false);
			this.timerAfterSuggest = new System.Windows.Forms.Timer(this.components);
			this.timerType = new System.Windows.Forms.Timer(this.components);

		}

		/// <summary>
		/// Computes preferred suggestion width based on current suggestions.
		/// </summary>
		/// <param name="suggestions">Current suggestions.</param>
		/// <returns>Preferred list width.</returns>
		protected override int ComputePreferredSuggestionWidth(SearchSuggestion[] suggestions)
		{
			int w = 0;
			foreach (SearchSuggestion suggestion in suggestions)
			{
				// The width is the caption plus 22 pixels (a 16-pixel image with 3 on each side)
				// plus twice the column cell spacing. If there is a detail, 5 pixels and the
				// italic detail width are added. The widest suggestion decides the result, which
				// is 0 for an empty array.
				int tmp = TextRenderer.MeasureText(suggestion.Caption, this.Font).Width +
					22 + //- image is 16 plus 3 separators at left and right
					2 * (dataGrid.Columns[0].CellSpacing.Left + 2 * dataGrid.Columns[0].CellSpacing.Right);
				//- add detail of the suggestion
				if (!string.IsNullOrEmpty(suggestion.Detail))
				{
					tmp += 5 //- separator
							+ TextRenderer.MeasureText(suggestion.Detail, italicFont).Width; //- text width
				}
				if (tmp > w)
				{
					w = tmp;
				}
			}
			return w;
		}

		/// <summary>
		/// Raises the <see cref="E:Load"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The post-choice refresh uses the same delay as the base suggestion timer. That
			// timer's interval is only final once the control loads.
			timerAfterSuggest.Interval = timer1.Interval;
			this.setDataGridImages();
			italicFont = FontCache.CreateFont(this.Font, FontStyle.Italic);
		}

		/// <summary>
		/// Performs control scaling.
		/// </summary>
		/// <param name="factor">The factor by which the height and width of the control will be scaled.</param>
		/// <param name="specified">A bitwise combination of the <see cref="T:System.Windows.Forms.BoundsSpecified"/> values.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			this.setDataGridImages();
		}

		/// <summary>
		/// Raises the <see cref="E:Paint"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			//draw prompt text in background
			if (!this.Focused && this.Text == string.Empty)
			{
				TextRendererEx.DrawText(e.Graphics, searchString, italicFont,
					new Rectangle(this.RealPadding.Left, 0, this.Width - RealPadding.Horizontal, this.Height),
					SystemColors.ControlDark, TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
			}

			int iconSize = ScaleUtils.Scale(this, 16);

			if (showSearchIcon)
			{
				// Icons are loaded once, on first paint, at the scaled size. They are not reloaded
				// after a later scale change.
				if (crossImg == null)
				{
					crossImg = MultiResImageResources.CrossRed.GetSuitableImageForSize(e.Graphics, new Size(iconSize, iconSize));
					searchImg = MultiResImageResources.SearchGray.GetSuitableImageForSize(e.Graphics, new Size(iconSize, iconSize));
				}
				//draw cross for the filtered state
				if (isFiltered)
				{
					e.Graphics.DrawImage(crossImg,
						new Rectangle(this.Width - this.RealPadding.Right,
							(this.Height - iconSize) / 2, iconSize, iconSize));
				}
				//draw magnifier image
				else
				{
					e.Graphics.DrawImage(searchImg,
						new Rectangle(this.Width - this.RealPadding.Right,
							(this.Height - iconSize) / 2, iconSize, iconSize));
				}
			}
			var downArrowImage = ImageResources.MoreLightGray.GetSuitableImageForSize(e.Graphics, new Size(iconSize, iconSize));
			//draw down arrow for context menu
			if (searchContextMenu != null && downArrowImage != null)
			{
				e.Graphics.DrawImage(downArrowImage, new Rectangle(
					this.Width - this.RealPadding.Right + iconSize,
					(this.Height - iconSize) / 2,
					iconSize, iconSize));
			}
		}

		/// <summary>
		/// Refresh suggestion list.
		/// </summary>
		public void RefreshSuggestions()
		{
			OnSuggestionNeeded(new SuggestionNeededEventArgs(this.Text));
		}

		/// <summary>
		/// Raises the <see cref="SuggestionNeeded"/> event.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
		{
			base.OnSuggestionNeeded(e);

			if (e.Handled)
				return;

			//- list of search suggestions
			List<SearchSuggestion> localSuggestions = new List<SearchSuggestion>();

			//- position of the carret
			int absoluteCaretPosition = base.getAbsoluteCharIndexFromTextPosition(this.CaretPosition);

			//suggest conditions after question mark key
			if (questionMarkPressed && e.Text.Length > 0 && e.Text[e.Text.Length - 1] == '?')
			{
				foreach (QuerySuggestion suggestion in 
					QuerySuggestionProvider.SuggestConditions(this.searchedItemType, ConditionValueType.None, null, 0))
				{
					localSuggestions.Add(new SearchSuggestion(suggestion.Caption, suggestion.Description, 
						suggestion.Value, 0, e.Text.Length - 1, 1, string.Empty, ":", false, suggestion.RemoveSuggestion));
				}
				this.SetSuggestions(localSuggestions.ToArray());
				return;
			}

			//- used keywords to avoid duplicates
			Dictionary<string, SearchSuggestion> usedKeywords = new Dictionary<string, SearchSuggestion>();

			// History matches come first, at most 5. Each one replaces the whole text, from
			// position 0 for the full text length, and searches after Enter.
			if (storeHistory)
			{
				//- first add queries from history
				foreach (QuerySuggestion suggestion in
				QuerySuggestionProvider.SuggestQueries(this.searchedItemType, e.Text, 5))
				{
					SearchSuggestion searchSuggestion = new SearchSuggestion(suggestion.Caption, suggestion.Description, 
						suggestion.Value, 0, 0, e.Text.Length, string.Empty, string.Empty, true, suggestion.RemoveSuggestion);
					// Captions are unique across all sources. A later duplicate only fills in a
					// missing detail and never adds a second row, so earlier sources win their
					// position.
					addSuggestionIfNotPresent(searchSuggestion, usedKeywords, localSuggestions);
				}
			}

			//- then suggest for current position
			foreach (SearchPositionInfo spInfo in QuerySuggestionProvider.StringPositionInfo(e.Text,
				 absoluteCaretPosition, this.searchedItemType, null))
			{
				Token token = spInfo.Token;
				//- suggest only name conditions if number of tokens is less than MaxEntries
				int maxEntries1 = this.MaxEntries != 0 ? this.MaxEntries - localSuggestions.Count : int.MaxValue;
				if (maxEntries1 > 0 && spInfo.TokenType == TokenType.Name)
				{
					//- suggest all possible conditions for selected item type and flags
					foreach (QuerySuggestion suggestion in QuerySuggestionProvider.SuggestConditions(this.searchedItemType,
						spInfo.ConditionValueRestriction, spInfo.Prefix, 0))
					{
						SearchSuggestion searchSuggestion = new SearchSuggestion(suggestion.Caption, suggestion.Description, 
							suggestion.Value, 0, token.Position, token.Length, spInfo.PrefixSeparator, spInfo.Separator, false, suggestion.RemoveSuggestion);
						addSuggestionIfNotPresent(searchSuggestion, usedKeywords, localSuggestions);
					}
				}
				//- suggest only values if number of tokens is less than MaxEntries
				int maxEntries2 = this.MaxEntries != 0 ? this.MaxEntries - localSuggestions.Count : int.MaxValue;
				if (maxEntries2 > 0 && spInfo.TokenType == TokenType.Value)
				{
					// When no condition is known for the value token, a plain value is treated as
					// the "text" condition of the searched item type.
					IComposedConditionItem condition = spInfo.Condition != null ? spInfo.Condition : 
						QueryTextConverter.GetComposedConditionByKey(new string[] { "text" }, searchedItemType);
					//- suggest all possible values
					foreach (QuerySuggestion suggestion in QuerySuggestionProvider.SuggestValues(this.searchedItemType,
						condition.ValueType, condition.Flag, spInfo.Prefix, maxEntries2))
					{
						SearchSuggestion searchSuggestion = new SearchSuggestion(suggestion.Caption, suggestion.Description, suggestion.Value,
							 0, token.Position, token.Length, spInfo.PrefixSeparator, spInfo.Separator, true, suggestion.RemoveSuggestion);
						addSuggestionIfNotPresent(searchSuggestion, usedKeywords, localSuggestions);
					}
				}
			}
			this.SetSuggestions(localSuggestions.ToArray());
		}

		/// <summary>
		/// Sets displayed suggestions.
		/// </summary>
		/// <param name="suggestions">Suggestions array.</param>
		public override void SetSuggestions(SearchSuggestion[] suggestions)
		{
			// Every new list counts as untouched typing, so choosing from it may rewrite the text
			// again.
			changedTextWhileSuggestionsVisible = false;
			base.SetSuggestions(suggestions);
		}

		private void addSuggestionIfNotPresent(SearchSuggestion suggestion, Dictionary<string,
			SearchSuggestion> usedKeywords, List<SearchSuggestion> suggestions)
		{
			if (!usedKeywords.ContainsKey(suggestion.Caption))
			{
				usedKeywords.Add(suggestion.Caption, suggestion);
				suggestions.Add(suggestion);
			}
			else
			{
				//- if suggestions has same caption but differ by details,
				//- fill details if it is not already set
				if (!string.IsNullOrEmpty(suggestion.Detail))
				{
					SearchSuggestion usedSuggestion = usedKeywords[suggestion.Caption];
					if (string.IsNullOrEmpty(usedSuggestion.Detail))
						usedSuggestion.Detail = suggestion.Detail;
				}
			}
		}

		/// <summary>
		/// Raises <see cref="E:Layout"/> event.
		/// </summary>
		/// <param name="levent">Arguments for the layout event.</param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			Size iconSize = ScaleUtils.Scale(this, new Size(16, 16));

			// The hit areas follow the icons painted in OnPaint: the search or cross icon sits at
			// the start of the right padding, and the menu arrow sits 18 scaled pixels further
			// right.
			searchImgRect = new Rectangle(this.Width - this.RealPadding.Right, 0, iconSize.Width, this.Height);
			downArrow = new Rectangle(this.Width - this.RealPadding.Right + ScaleUtils.Scale(this, 18), 0, iconSize.Width, this.Height);
		}

		/// <summary>
		/// Raises the <see cref="E:MouseDown"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// The menu arrow is tested before the icon. The arrow only reacts when a search
			// context menu is set, and otherwise a click there is ignored.
			if (downArrow.Contains(e.Location) && searchContextMenu != null)
			{
				searchContextMenu.Show(this, new Point(downArrow.Right, downArrow.Bottom), ToolStripDropDownDirection.BelowLeft);
			}
			else if (searchImgRect.Contains(e.Location))
			{
				// A click on the icon toggles the filter, so clicking the cross clears it.
				Filter(true, FilterReason.ByMouse);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:KeyDown"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The flag is reset on every key down and set again only in OnKeyPress for '?'. It
			// therefore means "the last key typed was a question mark".
			questionMarkPressed = false;
			base.OnKeyDown(e);

			//- filter on enter
			if (!e.Handled && e.KeyCode == Keys.Enter)
				Filter(false, FilterReason.ByKeyboard);
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);

			if (AutoSearch)
			{
				timerType.Stop();
				// The timer is stopped first so each keystroke restarts the 750 ms pause. After
				// '?' it stays stopped, so the condition list can show without a search firing
				// under it.
				if (!questionMarkPressed)
					timerType.Start();
			}
		}

		/// <summary>
		/// Raises the <see cref="E:KeyPress"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (e.KeyChar == '?')
				questionMarkPressed = true;			
		}

		/// <summary>
		/// Raises the <see cref="E:Leave"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			// A filter already applied is redone on leave if the text was changed since. With
			// AutoSearch on, the typing timer takes care of that instead.
			if (!autoSearch && isFiltered && Text != currentFilterText)
			{
				Filter(false, FilterReason.LostFocus);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			//- create italic font
			italicFont = FontCache.CreateFont(this.Font, FontStyle.Italic);
		}

		/// <summary>
		/// Raises the <see cref="E:MouseMove"/> event.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Over the paddings the cursor becomes an arrow, and the tooltip shows only over the
			// icon area.
			if (e.X <= this.RealPadding.Left || e.X >= this.Width - this.RealPadding.Right)
			{
				//- change cursor
				if (this.Cursor == Cursors.IBeam)
					this.Cursor = Cursors.Default;

				//- show tooltip on search image
				if (searchImgRect.Contains(e.Location))
				{
					if (!toolTip.Active)
					{
						if (isFiltered)
							toolTip.Show(Resources.ClearSearch, this, e.Location);
						else
							toolTip.Show(Resources.Search, this, e.Location);
					}
				}
				else //- hide tooltip
					toolTip.Hide(this);
			}
			else
			{
				//- change cursor
				if (this.Cursor == Cursors.Default)
					this.Cursor = Cursors.IBeam;
			}
		}

		/// <summary>
		/// Chooses suggestion.
		/// </summary>
		/// <param name="item">Suggestion.</param>
		/// <param name="confirmationSource">Event source.</param>
		protected override void ChooseSuggestion(SearchSuggestion item, ConfirmationSource confirmationSource)
		{
			bool changeText = true;

			//If changedTextWhileSuggestionsVisible is true than select item without autocompletion of the text string.
			//	Because in other case this would interfere with the manually written text.
			if (changedTextWhileSuggestionsVisible)
			{
				changeText = false;
			}

			if (changeText)
			{
				// The active token is cut out and replaced by prefix separator, caption and
				// separator. For example, with text "from:jo x", token position 5 and length 2,
				// caption "john" and separator " ", the result is "from:john  x" and the caret
				// goes to index 10.
				string preText = this.Text.Substring(0, item.TokenPosition);

				// Math.Min keeps the cut inside the text when the token reaches past its end, such
				// as a history entry whose length was taken from an older, longer text.
				string postText = this.Text.Substring(Math.Min(this.Text.Length,
					item.TokenPosition + item.TokenLength));

				this.Text = preText + item.PrefixSeparator + item.Caption + 
					(overrideSuffix == null ? item.DefaultSeparator : overrideSuffix) + postText;
				this.CaretPosition = base.getTextPositionFromAbsoluteCharIndex(preText.Length +
					item.PrefixSeparator.Length + item.Caption.Length +
					(overrideSuffix == null ? item.DefaultSeparator : overrideSuffix).Length);
				// A suffix typed as ',' or ':' applies to this one choice only. The next choice
				// falls back to the suggestion's default separator.
				overrideSuffix = null;

				// Only Enter on a suggestion marked for search runs the filter at once. Any other
				// confirmation waits for timerAfterSuggest instead, which refreshes the
				// suggestions for the new text.
				if (item.SearchAfterConfirmation && confirmationSource == ConfirmationSource.KeyEnter)
					Filter();
				else
				{
					timerAfterSuggest.Stop();
					timerAfterSuggest.Start();
				}
			}
		}

		protected override Rectangle GetSuggestionRectangle(Size preferredSize)
		{
			var rect = base.GetSuggestionRectangle(preferredSize);
			// The list is made 1.5 times wider than the base size, for example 200 becomes 300, so
			// that captions with italic details fit.
			rect.Width = (int)(rect.Width * 1.5);
			return rect;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ListBox"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (timerAfterSuggest != null & disposing)
			{
				timerAfterSuggest.Dispose();
				timerAfterSuggest = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Raised on key press on datagrid.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void dataGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			// A backslash toggles escape mode, so "\\" cancels itself. The character after one
			// backslash always goes to the base handler, so an escaped ',' or ':' is typed as text
			// rather than confirming the selection.
			if (e.KeyChar == '\\')
			{
				escaped = !escaped;
				base.dataGrid_KeyPress(sender, e);
			}
			else
			{
				if (escaped)
				{
					base.dataGrid_KeyPress(sender, e);
					escaped = false;
				}
				else if (quoted)
					base.dataGrid_KeyPress(sender, e);
				else
				{
					switch (e.KeyChar)
					{
						case ',':
						case ':':
							{
								//- check selected items to avoid system sound when selected item is not present
								if (dataGrid.SelectedItemsCount > 0)
								{
									//- set override suffix and chose suggestion
									overrideSuffix = e.KeyChar.ToString();
									// The typed ',' or ':' becomes the separator after the chosen
									// caption instead of the default one. The key itself is
									// swallowed so it is not inserted a second time.
									chooseSuggestion(ConfirmationSource.KeyOther);
									e.Handled = true;
								}
								else
									//- let system make its work
									base.dataGrid_KeyPress(sender, e);
							}
							break;
						default:
							//- let's system decide which key was pressed
							base.dataGrid_KeyPress(sender, e);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Rased when datagrid cell was clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void dataGrid_CellClicked(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
		{
			SearchSuggestion suggestion = (SearchSuggestion)e.BoundObject;
			// Column 1 is the "Reset" image column. A click there deletes only suggestions that
			// carry a removal delegate, then rebuilds the list. Clicks on any other cell confirm
			// the suggestion as usual.
			if (e.Column.Index == 1 && suggestion != null && suggestion.CanBeRemoved)
			{
				suggestion.RemoveSuggestion();
				this.RefreshSuggestions();
			}
			else
			{
				base.dataGrid_CellClicked(sender, e);
			}
		}

		//- draws caption and detail of the suggestion cell
		private void dataGrid_DrawCell(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs e)
		{
			if (e.Column.Index == 0)
			{
				Suggestion suggestion = (Suggestion)e.BoundObject;

				e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
				// Centres the text vertically inside the cell spacing. For example, a 22-pixel row
				// with a 15-pixel font and spacing of 2 at the top and 2 at the bottom gives (22 +
				// 1 - 15 - 4) / 2 = 2, so the text moves down 2 pixels.
				int yAdjust = (int)Math.Round((float)((e.Bounds.Height + 1 - e.Font.Height -
					e.Column.CellSpacing.Top - e.Column.CellSpacing.Bottom) / 2));
				Rectangle newClientBounds = new Rectangle(
					e.ClientBounds.X,
					e.ClientBounds.Y + yAdjust,
					e.ClientBounds.Width - e.ClientBounds.X + e.ClientBounds.X,
					e.ClientBounds.Height - yAdjust);

				//draw with detail
				if (!string.IsNullOrEmpty(suggestion.Detail))
				{
					int textWidth = TextRenderer.MeasureText(e.Graphics, suggestion.Caption,
						e.Font, newClientBounds.Size, flags).Width;
					//- draw with text color
					TextRendererEx.DrawText(e.Graphics, suggestion.Caption, e.Font, newClientBounds, e.TextColor, flags);
					// The detail starts 5 pixels after the measured caption, the same gap
					// ComputePreferredSuggestionWidth allows for.
					newClientBounds.X = newClientBounds.X + textWidth + 5;
					TextRendererEx.DrawText(e.Graphics, suggestion.Detail, italicFont, newClientBounds, //- if item is selected draw detail with selected color
						e.IsSelected ? e.TextColor : SystemColors.ControlDark, flags);
				}
				//- draw without detail
				else
				{
					TextRendererEx.DrawText(e.Graphics, suggestion.Caption, e.Font, newClientBounds, e.TextColor, flags);
				}
				e.Handled = true;
			}
		}

		//- occurs after suggestion, when TextChanged event is not fired (text is the same like the suggested)
		private void timerAfterSuggest_Tick(object sender, EventArgs e)
		{
			timerAfterSuggest.Stop();
			// This refresh is needed because the chosen text can equal the current text, in which
			// case no TextChanged fires. It is skipped while the base typing timer (timer1) is
			// still pending, since that timer will refresh anyway.
			if (!this.timer1.Enabled)
				OnSuggestionNeeded(new SuggestionNeededEventArgs(this.Text));
		}

		//- occurs when filtering after timer is enabled (user is not writing anymory)
		private void timerType_Tick(object sender, EventArgs e)
		{
			timerType.Stop();
			// Unlike Filter, this path checks neither the item type nor history, so an automatic
			// search never stores the query.
			bool ok = this.Text.Length > 0;
			// While already filtered, non-empty text only re-raises FilterChanged so listeners
			// re-run the query. Otherwise the state follows the text: non-empty sets the filter,
			// empty clears it with ByKeyboard as the reason.
			if (IsFiltered & ok)
				OnFilterChanged(EventArgs.Empty);
			else
				setFilter(ok, FilterReason.ByKeyboard);
		}

		//- block context menu when shown by right click and mouse cursor is on cross image
		void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Both the cursor position and the mouse button are read at the moment the menu opens,
			// so opening it from the keyboard is not blocked.
			Point pt = this.PointToClient(Control.MousePosition);
			// Right clicks in the left or right padding do not open the text context menu, so the
			// icons keep the area.
			if (Control.MouseButtons == MouseButtons.Right
						&& (pt.X < this.RealPadding.Left || pt.X > this.Width - this.RealPadding.Right))
				e.Cancel = true;
		}

		/// <summary>
		/// Adds current search query to history.
		/// </summary>
		public void AddToHistory()
		{
			if (storeHistory)
				QuerySuggestionProvider.AddToHistory(SearchedItemType, this.Text);
		}

		/// <summary>
		/// Filters selected part.
		/// Filter state depends on current text.
		/// </summary>
		public void Filter()
		{
			Filter(false, FilterReason.Unknown);
		}

		/// <summary>
		/// Filters selected part.
		/// Depends on <paramref name="change"/> state.
		/// </summary>
		/// <param name="change">True if filter should be filtered or filter all or no text is present otherwise false.</param>
		/// <param name="reason">Reason for filter.</param>
		private void Filter(bool change, FilterReason reason)
		{
			timerType.Stop();

			bool ok = this.Text != string.Empty;
			// A new filter is applied when there is text and the item type is not None, unless
			// this is a toggle (mouse on the icon) while already filtered. A toggle while
			// filtered, or empty text while filtered, clears the filter. Empty text while not
			// filtered does nothing, so no event is raised.
			if (ok && (!change || !isFiltered) && searchedItemType != ItemType.None)
			{
				AddToHistory();
				setFilter(true, reason);
			}
			else if (isFiltered)
				setFilter(false, reason);
		}

		void setFilter(bool state, FilterReason reason)
		{
			isFiltered = state;
			// The text is saved in every case, clearing included. OnLeave compares against it to
			// detect edits made after the last filter.
			currentFilterText = this.Text;
			if (!isFiltered)
				OnFilterClear(new FilterClearEventArgs(reason));
			else
				OnFilterChanged(EventArgs.Empty);
			this.Invalidate();
		}
		protected override Rectangle getIBeamRect()
		{
			// The text cursor area excludes both paddings, matching the bounds used for the cursor
			// in OnMouseMove.
			Rectangle r = this.ClientRectangle;
			r.X += RealPadding.Left;
			r.Width -= RealPadding.Horizontal;
			return r;
		}

		private void setDataGridImages()
		{
			foreach (Common.UI.Controls.ControlDataGrid.DataGridColumn column in dataGrid.Columns)
			{
				// The Reset column shows the gray cross only for rows whose CanBeRemoved is true.
				// It is reset whenever scaling changes.
				if (column.Name == "Reset")
				{
					column.SetBindingImage("CanBeRemoved",
						MultiResImageResources.CrossGray.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))));
				}
			}
		}
	}
}
