/*
 * Picks German or English strings from the current UI culture and derives the culture tag sent to
 * the web application, defaulting to "en" when there is no supported match.
 */
using SybeNix.RuntimeBase.Code.Sys;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser;

internal static class LanguageHelper
{
	private static bool IsGerman => System.Globalization.CultureInfo.CurrentUICulture.Name.StartsWith("de");

	public static string CurrentWebCultureName => ProductLanguageTags.Match(System.Globalization.CultureInfo.CurrentUICulture.Name) ?? "en";

	public static string Get(string text, string de)
	{
		if (!IsGerman || String.IsNullOrEmpty(de))
		{
			return text;
		}
		return de;
	}
}
