/*
 * Paints one grid row onto a Graphics in one of three ways: it raises DrawRow for owner drawing,
 * hands off to multi-line drawing, or walks the visible columns and paints each cell's background,
 * padding, grid lines, selection border and its image, checkbox or text. GetOrCreateColumnCache
 * finds which columns overlap the painted span and their pixel offsets. Its valid flag lets
 * callers that pass the same cache for many rows skip that work. Selection, focus, hover and
 * odd-row state pick the default brushes and colors, and events such as RowNeedBackgroundBrush,
 * CellNeedBackgroundBrush, CellNeedForegroundColor and DrawCell let the owner replace each step.
 * getMultilineCellBounds lays out columns that share a multi-line sub-row by adding up the widths
 * already used on the left and on the right.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.Renderer;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
	public partial class ControlDataGrid : UserControl, IRoundedCornersControl
	{
		/// <summary>
		/// A negative w means "paint the whole control width": left becomes 0 and w becomes Width.
		/// Otherwise left is the given x and w is used as is. For example, w = -1 on a 400-pixel
		/// control gives left = 0 and w = 400, which the bottom grid line uses later.
		/// </summary>
		void drawRowToGraphics(Graphics g, Rectangle clipRect, int index, object boundObject, Rectangle rowBounds, int x, int y, int contentWidth, bool ignoreSelection, bool usingOddItemBrush, ColumnCache cache = null, int w = -1)
		{
			int left = (w < 0) ? 0 : x;
			w = (w < 0) ? base.Width : w;

			// Binding metadata is refreshed lazily here, so every cell value read below uses
			// current property getters.
			if (dataSource != null && refreshDataBindingInfos)
				RefreshDataBindingProperties();

			bool focused = Focused;

			// Because && binds tighter than ||, the add-item row (index -1) counts as selected
			// when its focus flag is set, even if ignoreSelection is true or the control is
			// unfocused with hideSelection on.
			bool isSelected = selectedRows.Contains(index) && (!hideSelection || focused) && !ignoreSelection || (index == -1 && isAddItemRowFocused);
			// With HoverSelection, the row under the mouse gets the selected look too, unless
			// selection is being ignored.
			isSelected |= HoverSelection && hoveredRow == index && !ignoreSelection;

			bool isRowFocused = (index == focusedRow) && (!hideSelection || focused) && !ignoreSelection || (index == -1 && isAddItemRowFocused);

			bool expandedSubItem = IsExpandedSubItemRow(index);

			// The clicked column is passed only when this row is also the focused row, so other
			// rows never see a pressed column.
			DataGridOwnerDrawRowEventArgs args = new DataGridOwnerDrawRowEventArgs(this, g, rowBounds, rowBounds, index, isSelected, isRowFocused, GetFontForBoundObject(boundObject), boundObject, usingOddItemBrush, (columnBeingClicked != null) & isRowFocused ? columnBeingClicked : null, (columnBeingClicked != null) & isRowFocused ? columnBeingClicked : null, expandedSubItem, index == subItemsExpandedItemRow);
			// Owner drawing wins over multi-line mode. Only the default single-line path below
			// uses the column cache, grid lines and per-cell events.
			if (ownerDraw)
			{
				if (DrawRow != null)
					DrawRow(this, args);
			}
			else if (multiLine)
			{
				drawMultiLineRow(args);
			}
			else
			{
				Font font = args.Font;
				selectFont(g, font);

				// Focused, selected and expanded rows get their whole background painted now.
				// Later per-cell padding fills are skipped for them so this background shows
				// through.
				bool rowIsBackgroundPainted = isRowFocused || isSelected || expandedSubItem || index == subItemsExpandedItemRow;

				if (rowIsBackgroundPainted)
					drawBackground(g, rowBounds, isRowFocused, isSelected, expandedSubItem, index == subItemsExpandedItemRow, usingOddItemBrush, index);

				// paint from owner
				Brush backgroundBrush = null;
				// The owner is asked for a row brush only if nothing has been painted yet.
				// Returning null or transparentBrush (the value passed in) means no custom
				// background.
				if (!rowIsBackgroundPainted && RowNeedBackgroundBrush != null)
				{
					DataGridCellNeedBrushEventArgs e = new DataGridCellNeedBrushEventArgs(index, dummyColumn, rowBounds, boundObject, transparentBrush);
					RowNeedBackgroundBrush(this, e);
					if (e.Brush != null && e.Brush != transparentBrush)
					{
						backgroundBrush = e.Brush;
						g.FillRectangle(e.Brush, CalcRowBackgroundRect(rowBounds, index));
						rowIsBackgroundPainted = true;
					}
				}

				// A swiped row is laid out over the full content width from offset 0 instead of
				// the clipped span. Either call returns the given cache unchanged if it is already
				// valid.
				cache = index == swipedRow ? GetOrCreateColumnCache(cache, 0, ContentWidth, columns, SubItemsColumns) :
					GetOrCreateColumnCache(cache, x, w, columns, SubItemsColumns);

				// x starts at the offset of the first visible column plus the row's own X, which
				// is non-zero while the row is swiped sideways.
				x = expandedSubItem ? cache.subItemsLeft : cache.left;
				x += rowBounds.X;

				List<DataGridColumn> visibleColumns = expandedSubItem ? cache.subItemsColumns : cache.columns;

				// With full-row select and a painted row background, the selected cell gets no
				// separate fill or border of its own.
				bool onlySelectionPainted = fullRowSelect & rowIsBackgroundPainted;

				for (int i = 0; i < visibleColumns.Count; ++i)
				{
					DataGridColumn column = visibleColumns[i];

					Brush brush;
					Color color;
					Color backColor;
					// middleHeight is the vertical offset that centers one text line in the row.
					// For example, height 24, font height 15 and spacing 2 top and 2 bottom give
					// round((24 + 1 - 15 - 4) / 2) = 3.
					int middleHeight = (int)Math.Round((float)(CurrentRowHeight + 1 - getSelectedFontHeight(font) - column.CellSpacing.Top - column.CellSpacing.Bottom) / 2);
					// Cell spacing is scaled for the control's DPI before it is used for the
					// padding fills and the padded rectangle.
					Padding cellSpacing = new Padding(ScaleUtils.Scale(this, column.CellSpacing.Left),
						ScaleUtils.Scale(this, column.CellSpacing.Top), ScaleUtils.Scale(this, column.CellSpacing.Right),
						ScaleUtils.Scale(this, column.CellSpacing.Bottom));

					int width = column.ScaledWidth;

					DataGridColumnCollection referenceColumns = expandedSubItem ? SubItemsColumns : this.columns;
					// The last column of its collection stretches to the content edge. For
					// example, ContentWidth 500, x 420 and LeftOffset 0 give width 80 whatever its
					// own width is.
					if (column == referenceColumns[referenceColumns.Count - 1])
						width = ContentWidth - x + LeftOffset;
					Rectangle cellRect = new Rectangle(x, y, width, CurrentRowHeight);
					// The padded rectangle is the cell minus its spacing. Its height is capped at
					// the cell height so it never reaches past the row.
					Rectangle cellPaddedRect = new Rectangle(x + cellSpacing.Left, y + cellSpacing.Top, width - (cellSpacing.Left + cellSpacing.Right), Math.Min(cellRect.Height, CurrentRowHeight - (cellSpacing.Top + cellSpacing.Bottom) + 1));

					// Without a data source, no cell content or background is drawn; the loop only
					// moves x forward.
					if (dataSource != null)
					{
						bool bleedingBrush = false;

						// Normal (non-selection) colors apply to rows that are not highlighted, to
						// rows that are not hovered in hover mode, to the selected cell when
						// full-row select is off, and to the cell being edited. That way those
						// cells stand out from a highlighted row.
						if (ignoreSelection || (!HoverSelection && !isSelected && !expandedSubItem && index != SubItemsExpandedItemRow) ||
							(HoverSelection && index != hoveredRow && !isRowFocused) ||
							columnBeingSelected == column && index == focusedRow && !fullRowSelect ||
							currentOperation == DataGridOperation.CellEditing && columnBeingSelected == column)
						{
							color = column.ForeColor != Color.Empty ? column.ForeColor : this.ForeColor;

							if (CellNeedBackgroundColor != null)
							{
								// The owner's background color becomes a new SolidBrush for each
								// cell. bleedingBrush marks it so it is disposed at the end of
								// this cell.
								DataGridCellNeedColorEventArgs e = new DataGridCellNeedColorEventArgs(index, column, boundObject, BackColor, BackColor);
								CellNeedBackgroundColor(this, e);
								backColor = e.Color;
								brush = new SolidBrush(e.Color);
								bleedingBrush = true;
							}
							else
							{
								// The odd-row color is used only when it is enabled and not
								// transparent, and never for the cell being edited, which keeps
								// the plain back color.
								if (!useOddItemBackColor || (currentOperation == DataGridOperation.CellEditing & isRowFocused && columnBeingSelected == column) || oddItemBackColor.IsTransparent())
								{
									backColor = BackColor;
									brush = NullabilityExtensions.EnsureNotNull(brushBackColor);
								}
								else
								{
									backColor = usingOddItemBrush ? oddItemBackColor : BackColor;
									brush = NullabilityExtensions.EnsureNotNull(usingOddItemBrush ? brushOddBackColor : brushBackColor);
								}

								// When the owner painted a row brush, cells get transparentBrush
								// so that background is not painted over. CellNeedBackgroundBrush
								// can still replace it below.
								if (backgroundBrush != null && backgroundBrush != transparentBrush)
									brush = transparentBrush;

								if (CellNeedBackgroundBrush != null)
								{
									DataGridCellNeedBrushEventArgs e = new DataGridCellNeedBrushEventArgs(index, column, cellRect, boundObject, brush);
									CellNeedBackgroundBrush(this, e);
									brush = e.Brush;
								}
							}

							if (CellNeedForegroundColor != null)
							{
								DataGridCellNeedColorEventArgs e = new DataGridCellNeedColorEventArgs(index, column, boundObject, color, backColor);
								CellNeedForegroundColor(this, e);
								color = e.Color;
							}
						}
						else
						{
							// Highlighted rows take their brush and back color from the selection
							// brushes, which are first set up for the current row height.
							SetupBrushes(CurrentRowHeight);
							GetBackgroundBrushAndColor(isSelected, isRowFocused, expandedSubItem, index == SubItemsExpandedItemRow, usingOddItemBrush, index, CurrentRowHeight, out brush, out backColor);
							// While the control has focus, highlighted rows use
							// selectedItemForeColor. Without focus, the column or control fore
							// color is used and the owner may change it.
							if (focused)
							{
								if (isRowFocused || isSelected)
									color = selectedItemForeColor;
								else
									color = this.ForeColor;
							}
							else
							{
								color = column.ForeColor != Color.Empty ? column.ForeColor : this.ForeColor;
								if (CellNeedForegroundColor != null)
								{
									DataGridCellNeedColorEventArgs e = new DataGridCellNeedColorEventArgs(index, column, boundObject, color, backColor);
									CellNeedForegroundColor(this, e);
									color = e.Color;
								}
							}
						}

						// These two values start as the full row span. They change below only when
						// the row above is highlighted.
						int cellPaddedRectY = y;
						int cellPaddedRectHeight = CurrentRowHeight;
						// The edited cell, or the selected cell while selecting or resizing a
						// column, is filled whole except its top pixel. The cell brush set above
						// is what gives it its own color.
						if ((currentOperation == DataGridOperation.CellEditing && columnBeingSelected == column) && isRowFocused ||
							((currentOperation == DataGridOperation.CellSelected || currentOperation == DataGridOperation.ColumnResizing) && column.AllowSelection) && isRowFocused && columnBeingSelected == column && !onlySelectionPainted)
						{
							g.FillRectangle(NullabilityExtensions.EnsureNotNull(brush), new Rectangle(cellRect.Left, cellRect.Y + 1, cellRect.Width, cellRect.Height - 1));
						}
						else if (!rowIsBackgroundPainted)
						{
							// If the row above is focused, selected, hovered or expanded, and
							// selection is visible, the padding fills start one pixel lower and
							// are one pixel shorter. The first visible row (index equal to
							// vScrollBarCachedValue) is not shifted.
							if (index != 0 && (index - 1 == focusedRow || selectedRows.Contains(index - 1) || IsHoverSelectedRow(index - 1) || IsExpandedSubItemRow(index - 1) || index - 1 == subItemsExpandedItemRow) &&
								!(hideSelection && !focused) && index != vScrollBarCachedValue)
							{
								cellPaddedRectY++;
								cellPaddedRectHeight--;
							}

							// Only the padding band around the text is filled here: top (spacing
							// plus middleHeight), bottom, left and right. The bottom and right
							// bands stop one pixel short when a grid style is set, so they do not
							// cover the grid line pixel.
							g.FillRectangle(brush, new Rectangle(cellRect.X, cellPaddedRectY, cellRect.Width, cellSpacing.Top + middleHeight - (cellPaddedRectY == y ? 0 : 1)));
							g.FillRectangle(brush, new Rectangle(cellRect.X, cellRect.Bottom - cellSpacing.Bottom, cellRect.Width, cellSpacing.Bottom - (gridStyle == GridStyleFormat.None ? 0 : 1)));
							g.FillRectangle(brush, new Rectangle(cellRect.X, cellPaddedRectY, cellSpacing.Left, cellPaddedRectHeight));
							g.FillRectangle(brush, new Rectangle(cellRect.Right - cellSpacing.Right, cellPaddedRectY, cellSpacing.Right - (gridStyle == GridStyleFormat.None ? 0 : 1), cellPaddedRectHeight));
						}

						// The margin column and sub-item columns with Width -1 get only a
						// background. Their content is never drawn.
						bool drawColumn = column != cache.dummyColumn && (!column.IsSubItemColumn || column.Width != -1);

						// DrawCell lets the owner draw a cell. Setting Handled skips the default
						// content, but backgrounds, grid lines and selection borders are still
						// painted.
						if (drawColumn && DrawCell != null)
						{
							bool isCellHovered = index == lastMouseHoveredRow && column.Index == lastMouseHoveredColumn;
							DrawDataGridCellEventArgs e = new DrawDataGridCellEventArgs(g, column, boundObject, cellRect, rowBounds, cellPaddedRect,
								index, selectedRows.Contains(index), index == focusedRow, (columnBeingClicked != null && index == focusedRow), isCellHovered, brush,
								color, font, column.HighlightWords, Focused && isSelected | isRowFocused ? SelectedItemHighLightColor : HighLightColor);
							DrawCell(this, e);
							drawColumn = !e.Handled;
						}

						// Grid lines are drawn only for rows that are not highlighted. A non-solid
						// dash first gets a back-color stripe so the gaps between dashes show the
						// background.
						if (!isSelected && !isRowFocused && !expandedSubItem && index != SubItemsExpandedItemRow)
						{
							if (gridStyle == GridStyleFormat.RowsAndColumns)
							{
								if (gridDashStyle != DashStyle.Solid)
									g.FillRectangle(NullabilityExtensions.EnsureNotNull<SolidBrush>(brushBackColor), cellRect.Right - 1, cellPaddedRectY, 1, cellPaddedRectHeight);

								g.DrawLine(NullabilityExtensions.EnsureNotNull<Pen>(penGrid),
									cellRect.Right - 1, cellPaddedRectY, cellRect.Right - 1, cellPaddedRectY + cellPaddedRectHeight);
							}
							else if (gridStyle == GridStyleFormat.Rows)
							{
								Brush columnSeparatorBrush;
								// In Rows style, each column's right pixel is painted with a brush
								// rather than drawn as a line. The cell's own brush is used when
								// this is the last column or the next column allows selection, and
								// the row's back brush otherwise.
								if (column.Index >= visibleColumns.Count - 1 || visibleColumns[column.Index + 1].AllowSelection)
								{
									columnSeparatorBrush = brush;
								}
								else if (usingOddItemBrush && !oddItemBackColor.IsTransparent())
								{
									columnSeparatorBrush = brushOddBackColor;
								}
								else
								{
									columnSeparatorBrush = brushBackColor;
								}

								g.FillRectangle(NullabilityExtensions.EnsureNotNull<Brush>(columnSeparatorBrush), cellRect.Right - 1, cellPaddedRectY, 1, cellPaddedRectHeight);
							}
						}
						else if ((isRowFocused && column.DisplayIndex == 0 && columnBeingSelected == column &&
							(currentOperation == DataGridOperation.CellEditing || currentOperation == DataGridOperation.CellSelected && !onlySelectionPainted)))
						{
							using (SolidBrush selectionBrush = new SolidBrush(focused ? selectedItemBorderColor : disabledItemBorderColor))
								if (cellRect.Width > 0)
								{
									g.FillRectangle(selectionBrush, cellRect.Left, cellRect.Y, Math.Min(3, cellRect.Width), 1);
									g.FillRectangle(selectionBrush, cellRect.Left, cellRect.Bottom, Math.Min(3, cellRect.Width), 1);
									g.FillRectangle(selectionBrush, cellRect.Left, cellRect.Y, 1, cellRect.Height);
								}
						}
						else if ((isRowFocused && column.DisplayIndex == columns.Count - 1 && columnBeingSelected == column &&
							(currentOperation == DataGridOperation.CellEditing || currentOperation == DataGridOperation.CellSelected && !onlySelectionPainted)))
						{
							using (SolidBrush selectionBrush = new SolidBrush(focused ? selectedItemBorderColor : disabledItemBorderColor))
								if (cellRect.Width > 0)
								{
									g.FillRectangle(selectionBrush, Math.Max(cellRect.Right - 3, cellRect.Left), cellRect.Y, Math.Min(3, cellRect.Width), 1);
									g.FillRectangle(selectionBrush, Math.Max(cellRect.Right - 3, cellRect.Left), cellRect.Bottom, Math.Min(3, cellRect.Width), 1);
									g.FillRectangle(selectionBrush, cellRect.Right - 1, cellRect.Y, 1, cellRect.Height);
								}
						}

						if (drawColumn)
						{
							// Image and checkbox columns fill the padded area first on plain rows,
							// then place the glyph by the column's alignment.
							if (column.UseBindingImages || column.Image != null || column.UseBindingCheckBox)
							{
								if (!isSelected && !isRowFocused && !expandedSubItem && index != SubItemsExpandedItemRow)
									g.FillRectangle(brush, new Rectangle(cellPaddedRect.X, cellPaddedRectY, cellPaddedRect.Width, cellPaddedRectHeight));

								Rectangle destRect = new Rectangle();
								Image image = null;
								Size imageSize;
								System.Windows.Forms.VisualStyles.CheckBoxState checkBoxState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
								if (column.UseBindingCheckBox)
								{
									// The box shows checked only when the bound value equals a
									// boxed true. Null, false or any other value leaves it
									// unchecked.
									if (Equals(getColumnBindingValue(column, boundObject), true))
										checkBoxState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;

									// When an enabled getter exists and does not return true, the
									// checked or unchecked state is changed to its disabled form.
									if (column.CheckBoxEnabledBindingValueGetter != null && !Equals(getColumnCheckBoxEnabledBindingValue(column, boundObject), true))
										checkBoxState = checkBoxState == System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled :
											checkBoxState == System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled :
											checkBoxState;

									imageSize = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer.GetGlyphSize(this);
								}
								else
								{
									image = GetCellImage(column, boundObject, index);
									imageSize = image != null ? image.Size : Size.Empty;
								}

								if (image != null || column.UseBindingCheckBox)
								{
									// The glyph is narrowed to fit the padded width, then aligned.
									// For example, padded width 40 and image width 16 centered
									// start at left + (40 - 16) / 2 = left + 12.
									int newWidth = Math.Min(cellPaddedRect.Width, imageSize.Width);
									switch (column.ContentHorizontalAlign)
									{
										case HorizontalAlignment.Left:
											destRect = new Rectangle(cellPaddedRect.Left, cellPaddedRect.Top, newWidth, Math.Min(cellPaddedRect.Height, imageSize.Height));
											break;
										case HorizontalAlignment.Right:
											destRect = new Rectangle(cellPaddedRect.Left + cellPaddedRect.Width - newWidth, cellPaddedRect.Top, newWidth, Math.Min(cellPaddedRect.Height, imageSize.Height));
											break;
										case HorizontalAlignment.Center:
											destRect = new Rectangle(cellPaddedRect.Left + (cellPaddedRect.Width - newWidth) / 2, cellPaddedRect.Top, newWidth, Math.Min(cellPaddedRect.Height, imageSize.Height));
											break;
									}

									// Vertical placement uses the height capped to the cell.
									// Center clamps its offset at 0, and Stretch takes the full
									// padded height.
									int newHeight = Math.Min(cellPaddedRect.Height, imageSize.Height);
									switch (column.ContentVerticalAlign)
									{
										case VerticalAlignment.Top:
											destRect = new Rectangle(destRect.Left, cellPaddedRect.Top, destRect.Width, newHeight);
											break;
										case VerticalAlignment.Bottom:
											destRect = new Rectangle(destRect.Left, cellPaddedRect.Bottom - newHeight, destRect.Width, newHeight);
											break;
										case VerticalAlignment.Center:
											destRect = new Rectangle(destRect.Left, cellPaddedRect.Top + Math.Max(0, (cellPaddedRect.Height - newHeight) / 2), destRect.Width, newHeight);
											break;
										case VerticalAlignment.Stretch:
											destRect = new Rectangle(destRect.Left, cellPaddedRect.Top, destRect.Width, cellPaddedRect.Height);
											break;
									}

									if (image != null)
									{
										// The source rectangle has the same size as the
										// destination, so an image clipped by a small cell is
										// cropped from its top-left corner, not scaled.
										// PixelOffsetMode is set to None only for this call and
										// then put back.
										PixelOffsetMode oldMode = g.PixelOffsetMode;
										g.PixelOffsetMode = PixelOffsetMode.None;
										g.DrawImage(image, destRect, 0, 0, destRect.Width, destRect.Height, GraphicsUnit.Pixel);
										g.PixelOffsetMode = oldMode;
									}
									else
									{
										checkBoxRenderer.DrawCheckBox(g, destRect, checkBoxState);
									}
								}
							}
							else if (column.MasterDetailModeEnabled && column.MasterDetailComboOwnerDraw)
							{
								// The indicator rectangle is moved down by middleHeight to line up
								// with the text baseline that other cells use.
								if (MasterDetailComboOwnerDraw != null)
								{
									Rectangle indicatorRect = new Rectangle(cellPaddedRect.X, cellPaddedRect.Y + middleHeight, cellPaddedRect.Width, cellPaddedRect.Height);
									MasterDetailComboOwnerDraw(this, new DataGridMasterDetailComboOwnerDrawEventArgs(column, g, cellRect, cellPaddedRect, indicatorRect, GetCellValue(column.DisplayIndex, boundObject), color, backColor, brush, isSelected, index == focusedRow && columnBeingSelected == column));
								}
							}
							else if (currentOperation != DataGridOperation.CellEditing || columnBeingSelected != column || !isRowFocused)
							{
								string text = GetCellText(column, boundObject);
								Rectangle paddedCellRectWithoutVertMargin = new Rectangle(cellPaddedRect.X, cellPaddedRect.Y + middleHeight, cellPaddedRect.Width, cellPaddedRect.Height - middleHeight);

								// When verticalLineOffset is non-zero, a cell that starts above
								// ContentVerticalStart is filled and then drawn with
								// TextRendererEx. PreserveGraphicsClipping makes the draw keep to
								// the Graphics clip.
								if (verticalLineOffset != 0 && cellPaddedRect.Y < ContentVerticalStart)
								{
									g.FillRectangle(brush, paddedCellRectWithoutVertMargin);

									TextFormatFlags f = TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding;
									switch (column.ContentHorizontalAlign)
									{
										case HorizontalAlignment.Left:
											f |= TextFormatFlags.Default;
											break;
										case HorizontalAlignment.Center:
											f |= TextFormatFlags.HorizontalCenter;
											break;
										case HorizontalAlignment.Right:
											f |= TextFormatFlags.Right;
											break;
									}

									TextRendererEx.DrawText(g, text, font, paddedCellRectWithoutVertMargin, color, backColor, f);
								}
								else
								{
									bool isUnderlined = false;

									// DrawCellWithWinAPI paints the background itself when given a
									// SolidBrush. For any other brush, the area is filled first
									// and null is passed instead.
									SolidBrush b = brush as SolidBrush;
									if (b != null)
										DrawCellWithWinAPI(g, text, isUnderlined, paddedCellRectWithoutVertMargin, color, b, column.ContentHorizontalAlign, true, column.HighlightWords, Focused && isSelected | isRowFocused ? SelectedItemHighLightColor : HighLightColor);
									else
									{
										g.FillRectangle(brush, paddedCellRectWithoutVertMargin);
										DrawCellWithWinAPI(g, text, isUnderlined, paddedCellRectWithoutVertMargin, color, null, column.ContentHorizontalAlign, true, column.HighlightWords, Focused && isSelected | isRowFocused ? SelectedItemHighLightColor : HighLightColor);
									}
								}
							}
						}
						else if (column == cache.dummyColumn || column.IsSubItemColumn && column.Width == -1)
						{
							if (!isSelected && !isRowFocused && !expandedSubItem && index != SubItemsExpandedItemRow)
								g.FillRectangle(brush, new Rectangle(cellPaddedRect.X, cellPaddedRectY, cellPaddedRect.Width, cellPaddedRectHeight));
						}

						// Only the brush made from CellNeedBackgroundColor belongs to this method.
						// Shared and owner-supplied brushes are left alone.
						if (bleedingBrush)
							brush.Dispose();
					}
					// x moves on by the column's scaled width, not the stretched width used for
					// the last column.
					x += column.ScaledWidth;
				}

				// When columns auto-fit and every column has a fixed width, the area right of the
				// last column is cleared with the back color.
				x = rowBounds.X + (expandedSubItem ? cache.subItemsRight : cache.right);
				bool someNotFixedColumn = expandedSubItem ? cache.subItemsSomeNotFixedColumn : cache.someNotFixedColumn;
				if (automaticallyResizeColumnsToFit && !someNotFixedColumn)
					g.FillRectangle(NullabilityExtensions.EnsureNotNull<SolidBrush>(brushBackColor), x, y, rowBounds.Width - x, y + rowBounds.Height);

				// The bottom grid line runs across the painted span from left to left + w, on its
				// last pixel row.
				if (!isSelected && !isRowFocused && !expandedSubItem && index != SubItemsExpandedItemRow && gridStyle > GridStyleFormat.None)
				{
					if (gridDashStyle != DashStyle.Solid)
						g.FillRectangle(NullabilityExtensions.EnsureNotNull<SolidBrush>(brushBackColor), left + w, y + rowBounds.Height - 1, w, 1);

					g.DrawLine(NullabilityExtensions.EnsureNotNull<Pen>(penGrid), left, y + rowBounds.Height - 1, left + w, y + rowBounds.Height - 1);
				}

				if (currentOperation == DataGridOperation.Selecting)
					drawSelectingCheckBox(g, args.IsSelected, rowBounds, singlelineHorizontalMargin);
			}

			// While a row is swiped, the strip it uncovers is painted: left of it when it moved
			// right (X = 60 gives the strip 0 to 60), or right of it when it moved left. Painting
			// the left strip returns at once.
			if (currentOperation == DataGridOperation.RowSwiping || currentOperation == DataGridOperation.RowSwiped)
			{
				if (rowBounds.X > 0)
				{
					drawSwipedRowBackground(g, index, rowBounds, new Rectangle(0, rowBounds.Y, rowBounds.X, rowBounds.Height + 1));
					return;
				}

				if (rowBounds.X < 0)
					drawSwipedRowBackground(g, index, rowBounds, new Rectangle(rowBounds.Right, rowBounds.Y, -rowBounds.X, rowBounds.Height + 1));
			}
		}

		/// <summary>
		/// Holds the columns that overlap the painted span, for the main and the sub-item
		/// collections, with the pixel offsets where each visible run starts and ends. valid lets
		/// one instance serve many rows.
		/// </summary>
		protected class ColumnCache
		{
			public List<DataGridColumn> columns = new List<DataGridColumn>();
			public List<DataGridColumn> subItemsColumns = new List<DataGridColumn>();
			public int left;
			public int right;
			public int subItemsLeft;
			public int subItemsRight;
			public bool someNotFixedColumn;
			public bool subItemsSomeNotFixedColumn;
			public DataGridColumn dummyColumn;
			public bool valid;
		}

		/// <summary>
		/// A valid cache is returned untouched. Otherwise a column is kept when it overlaps [x, x +
		/// w), and the scan stops once the running offset reaches the right edge. For example,
		/// widths 100, 100, 100 with x = 150 and w = 100 keep columns 1 and 2, with left = 100 and
		/// right = 300.
		/// </summary>
		protected ColumnCache GetOrCreateColumnCache(ColumnCache cache, int x, int w, DataGridColumnCollection columns, DataGridColumnCollection subItemsColumns)
		{
			if (cache == null)
				cache = new ColumnCache();
			else if (cache.valid)
				return cache;

			int margin = 0;
			int colOffset = 0;
			int rightMargin = x + w;

			cache.left = int.MinValue;
			cache.subItemsLeft = int.MinValue;

			// Columns are collected only while the lists are empty. Otherwise the stored lists are
			// kept and only valid is set.
			if (!cache.columns.Any())
			{
				cache.columns = new List<DataGridColumn>();
				cache.subItemsColumns = new List<DataGridColumn>();

				// With a horizontal margin and at least one column, a fixed-width margin column is
				// put first in both lists, so the margin takes up space like a real column.
				if (singlelineHorizontalMargin > 0 && columns.Count > 0)
				{
					cache.dummyColumn = new DataGridColumn("dummy", "", singlelineHorizontalMargin)
						{ UseFixedWidth = true, UseBindingImages = true };

					cache.columns.Add(cache.dummyColumn);
					cache.subItemsColumns.Add(cache.dummyColumn);
				}

				foreach (DataGridColumn col in columns)
				{
					if (!col.UseFixedWidth)
						cache.someNotFixedColumn = true;

					// The >= test also keeps a column whose right edge lands exactly on x.
					if (colOffset + col.ScaledWidth >= x && colOffset < rightMargin)
					{
						if (cache.left == int.MinValue)
							cache.left = colOffset + margin;
						cache.columns.Add(col);
					}
					colOffset += col.ScaledWidth;
					cache.right = colOffset + margin;
					if (colOffset >= rightMargin)
						break;
				}

				// The sub-item pass starts from offset 0 again, with the same span as the main
				// columns.
				colOffset = 0;
				rightMargin = x + w;

				foreach (DataGridColumn col in subItemsColumns)
				{
					if (!col.UseFixedWidth)
						cache.subItemsSomeNotFixedColumn = true;

					if (colOffset + col.ScaledWidth >= x && colOffset < rightMargin)
					{
						if (cache.subItemsLeft == int.MinValue)
							cache.subItemsLeft = colOffset + margin;
						cache.subItemsColumns.Add(col);
					}
					colOffset += col.ScaledWidth;
					cache.subItemsRight = colOffset + margin;
					if (colOffset >= rightMargin)
						break;
				}
			}

			cache.valid = true;
			return cache;
		}

		/// <summary>
		/// Paints one row with selection ignored, using the control font, which is selected before
		/// and cleared after. Even indexes get the odd-row brush when odd-row coloring is on.
		/// </summary>
		public void DrawRowToGraphics(Graphics g, Rectangle clipRect, int index, int x, int y)
		{
			selectFont(g, Font);

			Rectangle rowBounds = new Rectangle(x, y, ContentWidth, GetRowHeight(index));
			drawRowToGraphics(g, clipRect, index, getBoundObject(index), rowBounds, x, y, ContentWidth, true, useOddItemBackColor && index % 2 == 0, null, -1);

			selectFont(g, null);
		}

		/// <summary>
		/// Returns a rectangle of the column in given row. This method returns a non-empty rectangle only for multiline columns.
		/// This method measures text for a column so it can be slow when called a lot of time at once.
		/// </summary>
		/// <param name="column">Column to get a rectangle for.</param>
		/// <param name="rowIndex">Index of a row.</param>
		/// <param name="rowBounds">Bounds of a given row.</param>
		/// <returns>A text rectangle of the column in given row. Empty if a given column is not a multiline column or no rows are visible.</returns>
		private Rectangle getMultilineCellBounds(DataGridColumn column, int rowIndex, Rectangle rowBounds, bool measureHeightOnly = false, Graphics graphics = null)
		{
			if (column.MultiLineContentPosition == null || VisibleRowsCount <= 0)
				return default;

			// Outside macOS, and when no sub-items are expanded, the row must lie in the visible
			// window plus one extra row. For example, scroll value 10 with 5 visible rows allows
			// 10 to 16, and anything else throws.
			if (!OperatingSystem.IsMacOS() && subItemsExpandedItemRow == -1)
			{
				if (rowIndex < vScrollBarCachedValue || rowIndex > vScrollBarCachedValue + VisibleRowsCount + 1)
				{
					throw new ArgumentException($"Value does not fall withing the expected range. RowIndex = {rowIndex}, VScrollBarCachedValue = {vScrollBarCachedValue}, VisibleRowsCount = {VisibleRowsCount}");
				}
			}

			Rectangle bounds = rowBounds;
			// left and right add up the widths already taken on this sub-row by left-aligned and
			// right-aligned columns. They go back to 0 when the sub-row ends.
			bounds.Width -= RightPadding;
			float right = 0;
			float left = 0;
			SizeF scaleFactor = ScaleUtils.GetScaleFactor(this);
			object dataSourceItem = getBoundObject(rowIndex);
			List<DataGridColumn> sourceColumns = column.IsSubItemColumn ? subItemsColumnsSortedForMultilineMode : columnsSortedForMultilineMode;

			for (int i = 0; i < sourceColumns.Count; i++)
			{
				DataGridColumn curColumn = sourceColumns[i];

				// Only columns on the same sub-row as the target column take part in the layout.
				if (curColumn.MultiLineContentPosition != null && curColumn.MultiLineContentPosition.RowIndex == column.MultiLineContentPosition.RowIndex)
				{
					// The order of the columns is important here.
					DataGridMultiLineContentPosition pos = curColumn.MultiLineContentPosition;
					RectangleF cellBounds;
					float width;
					int height;

					string text = string.Empty;
					if (!curColumn.UseBindingImages)
						text = GetCellText(curColumn, dataSourceItem);

					// Auto-size columns take the image size or the measured text width, capped to
					// the width still free. Fixed columns use their scaled Width and one line
					// height.
					if (pos.AutoSize)
					{
						if (curColumn.UseBindingImages)
						{
							var image = GetCellImage(curColumn, dataSourceItem, rowIndex);
							if (image == null)
							{
								width = 0;
								height = 0;
							}
							else
							{
								width = image.Width;
								height = image.Height;
							}
						}
						else
						{
							Font font;

							if (CellNeedFont != null)
							{
								DataGridCellNeedFontEventArgs args = new(rowIndex, curColumn, dataSourceItem, dataSourceItem == null ? Font : GetFontForBoundObject(getBoundObject(rowIndex)));
								CellNeedFont(this, args);
								font = args.Font;
							}
							else
							{
								font = dataSourceItem == null ? Font : GetFontForBoundObject(dataSourceItem);
							}

							if (dataSourceItem != null)
							{
								Graphics localGraphics = graphics ?? CommonPaintUtils.CreateGraphicsForMeasurement(this);
								// When only the height is wanted, or the text is empty, measuring
								// is skipped and the width is 0.
								int textWidthToDrawInDetailMode = measureHeightOnly || string.IsNullOrEmpty(text) ? 0 : TextRenderer.MeasureText(localGraphics, text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix).Width;
								int multilineRowHeight = ScaleUtils.Scale(scaleFactor, multilineLineHeight);
								int maxWidth = (int)(bounds.Width - (right + left));
								width = Math.Min(textWidthToDrawInDetailMode, maxWidth);
								// The height is capped to the room left below this sub-row. For
								// example, height 60, top margin 4, line height 20 and RowIndex 2
								// give min(20, 60 - (4 + 40)) = 16.
								height = Math.Min(multilineRowHeight, bounds.Height - (ScaleUtils.Scale(scaleFactor, pos.Margin.Top) + (ScaleUtils.Scale(scaleFactor, multilineLineHeight) * pos.RowIndex)));
								// The owner may replace the measured width, given the width still
								// free as maxWidth.
								if (CellNeedWidth != null && !measureHeightOnly)
								{
									DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e = new DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs(localGraphics, curColumn, dataSourceItem, maxWidth);
									e.PreferredWidth = (int)width;
									CellNeedWidth(this, e);
									width = e.PreferredWidth;
								}

								// A Graphics object is disposed only if it was created here. One
								// passed in by the caller is left open.
								if (graphics == null)
									localGraphics.Dispose();
							}
							else
							{
								width = 0;
								height = 0;
							}
						}
					}
					else
					{
						width = ScaleUtils.Scale(scaleFactor, (float)pos.Width);
						height = ScaleUtils.Scale(scaleFactor, multilineLineHeight);
					}

					// Left-aligned cells sit after the left margin and the widths already used on
					// the left. Right-aligned cells are placed back from the right edge by their
					// margin and the widths already used on the right.
					if ((pos.TextFlags & TextFormatFlags.Right) == 0)
					{
						cellBounds = new(bounds.X + (ScaleUtils.Scale(scaleFactor, (float)pos.Margin.Left) + left),
							bounds.Y + ScaleUtils.Scale(scaleFactor, pos.Margin.Top) + (ScaleUtils.Scale(scaleFactor, multilineLineHeight) * pos.RowIndex),
							width, height);
					}
					else
					{
						cellBounds = new(bounds.Right - ScaleUtils.Scale(scaleFactor, (float)pos.Margin.Right) - right - width,
							bounds.Y + ScaleUtils.Scale(scaleFactor, pos.Margin.Top) + (ScaleUtils.Scale(scaleFactor, multilineLineHeight) * pos.RowIndex),
							width, height);
					}

					// The last column of a sub-row takes all the width still free. For example,
					// width 300, left 100 and margins 4 and 4 leave 192. The totals then reset for
					// the next sub-row.
					if (i == sourceColumns.Count - 1 || pos.RowIndex < NullabilityExtensions.EnsureNotNull(sourceColumns[i + 1].MultiLineContentPosition).RowIndex)
					{
						float calculatedRemainingWidth = Math.Max(bounds.Width - (right + left) - (ScaleUtils.Scale(scaleFactor, (float)pos.Margin.Left) + ScaleUtils.Scale(scaleFactor, (float)pos.Margin.Right)), 0);
						if ((pos.TextFlags & TextFormatFlags.Right) != 0)
							cellBounds.X += cellBounds.Width - calculatedRemainingWidth;
						cellBounds.Width = calculatedRemainingWidth;
						right = 0;
						left = 0;
					}
					else if (width > 0)
					{
						if ((pos.TextFlags & TextFormatFlags.Right) == 0)
						{
							left += width + ScaleUtils.Scale(scaleFactor, (float)pos.Margin.Right);
						}
						else
						{
							right += width + ScaleUtils.Scale(scaleFactor, (float)pos.Margin.Left);
						}
					}

					// Columns after the target column never change its rectangle, so the loop
					// stops here.
					if (curColumn == column)
						return CommonUIUtils.ToRectangle(cellBounds);
				}
			}

			// Reached when the target column is not in the sorted list for its kind.
			return default;
		}
	}
}
