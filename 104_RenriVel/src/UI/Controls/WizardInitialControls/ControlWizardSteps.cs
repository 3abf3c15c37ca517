/*
 * Paints a vertical list of wizard steps, each a round marker beside wrapped text, with connector
 * lines between markers and a one-pixel gradient divider down the right edge. Assigning Steps
 * repaints only when a text or state differs. OnPaint resolves colors from the explicit properties
 * or the active theme, then asks GetVisibleStepRange which contiguous run of steps fits around the
 * current step, and draws that run. Edges are faded where steps are cut off. Pens, brushes and the
 * divider gradient are cached in fields, rebuilt only when their inputs change, and released in
 * Dispose.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.WizardInitialControls {
	/// <summary>
	/// Renders the ordered sequence of wizard steps with completed, current and upcoming states.
	/// </summary>
	public class ControlWizardSteps : AutomationViewControl {
		/// <summary>
		/// Number of steps after the current one that GetVisibleStepRange tries to fit before it
		/// adds any earlier steps.
		/// </summary>
		private const int PreferredFollowingStepCount = 3;

		/// <summary>
		/// Presentation state of a wizard step in the sequence.
		/// </summary>
		public enum StepState {
			Completed,
			Current,
			Upcoming
		}

		/// <summary>
		/// Immutable display model for a single wizard step.
		/// </summary>
		public readonly struct WizardStep {
			/// <summary>
			/// Creates a new wizard-step display model.
			/// </summary>
			/// <param name="text">Visible step label.</param>
			/// <param name="state">Current presentation state of the step.</param>
			public WizardStep(string text,
							  StepState state) {
				Text = text;
				State = state;
			}

			/// <summary>
			/// Gets the visible step label.
			/// </summary>
			public string Text { get; }

			/// <summary>
			/// Gets the current presentation state of the step.
			/// </summary>
			public StepState State { get; }
		}

		/// <summary>
		/// Never null, because the setter replaces null with an empty array.
		/// </summary>
		private IReadOnlyList<WizardStep> steps = Array.Empty<WizardStep>();
		private Font? regularFont;
		private Font? semiboldFont;
		private Pen? accentPen;
		private Pen? futurePen;
		private SolidBrush? accentBrush;
		private SolidBrush? futureBrush;
		private LinearGradientBrush? dividerBrush;
		/// <summary>
		/// Values the cached pens, brushes and divider brush were built from.
		/// EnsureStepDrawingResources and DrawDivider compare against them to decide whether to
		/// rebuild.
		/// </summary>
		private Color cachedAccentColor = Color.Empty;
		private Color cachedFutureColor = Color.Empty;
		private Color cachedDividerColor = Color.Empty;
		private Color cachedDividerBackColor = Color.Empty;
		private float cachedMarkerLineWidth = -1;
		private Size cachedDividerSize = Size.Empty;

		/// <summary>
		/// Gets or sets the ordered wizard steps with their current states.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IReadOnlyList<WizardStep> Steps {
			get => steps;
			set {
				var newSteps = value ?? Array.Empty<WizardStep>();
				// Lists are compared element by element on state and text, so assigning a new list
				// with the same content causes no repaint.
				if (AreStepsEqual(steps, newSteps)) {
					return;
				}
				steps = newSteps;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the explicit accent color used for the current state and connector.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color StepAccentColor { get; set; }

		/// <summary>
		/// Gets or sets the explicit outline and connector color for future steps.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color StepFutureColor { get; set; }

		/// <summary>
		/// Gets or sets the explicit stroke color of the centered completed tick.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color StepCompletedTickColor { get; set; }

		/// <summary>
		/// Gets or sets the explicit accent color used for drawing the right-edge divider.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DividerColor { get; set; }

		/// <summary>
		/// Creates a new and initializes a <see cref="ControlWizardSteps"/> instance.
		/// </summary>
		public ControlWizardSteps() {
			// ResizeRedraw is needed because text wrapping, the visible step window and the
			// divider all depend on ClientSize.
			SetStyle(ControlStyles.OptimizedDoubleBuffer |
					 ControlStyles.ResizeRedraw,
					 true);
			// The control never takes focus.
			SetStyle(ControlStyles.Selectable, false);
			UpdateFonts();

			// The theme manager is subscribed only outside design mode, and Dispose unsubscribes
			// under the same condition. Without that, the singleton's event would keep a reference
			// to this control after disposal.
			if (!UIUtils.DesignMode) {
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
			}
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing) {
			if (disposing) {
				DisposeDrawingResources();

				if (!UIUtils.DesignMode) {
					ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				}
			}

			base.Dispose(disposing);
		}

		/// <inheritdoc />
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			// Any color property left empty falls back to the active theme, or to white for the
			// tick.
			var theme = ThemeManager.Instance.GetActiveTheme(this);
			var accentColor = StepAccentColor.IsEmpty
				? theme.HighlightedButtonColors.ButtonBackColor
				: StepAccentColor;
			var futureColor = StepFutureColor.IsEmpty
				? theme.LightLine
				: StepFutureColor;
			var textColor = ForeColor;
			var completedTickColor = StepCompletedTickColor.IsEmpty
				? Color.White
				: StepCompletedTickColor;
			var dividerColor = DividerColor.IsEmpty
				? theme.LightLine
				: DividerColor;

			// The divider is drawn before the empty check, so it shows even when there are no
			// steps.
			DrawDivider(e.Graphics, dividerColor);

			if (steps.Count == 0) {
				return;
			}

			var scaleFactor = ScaleUtils.GetScaleFactor(this);
			// A padding side of zero means the scaled default is used, for example 28 px on the
			// left at 100% scale.
			var leftPadding = Padding.Left > 0
				? Padding.Left
				: ScaleUtils.Scale(scaleFactor, 28);
			var topPadding = Padding.Top > 0
				? Padding.Top
				: ScaleUtils.Scale(scaleFactor, 25);
			var rightPadding = Padding.Right > 0
				? Padding.Right
				: ScaleUtils.Scale(scaleFactor, 18);
			var markerSize = ScaleUtils.Scale(scaleFactor, 18);
			var stepSpacing = ScaleUtils.Scale(scaleFactor, 12);
			var connectorLength = ScaleUtils.Scale(scaleFactor, 32);
			var markerLineWidth = ScaleUtils.Scale(scaleFactor, 2.0f);
			var connectorGap = ScaleUtils.Scale(scaleFactor, 3.0f);
			// The extra 1 reserves the divider column. For a width of 240 at 100% scale, the text
			// width is 240-28-18-12-18-1 = 163.
			var textWidth = Math.Max(0, ClientSize.Width
											- leftPadding
											- markerSize
											- stepSpacing
											- rightPadding
											- 1);
			var textFlags = TextFormatFlags.NoPadding |
						   TextFormatFlags.NoPrefix |
						   TextFormatFlags.WordBreak;
			var bottomPadding = Padding.Bottom > 0
				? Padding.Bottom
				: ScaleUtils.Scale(scaleFactor, 18);

			if (textWidth <= 0) {
				return;
			}

			// connectorLength is passed as the vertical gap between rows, matching how the loop
			// below advances currentTop.
			var visibleRange = GetVisibleStepRange(e.Graphics,
											  textWidth,
											  textFlags,
											  markerSize,
											  connectorLength,
											  topPadding,
											  bottomPadding);
			if (!visibleRange.HasValue) {
				return;
			}
			var (firstVisibleStepIndex, lastVisibleStepIndex) = visibleRange.Value;

			EnsureStepDrawingResources(accentColor, futureColor, markerLineWidth);

			var previousStepMarkerBounds = Rectangle.Empty;
			var currentStepIndex = GetCurrentStepIndex();
			var markerCenterX = leftPadding + markerSize / 2;
			var fallbackTextFont = regularFont ?? Font;
			var firstTextFont = GetStepFont(steps[firstVisibleStepIndex], fallbackTextFont);
			var firstTextSize = MeasureStepText(e.Graphics,
												steps[firstVisibleStepIndex],
												firstTextFont,
												textWidth,
												textFlags);
			var firstRowHeight = Math.Max(markerSize, firstTextSize.Height);
			// The first row is shifted up so its text, not its marker, starts at topPadding. With
			// an 18 px marker and 15 px text, the row is 18 high and currentTop is topPadding-1
			// (3/2 in integer division). The result is clamped at 0.
			var currentTop = Math.Max(0, topPadding - (firstRowHeight - firstTextSize.Height) / 2);
			// Antialiasing applies only to markers and connectors, and the previous mode is
			// restored before the fades are drawn.
			var previousSmoothingMode = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			for (int i = firstVisibleStepIndex; i <= lastVisibleStepIndex; i++) {
				var step = steps[i];
				var textFont = GetStepFont(step, fallbackTextFont);
				var textSize = MeasureStepText(e.Graphics,
											   step,
											   textFont,
											   textWidth,
											   textFlags);
				var rowHeight = Math.Max(markerSize, textSize.Height);
				var markerBounds = new Rectangle(leftPadding,
											currentTop + (rowHeight - markerSize) / 2,
											markerSize,
											markerSize);
				var textBounds = new Rectangle(leftPadding + markerSize + stepSpacing,
											currentTop + (rowHeight - textSize.Height) / 2,
											textWidth,
											textSize.Height);

				// The first visible row gets no incoming connector, because
				// previousStepMarkerBounds is still empty.
				if (!previousStepMarkerBounds.IsEmpty) {
					// Segments leading into the current step or any earlier step use the accent
					// color. With no Current step the index is -1, so every segment uses the
					// future color.
					var markerConnectorPen = i <= currentStepIndex
						? accentPen!
						: futurePen!;
					e.Graphics.DrawLine(markerConnectorPen,
										(float)markerCenterX,
										previousStepMarkerBounds.Bottom + connectorGap,
										(float)markerCenterX,
										markerBounds.Top - connectorGap);
				}

				switch (step.State) {
					case StepState.Completed:
						e.Graphics.FillEllipse(accentBrush!, markerBounds);
						// The tick is inset by a fixed 2 px inside the filled circle, unscaled.
						CommonPaintUtils.DrawTick(e.Graphics,
												  Rectangle.Inflate(markerBounds, -2, -2),
												  completedTickColor);
						break;
					case StepState.Current:
						// A pen strokes centered on the path, so insetting by half the line width
						// keeps the ring inside the marker bounds.
						var currentCircleLineOffset = markerLineWidth / 2f;
						e.Graphics.DrawEllipse(accentPen!,
											   RectangleF.Inflate(CommonUIUtils.ToRectangleF(markerBounds), -currentCircleLineOffset,
												 -currentCircleLineOffset));
						break;
					default:
						e.Graphics.FillEllipse(futureBrush!, markerBounds);
						break;
				}

				TextRendererEx.DrawText(e.Graphics, step.Text, textFont, textBounds, textColor, textFlags);

				previousStepMarkerBounds = markerBounds;

				// Rows advance by their own height plus the connector length, the same spacing
				// GetVisibleStepRange used to fit them.
				currentTop += rowHeight + connectorLength;
			}

			if (lastVisibleStepIndex < steps.Count - 1 && !previousStepMarkerBounds.IsEmpty) {
				// The trailing line intentionally points to a step below the visible window only as a cue.
				var connectorTop = (int)(previousStepMarkerBounds.Bottom + connectorGap);
				// At least 1 px tall, even when the gaps eat the whole connector length.
				var connectorVisibleHeight = (int)Math.Max(1,
											   connectorLength - 2 * connectorGap);
				// The gradient runs from the future color to a fully transparent version of it, so
				// the line fades out downward.
				using var downwardFadeBrush = new LinearGradientBrush(new Rectangle(markerCenterX,
																					connectorTop,
																					1,
																					connectorVisibleHeight),
																	  futureColor,
																	  Color.FromArgb(0, futureColor),
																	  LinearGradientMode.Vertical);
				using var connectorPen = new Pen(downwardFadeBrush, markerLineWidth);
				e.Graphics.DrawLine(connectorPen,
									markerCenterX,
									connectorTop,
									markerCenterX,
									connectorTop + connectorVisibleHeight);
			}
			e.Graphics.SmoothingMode = previousSmoothingMode;

			// A top fade marks hidden earlier steps, and a bottom fade marks hidden later steps.
			if (firstVisibleStepIndex > 0) {
				DrawFade(e.Graphics, true, scaleFactor);
			}

			if (lastVisibleStepIndex < steps.Count - 1) {
				DrawFade(e.Graphics, false, scaleFactor);
			}
		}

		/// <inheritdoc />
		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			UpdateFonts();
			Invalidate();
		}

		private void UpdateFonts() {
			// Called from the constructor and on every font change. If no semibold face can be
			// created, semiboldFont may be null, and GetStepFont then falls back to the regular
			// font.
			var roundedSize = FontCache.RoundSize(Font.SizeInPoints);
			regularFont = FontCache.CreateFont(Font.FontFamily,
									   roundedSize,
									   Font.Style);
			semiboldFont = FontCache.TryCreateSemiboldFont(Font);
		}

		private void DrawDivider(Graphics graphics, Color dividerColor) {
			if (ClientSize.Width <= 0 || ClientSize.Height <= 0) {
				return;
			}

			// The brush spans the whole client rectangle, so it is rebuilt whenever the size, back
			// color or divider color changes. This keeps the blend positions matched to the full
			// height.
			if (dividerBrush == null ||
				cachedDividerSize != ClientSize ||
				cachedDividerBackColor != BackColor ||
				cachedDividerColor != dividerColor) {
				dividerBrush?.Dispose();
				// The blend makes the line match BackColor at the top, reach 80% of the divider
				// color at mid-height and full divider color at the bottom.
				dividerBrush = new LinearGradientBrush(ClientRectangle,
													   BackColor,
													   dividerColor,
													   LinearGradientMode.Vertical) {
					Blend = new Blend {
						Factors = new[] {
							0.0f,
							0.8f,
							1.0f
						},
						Positions = new[] {
							0.0f,
							0.5f,
							1.0f
						}
					}
				};
				cachedDividerSize = ClientSize;
				cachedDividerBackColor = BackColor;
				cachedDividerColor = dividerColor;
			}

			// This fills only the rightmost pixel column, which the text width and the fade
			// rectangles leave untouched.
			graphics.FillRectangle(dividerBrush,
				   new Rectangle(ClientSize.Width - 1,
						   0,
						   1,
						   ClientSize.Height));
		}

		/// <summary>
		/// Returns the index of the first step in the Current state, or -1 if there is none.
		/// </summary>
		private int GetCurrentStepIndex() {
			for (int i = 0; i < steps.Count; i++) {
				if (steps[i].State == StepState.Current) {
					return i;
				}
			}

			return -1;
		}

		private (int firstIndex, int lastIndex)? GetVisibleStepRange(Graphics graphics,
																 int textWidth,
																 TextFormatFlags textFlags,
																 int markerSize,
																 int stepSpacing,
																 int topPadding,
																 int bottomPadding) {
			if (steps.Count == 0) {
				return null;
			}

			// Without a Current step, the first step anchors the window.
			var currentStepIndex = GetCurrentStepIndex();
			if (currentStepIndex < 0) {
				currentStepIndex = 0;
			}

			const int minimumVisibleHeight = 0;
			var availableHeight = Math.Max(minimumVisibleHeight,
								  ClientSize.Height - topPadding - bottomPadding);
			if (availableHeight <= 0) {
				return null;
			}

			var fallbackTextFont = regularFont ?? Font;
			// Every step is measured, not only nearby ones, because the window can grow in either
			// direction.
			var rowHeights = new int[steps.Count];
			for (int i = 0; i < steps.Count; i++) {
				var stepFont = GetStepFont(steps[i], fallbackTextFont);
				var textSize = MeasureStepText(graphics,
											   steps[i],
											   stepFont,
											   textWidth,
											   textFlags);
				rowHeights[i] = Math.Max(markerSize, textSize.Height);
			}

			var firstIndex = currentStepIndex;
			var lastIndex = currentStepIndex;
			// The current row is always included, even if it alone is taller than the available
			// height.
			var renderedHeight = rowHeights[currentStepIndex];

			// Keep the current step as close as possible to the top, but still preview 3 following steps.
			for (int desired = 0; desired < PreferredFollowingStepCount; desired++) {
				var nextIndex = lastIndex + 1;
				if (nextIndex >= steps.Count) {
					break;
				}
				var requiredHeight = renderedHeight + stepSpacing + rowHeights[nextIndex];
				if (requiredHeight > availableHeight) {
					break;
				}
				renderedHeight = requiredHeight;
				lastIndex++;
			}

			// After assuring a visible following step, there might be remaining space for additional preceding steps.
			while (firstIndex > 0) {
				var requiredHeight = renderedHeight + stepSpacing + rowHeights[firstIndex - 1];
				if (requiredHeight > availableHeight) {
					break;
				}
				renderedHeight = requiredHeight;
				firstIndex--;
			}

			// If space remains after fitting both neighboring directions, add more following steps.
			while (lastIndex < steps.Count - 1) {
				var requiredHeight = renderedHeight + stepSpacing + rowHeights[lastIndex + 1];
				if (requiredHeight > availableHeight) {
					break;
				}
				renderedHeight = requiredHeight;
				lastIndex++;
			}

			return (firstIndex, lastIndex);
		}

		private Font GetStepFont(WizardStep step,
								 Font defaultFont) {
			// Only the Current step uses the semibold font.
			if (step.State != StepState.Current) {
				return defaultFont;
			}

			return semiboldFont ?? defaultFont;
		}

		/// <summary>
		/// A height of int.MaxValue lets only the width constrain wrapping, so WordBreak yields the
		/// full multi-line height.
		/// </summary>
		private static Size MeasureStepText(Graphics graphics,
											WizardStep step,
											Font font,
											int textWidth,
											TextFormatFlags textFlags) => TextRenderer.MeasureText(graphics,
											step.Text,
											font,
											new Size(textWidth, int.MaxValue),
											textFlags);

		private void EnsureStepDrawingResources(Color accentColor,
											   Color futureColor,
											   float markerLineWidth) {
			// This returns early when all four objects exist and were built with the same colors
			// and line width.
			if (accentPen != null &&
				futurePen != null &&
				accentBrush != null &&
				futureBrush != null &&
				cachedAccentColor == accentColor &&
				cachedFutureColor == futureColor &&
				cachedMarkerLineWidth == markerLineWidth) {
				return;
			}

			// The old objects are disposed before being replaced, so each GDI handle is released
			// once.
			accentPen?.Dispose();
			futurePen?.Dispose();
			accentBrush?.Dispose();
			futureBrush?.Dispose();

			accentPen = new Pen(accentColor, markerLineWidth);
			futurePen = new Pen(futureColor, markerLineWidth);
			accentBrush = new SolidBrush(accentColor);
			futureBrush = new SolidBrush(futureColor);

			cachedAccentColor = accentColor;
			cachedFutureColor = futureColor;
			cachedMarkerLineWidth = markerLineWidth;
		}

		private void DisposeDrawingResources() {
			accentPen?.Dispose();
			futurePen?.Dispose();
			accentBrush?.Dispose();
			futureBrush?.Dispose();
			dividerBrush?.Dispose();
		}

		private static bool AreStepsEqual(IReadOnlyList<WizardStep> first,
										  IReadOnlyList<WizardStep> second) {
			// The same list instance counts as equal without its contents being inspected.
			if (ReferenceEquals(first, second)) {
				return true;
			}

			if (first.Count != second.Count) {
				return false;
			}

			for (int i = 0; i < first.Count; i++) {
				if (first[i].State != second[i].State ||
					first[i].Text != second[i].Text) {
					return false;
				}
			}

			return true;
		}

		private void DrawFade(Graphics graphics,
							  bool top,
							  SizeF scaleFactor) {
			// Draws a band 24 px tall at 100% scale, clamped to the client height.
			var fadeHeight = ScaleUtils.Scale(scaleFactor, 24);
			if (fadeHeight <= 0 || ClientSize.Width <= 1 || ClientSize.Height <= 0) {
				return;
			}

			// Both rectangles stop one pixel short of the right edge, so the divider stays
			// unfaded.
			var fadeRectangle = top
				? new Rectangle(0, 0, ClientSize.Width - 1, Math.Min(fadeHeight, ClientSize.Height))
				: new Rectangle(0,
								Math.Max(0, ClientSize.Height - fadeHeight),
								ClientSize.Width - 1,
								Math.Min(fadeHeight, ClientSize.Height));

			var transparentColor = Color.FromArgb(0, BackColor);
			// The band is opaque back color at the outer edge and fades to transparent toward the
			// steps.
			using var fadeBrush = top
				? new LinearGradientBrush(fadeRectangle, BackColor, transparentColor, LinearGradientMode.Vertical)
				: new LinearGradientBrush(fadeRectangle, transparentColor, BackColor, LinearGradientMode.Vertical);

			graphics.FillRectangle(fadeBrush, fadeRectangle);
		}

		/// <summary>
		/// Only invalidates; the next OnPaint reads the new theme colors.
		/// </summary>
		private void ThemeManager_ThemeChanged(object? sender,
											  EventArgs e) => Invalidate();
	}
}
