/*
 * Tests two rules in-process: ProductLanguageTags.Match, which maps a language tag to a supported
 * product tag or null, and LanguageHelper.Get, which picks the German text only under a German UI
 * culture.
 */
using System.Globalization;
using SybeNix.RuntimeBase.Code.Sys;
using SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser;
using Xunit;

namespace SybeNix.WebMvcSetupHelperSimple.Tests;

public class RuleTests
{
    [Fact]
    public void ProductLanguageTagsMatchFindsTheSupportedTag()
    {
        Assert.Equal("de", ProductLanguageTags.Match("de"));
        // Input is trimmed and compared case-insensitively, and the result comes back in its
        // canonical casing.
        Assert.Equal("zh-Hans", ProductLanguageTags.Match(" ZH-hans "));
        // A bare "pt" maps to the Brazilian tag.
        Assert.Equal("pt-BR", ProductLanguageTags.Match("pt"));
        // zh, zh-CN, zh-SG and zh-Hans-CN all map to Simplified Chinese, but zh-TW gets null.
        Assert.Equal("zh-Hans", ProductLanguageTags.Match("zh"));
        Assert.Equal("zh-Hans", ProductLanguageTags.Match("zh-CN"));
        Assert.Equal("zh-Hans", ProductLanguageTags.Match("zh-SG"));
        Assert.Equal("zh-Hans", ProductLanguageTags.Match("zh-Hans-CN"));
        Assert.Null(ProductLanguageTags.Match("zh-TW"));
        // A region is dropped when its base language is supported, e.g. de-AT gives de.
        Assert.Equal("de", ProductLanguageTags.Match("de-AT"));
        Assert.Equal("en", ProductLanguageTags.Match("EN-gb"));
        Assert.Null(ProductLanguageTags.Match("sv-SE"));
        // Unsupported and blank tags give null.
        Assert.Null(ProductLanguageTags.Match(""));
        Assert.Null(ProductLanguageTags.Match("  "));
    }

    [Fact]
    public void LanguageHelperGetTakesGermanOnlyUnderGermanCulture()
    {
        // The UI culture is restored in finally so later tests on this thread see the culture they
        // started with.
        CultureInfo before = CultureInfo.CurrentUICulture;
        try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("Bitte warten", LanguageHelper.Get("Please wait", "Bitte warten"));
            // Empty German text falls back to English even under de-DE.
            Assert.Equal("Please wait", LanguageHelper.Get("Please wait", ""));

            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("Please wait", LanguageHelper.Get("Please wait", "Bitte warten"));
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = before;
        }
    }
}
