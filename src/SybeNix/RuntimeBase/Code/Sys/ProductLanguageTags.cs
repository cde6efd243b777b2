/*
 * Maps a free-form language or culture name onto one of a fixed set of supported product language
 * tags. It tries an exact match first, then the Portuguese and Chinese special cases, then the
 * base language, and returns null when nothing fits.
 */
namespace SybeNix.RuntimeBase.Code.Sys;

internal static class ProductLanguageTags
{
	internal static readonly (string, string)[] ProductCultures =
	[
		("en", "en-US"),
		("de", "de-DE"),
		("es", "es-ES"),
		("ja", "ja-JP"),
		("fr", "fr-FR"),
		("it", "it-IT"),
		("pl", "pl-PL"),
		("pt-BR", "pt-BR"),
		("zh-Hans", "zh-CN")
	];

	public static IReadOnlyList<string> SupportedLanguageTags { get; } = Array.AsReadOnly(ProductCultures.Select(item => item.Item1).ToArray());

	internal static string Match(string language)
	{
		if (String.IsNullOrWhiteSpace(language))
		{
			return null;
		}

		string tag = language.Trim();
		string match = SupportedLanguageTags.FirstOrDefault(item => item.Equals(tag, StringComparison.OrdinalIgnoreCase));
		if (match is not null)
		{
			return match;
		}

		if (tag.Equals("pt", StringComparison.OrdinalIgnoreCase))
		{
			return "pt-BR";
		}

		if (tag.Equals("zh", StringComparison.OrdinalIgnoreCase) || tag.Equals("zh-CN", StringComparison.OrdinalIgnoreCase) || tag.Equals("zh-SG", StringComparison.OrdinalIgnoreCase) || tag.StartsWith("zh-Hans-", StringComparison.OrdinalIgnoreCase))
		{
			return "zh-Hans";
		}

		// Split with a limit of 2 keeps only the part before the first hyphen, e.g. "de-AT" gives
		// "de", which then matches the "de" entry.
		string baseLanguage = tag.Split(new[] { '-' }, 2)[0];

		return SupportedLanguageTags.FirstOrDefault(item => item.Equals(baseLanguage, StringComparison.OrdinalIgnoreCase));
	}
}
