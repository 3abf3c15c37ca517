/*
 * Shows image cards in one row, since each item gets its own column. The control's height is
 * therefore set to one scaled card height plus vertical padding, recomputed after load (outside
 * design mode) and after each scaling.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Collections;
using RenriVel.UI;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls
{
    public class ControlMigrationList : ControlItemCardsWithImage
    {
        /// <summary>
        /// The default values here match the constructor's values, so the designer does not
        /// serialize them; keep both in sync.
        /// </summary>
        [DefaultValue(typeof(Size), "120, 120")]
        public override Size CardSize
        {
            get => base.CardSize;
            set => base.CardSize = value;
        }

        [DefaultValue(false)]
        public override bool DrawRoundImage
        {
            get => base.DrawRoundImage;
            set => base.DrawRoundImage = value;
        }

        public ControlMigrationList()
        {
            CardSize = new Size(120, 120);
            DrawRoundImage = false;
            SetItemList(new BindableList<ImageWithTag>());
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!UIUtils.DesignMode) {
                setHeight();
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // Re-run so the height follows the new scale factor.
            setHeight();
        }

        private void setHeight()
        {
            // +2 pro kazdou kartu kvuli marginu
            Height = ScaleUtils.Scale(this, CardSize.Height) + Padding.Vertical + 2;
        }

        protected override int GetColumnsCount(int width)
        {
            // The width is ignored; with three items there are three columns, giving a single row.
            return ItemsCount;
        }
    }
}
