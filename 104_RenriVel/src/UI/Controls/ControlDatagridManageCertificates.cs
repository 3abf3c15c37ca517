/*
 * Shows certificates in a grid grouped by certificate type, with each row laid out over several
 * lines: name, e-mail addresses, validity range, and six small icons. The icons show upload and
 * verification status on two key services, and whether the key can encrypt or sign. The
 * constructor sets the grid options, hooks event handlers for text, color, font, tooltip and group
 * title, and then builds the columns. Most columns bind directly to UICertificate properties. The
 * validity text comes from OnCellNeedText, and the icon images come from SetDataGridImages, which
 * runs again whenever the control is rescaled. Columns are matched by their name strings
 * throughout.
 */
namespace RenriVel.UI.Controls;

using System.Drawing;

using RenriVel.Abstractions.UI.Security;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using static RenriVel.MultiResImageResources;
using RenriVel.Resources.UI;
using RenriVel.Security.CertificateStorage.Keybook;
using RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg;
using RenriVel.Utils;

using Drawing = System.Drawing;
using Strings = Resources.Security_base;

/// <summary>
/// Control grid for software certificates management.
/// </summary>
public class ControlDatagridManageCertificates : ControlDataGrid
{
	/// <summary>
	/// These names link the columns built in SetColumns to the cases in the tooltip handler and in
	/// SetDataGridImages, so a renamed column must change in all three places or it silently loses
	/// its tooltip or icon.
	/// </summary>
	private const string KeybookUploadedOnlyColumnName = "keybookUploadedOnly";
	private const string KeybookUploadedVerifiedColumnName = "keybookUploadedVerified";
	private const string OpenPGPOrgUploadedOnlyColumnName = "openPGPOrgUploadedOnly";
	private const string OpenPGPOrgUploadedVerifiedColumnName = "openPGPOrgUploadedVerified";
	private const string EncryptedColumnName = "encrypt";
	private const string SignedColumnName = "sign";

	/// <summary>
	/// Initializes a new instance of the <see cref="ControlDatagridManageCertificates" />
	/// class.
	/// </summary>
	public ControlDatagridManageCertificates()
	{
		this.AllowGroupHeaderSelection = false;
		this.AutomaticallyResizeColumnsToFit = true;
		this.FullRowSelect = true;
		this.GridStyle = GridStyleFormat.None;
		// Rows are grouped by CertificateType, which OnNeedGroupTitle relies on when it titles
		// each group from its first item.
		this.SetGroupBinding<UICertificate>(item => item.CertificateType);
		this.HandleGroupsAutomatically = true;
		this.MultiLine = true;
		this.ShowColumnHeader = false;
		this.UseGroups = true;
		// Handlers are attached before SetColumns runs, so they are already in place when the
		// columns and images are set up.
		this.CellNeedText += this.OnCellNeedText;
		this.CellNeedForegroundColor += this.OnCellNeedForegroundColor;
		this.NeedGroupTitle += this.OnNeedGroupTitle;
		this.CellNeedFont += this.OnCellNeedFont;
		this.CellNeedToolTip += this.ControlDatagridManageCertificates_CellNeedToolTip;
		this.NoItemsText = Controls_base.DatagridManageCertificatesNoItems;
		this.ContentTooltipMode = ToolTipMode.ForLongTextsOnly;
		this.SetColumns();
	}

	private void SetColumns()
	{
		// BeginUpdate and EndUpdate bracket all column additions and the image setup so they are
		// applied as one batch.
		this.BeginUpdate();

		DataGridColumn column = new DataGridColumn("name", string.Empty, 250)
		{
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				0,
				1,
				250,
				new Padding(6, 6, 10, 0),
				true,
				this.ForeColor,
				TextFormatFlags.WordBreak),
			ShowSortArrow = false
		};
		// The name column shows CName; the emails column below shows SubjectEmails.
		column.SetBinding<UICertificate>(item => item.CName, null);
		this.Columns.Add(column);

		column = new DataGridColumn("emails", string.Empty, 200)
		{
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				0,
				300,
				new Padding(6, 4, 10, 0),
				false,
				this.ForeColor,
				TextFormatFlags.WordBreak),
			ShowSortArrow = false
		};
		column.SetBinding<UICertificate>(item => item.SubjectEmails, null);
		this.Columns.Add(column);

		// This column has no SetBinding and uses UseCustomBinding, so its text comes only from
		// OnCellNeedText, which formats the dates through this column.
		column = new DataGridColumn("validity", string.Empty, 200)
		{
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				0,
				2,
				0,
				new Padding(22, 10, 6, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine),
			UseCustomBinding = true,
			ShowSortArrow = false,
			DateTimeFormat = "d"
		};

		this.Columns.Add(column);

		// Keybook cert upload status (uploaded + verified)
		column = new DataGridColumn(KeybookUploadedOnlyColumnName, string.Empty, 24)
		{
			DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentHorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center,
			AllowSelection = false,
			UseFixedWidth = true,
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				-1,
				24,
				new Padding(6, 4, 10, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine)
		};
		this.Columns.Add(column);

		column = new DataGridColumn(KeybookUploadedVerifiedColumnName, string.Empty, 24)
		{
			DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentHorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center,
			AllowSelection = false,
			UseFixedWidth = true,
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				-2,
				24,
				new Padding(6, 4, 10, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine)
		};
		this.Columns.Add(column);

		column = new DataGridColumn(OpenPGPOrgUploadedOnlyColumnName, string.Empty, 24)
		{
			DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentHorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center,
			AllowSelection = false,
			UseFixedWidth = true,
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				-3,
				24,
				new Padding(6, 4, 10, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine)
		};
		this.Columns.Add(column);

		column = new DataGridColumn(OpenPGPOrgUploadedVerifiedColumnName, string.Empty, 24)
		{
			DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentHorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center,
			AllowSelection = false,
			UseFixedWidth = true,
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				-4,
				24,
				new Padding(6, 4, 10, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine)
		};
		this.Columns.Add(column);

		column = new DataGridColumn(EncryptedColumnName, string.Empty, 24)
		{
			DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentHorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center,
			AllowSelection = false,
			UseFixedWidth = true,
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				-5,
				24,
				new Padding(6, 4, 10, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine)
		};
		this.Columns.Add(column);

		column = new DataGridColumn(SignedColumnName, string.Empty, 24)
		{
			DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentHorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center,
			AllowSelection = false,
			UseFixedWidth = true,
			MultiLineContentPosition = new DataGridMultiLineContentPosition(
				1,
				-6,
				24,
				new Padding(6, 4, 10, 0),
				true,
				SystemColors.ControlText,
				TextFormatFlags.SingleLine)
		};
		this.Columns.Add(column);

		// Runs after every column is added, because it finds the icon columns by name in the
		// Columns collection.
		this.SetDataGridImages();

		this.EndUpdate();
	}

	/// <inheritdoc cref="Control.ScaleControl" />
	protected override void ScaleControl(Drawing.SizeF factor, BoundsSpecified specified)
	{
		// The icon size is scaled from 16x16 for this control, so images are rebuilt after
		// scaling, and the grid style is then reapplied from settings.
		base.ScaleControl(factor, specified);
		this.SetDataGridImages();
		UIUtils.SetDataGridStyleFromSettings(this);
	}

	private void OnCellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
	{
		// Only the validity column gets text here; for any other column, or a bound object that is
		// not a UICertificate, e.Value is left as the grid supplied it.
		if (e.BoundObject is UICertificate certificate)
		{
			if (e.Column?.Name == "validity")
			{
				// A ValidTo of DateTime.MaxValue is treated as having no end date, so only the
				// start date is shown, using the one-argument resource format; otherwise both
				// dates are filled into the from-to format.
				if (certificate.ValidTo == DateTime.MaxValue)
				{
					e.Value = string.Format(
						Forms.FormManageCertificatesCertificateValidFromOnly,
						this.GetDateTimeCellText(e.Column, certificate.ValidFrom));
				}
				else
				{
					e.Value = string.Format(
						Forms.FormManageCertificatesCertificateValidFromTo,
						this.GetDateTimeCellText(e.Column, certificate.ValidFrom),
						this.GetDateTimeCellText(e.Column, certificate.ValidTo));
				}
			}
		}
	}

	/// <summary>
	/// The name column takes the active theme's first-line color and every other column takes the
	/// second-line color, so the heading line stands out from the detail lines.
	/// </summary>
	private void OnCellNeedForegroundColor(object? sender, DataGridCellNeedColorEventArgs e)
		=> e.Color =
			e.Column?.Name == "name"
				? ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineFirstLineColor
				: ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineSecondLineColor;

	/// <summary>
	/// Because groups are built from CertificateType, the first item's type is the title for the
	/// whole group; the cast assumes every group has at least one item and holds UICertificate
	/// objects.
	/// </summary>
	private void OnNeedGroupTitle(object? sender, DataGridNeedGroupTitleEventArgs e)
		=> e.Text = ((UICertificate)e.Group[0].EnsureNotNull()).CertificateType;

	/// <summary>
	/// Each icon column gets its own tooltip. Upload and verification tooltips name the service's
	/// ProviderName, the encrypt and sign columns use fixed strings, and the text columns get an
	/// empty string.
	/// </summary>
	private void ControlDatagridManageCertificates_CellNeedToolTip(object? sender, DataGridNeedToolTipEventArgs e)
		=> e.Text = e.Column.Name switch
		{
			KeybookUploadedOnlyColumnName => string.Format(Strings.ManageCertificatesUploadedToTooltip, KeybookCertificateStorageServiceBase.ProviderName),
			KeybookUploadedVerifiedColumnName => string.Format(Strings.ManageCertificatesVerifiedInTooltip, KeybookCertificateStorageServiceBase.ProviderName),
			OpenPGPOrgUploadedOnlyColumnName => string.Format(Strings.ManageCertificatesUploadedToTooltip, OpenPGPOrgServiceBase.ProviderName),
			OpenPGPOrgUploadedVerifiedColumnName => string.Format(Strings.ManageCertificatesVerifiedInTooltip, OpenPGPOrgServiceBase.ProviderName),
			EncryptedColumnName => Strings.IsEncryptionKey,
			SignedColumnName => Strings.IsSigningKey,
			_ => string.Empty,
		};

	private void OnCellNeedFont(object? sender, DataGridCellNeedFontEventArgs e)
	{
		// The name column is drawn 10% larger than the control font and all other columns 10%
		// smaller; for example, a 9-point font gives 9.9 points for names and 8.1 points
		// elsewhere.
		Drawing.Font font = this.Font;
		e.Font = e.Column.Name == "name"
			? FontCache.CreateFont(font.Name, font.SizeInPoints * 1.1f)
			: FontCache.CreateFont(font.Name, font.SizeInPoints * 0.9f);
	}

	private void SetDataGridImages()
	{
		// The encrypt and sign icons are recolored to the theme's second-line color so they match
		// the detail text beneath the name.
		Color secondLevelTextColor = ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineSecondLineColor;
		// Scales the 16x16 base to the control's current scale, so a 150% factor would give 24x24.
		Size imageSize = ScaleUtils.Scale(this, new Size(16, 16));

		List<DataGridColumn> columns = [.. this.Columns];
		columns.AddRange(this.Columns);

		// Columns not named in the switch, namely name, emails and validity, get no image binding.
		foreach (DataGridColumn column in columns)
		{
			switch (column.Name)
			{
				case EncryptedColumnName:
					{
						// Each image is bound to a boolean property of UICertificate, and the icon
						// shows according to that property's value for the row.
						Image image = Encrypt.GetSuitableImageForSizeRecolored(null, imageSize, Color.Black, secondLevelTextColor);
						column.SetBindingImage<UICertificate>(
							item => item.CanEncrypt,
							image);
					}

					break;
				case SignedColumnName:
					{
						Image image = Sign.GetSuitableImageForSizeRecolored(null, imageSize, Color.Black, secondLevelTextColor);
						column.SetBindingImage<UICertificate>(
							item => item.CanSign,
							image);
					}

					break;
				case KeybookUploadedOnlyColumnName:
					{
						// The same key service icon is used for both Keybook states: it is tinted
						// red for "uploaded only" and green for "uploaded and verified", so the
						// two columns differ by color alone.
						Image image = Keybook.GetSuitableImageForSize(imageSize, false);
						column.SetBindingImage<UICertificate>(
							item => item.KeybookUploadedOnly,
							image.MakeRedImage());
					}

					break;
				case KeybookUploadedVerifiedColumnName:
					{
						Image image = Keybook.GetSuitableImageForSize(imageSize, false);
						column.SetBindingImage<UICertificate>(
							item => item.KeybookUploadedVerified,
							image.MakeGreenImage());
					}

					break;
				case OpenPGPOrgUploadedOnlyColumnName:
					{
						// The openpgp.org columns follow the same pattern, red for uploaded only
						// and green for verified.
						Image image = KeysOpenPGPOrg.GetSuitableImageForSize(imageSize, false);
						column.SetBindingImage<UICertificate>(
							item => item.OpenPGPOrgUploadedOnly,
							image.MakeRedImage());
					}

					break;
				case OpenPGPOrgUploadedVerifiedColumnName:
					{
						Image image = KeysOpenPGPOrg.GetSuitableImageForSize(imageSize, false);
						column.SetBindingImage<UICertificate>(
							item => item.OpenPGPOrgUploadedVerified,
							image.MakeGreenImage());
					}

					break;
			}
		}
	}
}
