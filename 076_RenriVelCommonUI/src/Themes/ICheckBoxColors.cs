/*
 * Full colour table for a themed checkbox: three check states, checked, unchecked and
 * indeterminate, each in four interaction states, normal, pressed, hover and disabled. That gives
 * twelve entries, and a second set of twelve with the Override suffix repeats the same grid entry
 * for entry, so the interface has twenty-four getters. Every entry is an ICheckBoxStateColors,
 * whose background, border and checkmark colours are settable. Callers can therefore change a
 * state's colours through the returned object even though the getters here are read-only.
 */
using System.ComponentModel;

namespace RenriVel.Common.UI.Themes
{
    public interface ICheckBoxColors
    {
        /// <summary>
        /// Checked entries; the unchecked and indeterminate blocks below keep the same order:
        /// plain, pressed, hover, disabled.
        /// </summary>
        [Description("Colors of a checked checkbox")]
        ICheckBoxStateColors CheckedColors { get; }

        [Description("Colors of a checked checkbox when pressed")]
        ICheckBoxStateColors CheckedPressedColors { get; }

        [Description("Colors of a hovered checked checkbox")]
        ICheckBoxStateColors CheckedHoverColors { get; }

        [Description("Colors of a disabled checked checkbox")]
        ICheckBoxStateColors CheckedDisabledColors { get; }

        [Description("Colors of an unchecked checkbox")]
        ICheckBoxStateColors UncheckedColors { get; }

        [Description("Colors of an unchecked checkbox when pressed")]
        ICheckBoxStateColors UncheckedPressedColors { get; }

        [Description("Colors of a hovered unchecked checkbox")]
        ICheckBoxStateColors UncheckedHoverColors { get; }

        [Description("Colors of a disabled unchecked checkbox")]
        ICheckBoxStateColors UncheckedDisabledColors { get; }

        /// <summary>
        /// Indeterminate entries cover the third check state, beside checked and unchecked.
        /// </summary>
        [Description("Colors of an indeterminate checkbox")]
        ICheckBoxStateColors IndeterminateColors { get; }

        [Description("Colors of an indeterminate checkbox when pressed")]
        ICheckBoxStateColors IndeterminatePressedColors { get; }

        [Description("Colors of a hovered indeterminate checkbox")]
        ICheckBoxStateColors IndeterminateHoverColors { get; }

        [Description("Colors of a disabled indeterminate checkbox")]
        ICheckBoxStateColors IndeterminateDisabledColors { get; }

        /// <summary>
        /// Override block: the same twelve combinations as above, in the same order, each as a
        /// separate property.
        /// </summary>
        [Description("Colors of a checked checkbox override")]
        ICheckBoxStateColors CheckedOverrideColors { get; }

        [Description("Colors of a checked checkbox when pressed override")]
        ICheckBoxStateColors CheckedPressedOverrideColors { get; }

        [Description("Colors of a hovered checked checkbox override")]
        ICheckBoxStateColors CheckedHoverOverrideColors { get; }

        [Description("Colors of a disabled checked checkbox override")]
        ICheckBoxStateColors CheckedDisabledOverrideColors { get; }

        [Description("Colors of an unchecked checkbox override")]
        ICheckBoxStateColors UncheckedOverrideColors { get; }

        [Description("Colors of an unchecked checkbox when pressed override")]
        ICheckBoxStateColors UncheckedPressedOverrideColors { get; }

        [Description("Colors of a hovered unchecked checkbox override")]
        ICheckBoxStateColors UncheckedHoverOverrideColors { get; }

        [Description("Colors of a disabled unchecked checkbox override")]
        ICheckBoxStateColors UncheckedDisabledOverrideColors { get; }

        [Description("Colors of an indeterminate checkbox override")]
        ICheckBoxStateColors IndeterminateOverrideColors { get; }

        [Description("Colors of an indeterminate checkbox when pressed override")]
        ICheckBoxStateColors IndeterminatePressedOverrideColors { get; }

        [Description("Colors of a hovered indeterminate checkbox override")]
        ICheckBoxStateColors IndeterminateHoverOverrideColors { get; }

        [Description("Colors of a disabled indeterminate checkbox override")]
        ICheckBoxStateColors IndeterminateDisabledOverrideColors { get; }
    }
}
