/*
 * Picks the startup color theme from the settings and installs it in ThemeManager. The ThemeStyle
 * key "file" loads a serialized theme from ThemePath, and any other key is looked up in
 * GetBuiltInTheme. Missing settings, a missing file, a failed load or an unknown key all fall back
 * to the branding default. LoadThemeFromFile reports load errors in a message box and returns null
 * instead of throwing.
 */
using System;
using System.IO;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;
using RenriVel.Utils;

namespace RenriVel.UI.Themes
{
	public class ThemeSettingsLoader : IThemeSettingsLoader
	{
		/// <summary>
		/// The ThemeStyle value meaning the theme comes from ThemePath rather than the built-in
		/// table.
		/// </summary>
		public static readonly string FileThemeType = "file";

		public void InitTheme()
		{
			if ( Program.Settings == null )
			{
				// With no settings, the default theme is used and nothing is written to the
				// registry.
				ThemeManager.Instance.SetActiveColorTheme( BrandingUtils.GetDefaultColorTheme() );
				return;
			}

			string key = Program.Settings.ThemeStyle;

			// The key is mirrored to the registry before it is resolved, so it is stored even when
			// it is unknown and the default ends up being used.
			RegistrySettings.SetValue( "ThemeStyle", key );

			IColorTheme theme = null;
			if ( key == FileThemeType )
			{
				string file = Program.Settings.ThemePath;
				// A missing file leaves theme null, which leads to the default below.
				if ( File.Exists( file ) )
					theme = LoadThemeFromFile( file );
			}
			else
			{
				theme = GetBuiltInTheme( key );
			}

			// Covers an unknown key, a missing file and a failed file load alike.
			if ( theme == null )
				theme = BrandingUtils.GetDefaultColorTheme();

			ThemeManager.Instance.SetActiveColorTheme( theme );
		}

		public static IColorTheme LoadThemeFromFile( string path, bool includeScreenshot = false )
		{
			if ( File.Exists( path ) )
			{
				IColorTheme customTheme = null;
				try
				{
					customTheme = SerializableColorTheme.LoadFromFile( path, includeScreenshot );
				}
				catch ( Exception x )
				{
					// The error is shown to the user and customTheme stays null, so InitTheme
					// falls back to the default.
					RenriVel.Common.UI.MessageBox.Show( string.Format( Resources.UI.Forms.ErrorOccurredWhenLoadingThemeFile, x.Message ), Resources.UI.Forms.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
				}

				return customTheme;
			}
			return null;
		}

		public static IColorTheme GetBuiltInTheme( string key )
		{
			// Keys match case-sensitively. "light" and "dark" return shared instances while other
			// keys create a new theme on every call; unknown keys, including "file", give null.
			switch ( key )
			{
				case "arctic": return ( new ArcticColorTheme() );
				case "mystic": return ( new MysticColorTheme() );
				case "pink": return ( new PinkColorTheme() );
				case "bordeaux": return (new BordeauxColorTheme() );
				case "light": return DefaultColorTheme.Instance;
				case "dark": return DarkColorTheme.Instance;
				case "bluelight": return ( new BlueLightColorTheme() );
				case "redeffect": return ( new RedEffectColorTheme() );
				case "aqua": return ( new AquaColorTheme() );
				case "industry": return ( new IndustryColorTheme() );
				case "yellow": return ( new YellowJacketColorTheme() );
				case "green": return ( new GreenColorTheme() );
				case "rose": return ( new RoseColorTheme() );
				case "viola": return ( new ViolaColorTheme() );
				case "signal": return ( new SignalColorTheme() );
				case "sorbet": return ( new SorbetColorTheme() );
				case "graphite": return ( new GraphiteColorTheme() );
				case "lagoon": return ( new LagoonColorTheme() );
				case "meadow": return ( new MeadowColorTheme() );
				case "nocturne": return ( new NocturneColorTheme() );
				case "pine": return ( new PineColorTheme() );
				case "porcelain": return ( new PorcelainColorTheme() );
				case "amethyst": return ( new AmethystColorTheme() );
				case "apricot": return ( new ApricotColorTheme() );
				case "cacao": return ( new CacaoColorTheme() );
				case "cobalt": return ( new CobaltColorTheme() );
				case "deepwater": return ( new DeepwaterColorTheme() );
				case "ember": return ( new EmberColorTheme() );
				case "glacier": return ( new GlacierColorTheme() );
				case "hc_black": return ( new HCBlackColorTheme() );
				case "hc_ivory": return ( new HCIvoryColorTheme() );
				case "hc_night": return ( new HCNightColorTheme() );
				case "hc_paper": return ( new HCPaperColorTheme() );
				case "linen": return ( new LinenColorTheme() );
				case "moss": return ( new MossColorTheme() );
				case "obsidian": return ( new ObsidianColorTheme() );
				case "pistachio": return ( new PistachioColorTheme() );
				case "velvet": return ( new VelvetColorTheme() );
				default: return null;
			}
		}
	}
}
