/*
 * Supplies the catalogue of built-in themes and converts reply-button colors to the
 * IContextualRepliesColors interface. GetBuiltInThemes copies the branding default themes into a
 * new list, then appends a fixed set of themes. Each appended theme has a localized display name,
 * a type key, a screenshot resource and a category. ToRepliesColors flattens the normal and hover
 * color sets of a ContextualReplyButtonColors into a private immutable implementation of the
 * interface.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.ThemeEditor;
using RenriVel.UI.AI;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// Stateless helpers; nothing here is cached, so each call builds fresh results.
    /// </summary>
    public static class ThemeUtils
    {
        /// <summary>
        /// Each call returns a new list, so callers may add or remove entries without touching
        /// BrandingUtils.DefaultThemes; the theme objects taken from it are the same instances.
        /// Order is the branding defaults first, then the themes below in the order written: 37
        /// appended in total, as 1 Defaults, 8 Light, 12 Dark, 4 HighContrast and 12 Classic.
        /// </summary>
        public static IList<UITheme> GetBuiltInThemes()
        {
            // Copying first places the branding defaults at the head of the list, before every
            // appended theme.
            var builtInThemes = BrandingUtils.DefaultThemes.ToList();

            // The second argument becomes UITheme.Type, the key string for the theme, while the
            // first is the display name. This is the only appended theme in
            // UIThemeCategory.Defaults.
            builtInThemes.Add(new UITheme(Resources.UI.Forms.DarkTheme, "dark", Properties.Resources.screen_dark, UIThemeCategory.Defaults));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.SorbetTheme, "sorbet", Properties.Resources.screen_sorbet, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.LagoonTheme, "lagoon", Properties.Resources.screen_lagoon, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.MeadowTheme, "meadow", Properties.Resources.screen_meadow, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.PorcelainTheme, "porcelain", Properties.Resources.screen_porcelain, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.ApricotTheme, "apricot", Properties.Resources.screen_apricot, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.GlacierTheme, "glacier", Properties.Resources.screen_glacier, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.LinenTheme, "linen", Properties.Resources.screen_linen, UIThemeCategory.Light));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.PistachioTheme, "pistachio", Properties.Resources.screen_pistachio, UIThemeCategory.Light));
            // From here to velvet, all twelve appended themes are in the Dark category.
            builtInThemes.Add(new UITheme(Resources.UI.Forms.SignalTheme, "signal", Properties.Resources.screen_signal, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.GraphiteTheme, "graphite", Properties.Resources.screen_graphite, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.NocturneTheme, "nocturne", Properties.Resources.screen_nocturne, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.PineTheme, "pine", Properties.Resources.screen_pine, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.AmethystTheme, "amethyst", Properties.Resources.screen_amethyst, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.CacaoTheme, "cacao", Properties.Resources.screen_cacao, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.CobaltTheme, "cobalt", Properties.Resources.screen_cobalt, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.DeepwaterTheme, "deepwater", Properties.Resources.screen_deepwater, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.EmberTheme, "ember", Properties.Resources.screen_ember, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.MossTheme, "moss", Properties.Resources.screen_moss, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.ObsidianTheme, "obsidian", Properties.Resources.screen_obsidian, UIThemeCategory.Dark));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.VelvetTheme, "velvet", Properties.Resources.screen_velvet, UIThemeCategory.Dark));
            // The high-contrast keys use underscores, such as "hc_black", and match their
            // screenshot resource names.
            builtInThemes.Add(new UITheme(Resources.UI.Forms.HCBlackTheme, "hc_black", Properties.Resources.screen_hc_black, UIThemeCategory.HighContrast));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.HCIvoryTheme, "hc_ivory", Properties.Resources.screen_hc_ivory, UIThemeCategory.HighContrast));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.HCNightTheme, "hc_night", Properties.Resources.screen_hc_night, UIThemeCategory.HighContrast));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.HCPaperTheme, "hc_paper", Properties.Resources.screen_hc_paper, UIThemeCategory.HighContrast));
            // The Classic themes follow; the first four take display names from resources without
            // the Theme suffix.
            builtInThemes.Add(new UITheme(Resources.UI.Forms.Arctic, "arctic", Properties.Resources.screen_arctic, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.Mystic, "mystic", Properties.Resources.screen_mystic, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.Pink, "pink", Properties.Resources.screen_pink, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.Bordeaux, "bordeaux", Properties.Resources.screen_bordeaux, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.RedEffectTheme, "redeffect", Properties.Resources.screen_redeffect, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.BlueLightTheme, "bluelight", Properties.Resources.screen_bluelight, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.AquaTheme, "aqua", Properties.Resources.screen_aqua, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.IndustryTheme, "industry", Properties.Resources.screen_industry, UIThemeCategory.Classic));
            // The key "yellow" differs from its screenshot name screen_yellow_jacket, so the key
            // cannot be derived from the resource name.
            builtInThemes.Add(new UITheme(Resources.UI.Forms.YellowJacketTheme, "yellow", Properties.Resources.screen_yellow_jacket, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.GreenTheme, "green", Properties.Resources.screen_green, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.RoseTheme, "rose", Properties.Resources.screen_rose, UIThemeCategory.Classic));
            builtInThemes.Add(new UITheme(Resources.UI.Forms.ViolaTheme, "viola", Properties.Resources.screen_viola, UIThemeCategory.Classic));

            return builtInThemes;
        }

        /// <summary>
        /// Immutable holder: each property is get-only and is set once in the constructor. Being
        /// private, it is created only through ToRepliesColors.
        /// </summary>
        private class ContextualRepliesColors : IContextualRepliesColors
        {
            /// <summary>
            /// Argument order is the normal background, text and border, then the same three for
            /// hover; swapping any two swaps the painted colors.
            /// </summary>
            public ContextualRepliesColors(Color backgroundColor, Color textColor, Color borderColor, Color hoverBackgroundColor, Color hoverTextColor, Color hoverBorderColor)
            {
                ButtonBackground = backgroundColor;
                ButtonForeground = textColor;
                ButtonBorder = borderColor;
                ButtonHoverBackground = hoverBackgroundColor;
                ButtonHoverForeground = hoverTextColor;
                ButtonHoverBorder = hoverBorderColor;
            }

            public Color ButtonBackground { get; }
            public Color ButtonForeground { get; }
            public Color ButtonBorder { get; }
            public Color ButtonHoverBackground { get; }
            public Color ButtonHoverForeground { get; }
            public Color ButtonHoverBorder { get; }
        }

        /// <summary>
        /// Extension method that reads the Normal and Hover color sets and passes their background,
        /// foreground and border values in constructor order. The six Color values, which are
        /// structs, are copied at call time, so later changes to the source do not reach the
        /// result.
        /// </summary>
        public static IContextualRepliesColors ToRepliesColors(this ContextualReplyButtonColors colors)
        {
            return new ContextualRepliesColors(
                colors.Normal.Background,
                colors.Normal.Foreground,
                colors.Normal.Border,
                colors.Hover.Background,
                colors.Hover.Foreground,
                colors.Hover.Border
            );
        }
    }
}
