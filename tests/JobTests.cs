/*
 * Runs each helper job end to end through InstalledLayout and checks what it leaves behind: the
 * install and helper logs, the Settings in installation.json and the bytes of the shortcuts.
 * readSettings turns the Settings array into a name-to-value map, and the tests use it to find the
 * shortcut paths the install job recorded.
 */
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SybeNix.WebMvcSetupHelperSimple.Tests;

/// <summary>
/// Each job run as users run it: the built exe under mono, in a temporary installed layout.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Latin-1 maps every byte to one char, so any file decodes without loss and byte sequences can
    /// be searched as substrings.
    /// </summary>
    private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

    private static Dictionary<string, string?> readSettings(InstalledLayout layout)
    {
        // Each Settings entry needs Name and Value; ToDictionary throws on a repeated Name.
        return JObject.Parse(File.ReadAllText(layout.ConfigurationFile))["Settings"]!
            .ToDictionary(s => (string)s["Name"]!, s => (string?)s["Value"]);
    }

    [Fact]
    public void InstallRunsMsiexecThenCreatesAndRecordsBothShortcuts()
    {
        using var layout = new InstalledLayout();

        Assert.Equal(0, layout.Run("--install"));

        Assert.True(Directory.Exists(Path.Combine(layout.Root, "IIsExpress")));
        Assert.Contains("iisexpress_7_5_x86_de-DE.msi", File.ReadAllText(Path.Combine(layout.Root, "Logfiles", "webserver-install.log")));
        Assert.Contains("Finished configuring website.", File.ReadAllText(layout.HelperLog));
        var settings = readSettings(layout);
        Assert.Equal(Path.Combine(layout.Root, "Files", "Website"), settings["appPath"]);
        Assert.StartsWith(Path.Combine(layout.Home, "Desktop"), settings["shortcut1"]);
        Assert.StartsWith(Path.Combine(layout.Home, ".local", "share", "applications"), settings["shortcut2"]);
        foreach (string shortcut in new[] { settings["shortcut1"]!, settings["shortcut2"]! })
        {
            // ShellLink writes the target as single-byte text in LinkInfo (one byte per char for
            // an ASCII path) but the arguments as UTF-16 in StringData.
            string raw = Latin1.GetString(File.ReadAllBytes(shortcut));
            Assert.Contains(layout.Exe, raw);
            // "--openbrowser" is matched as its UTF-16LE bytes read through Latin-1, e.g. "-"
            // becomes "-\0".
            Assert.Contains(Latin1.GetString(Encoding.Unicode.GetBytes("--openbrowser")), raw);
        }
    }

    [Fact]
    public void UninstallRemovesTheRecordedShortcutsAndEndsWellWithoutInstallation()
    {
        using var layout = new InstalledLayout();
        Assert.Equal(0, layout.Run("--install"));
        var settings = readSettings(layout);
        Assert.True(File.Exists(settings["shortcut1"]) && File.Exists(settings["shortcut2"]));

        Assert.Equal(0, layout.Run("--uninstall"));

        Assert.False(File.Exists(settings["shortcut1"]));
        Assert.False(File.Exists(settings["shortcut2"]));

        // With the configuration file gone the uninstall job has no recorded shortcuts, yet it
        // must still exit with 0 and log its finish, giving two such lines in all.
        File.Delete(layout.ConfigurationFile);
        Assert.Equal(0, layout.Run("--uninstall"));
        Assert.Equal(2, Regex.Matches(File.ReadAllText(layout.HelperLog), "Finished removing shortcuts").Count);
    }

    [Fact]
    public void OpenBrowserStartsTheWebsiteAndWarmsUpTheGermanUrl()
    {
        using var layout = new InstalledLayout();
        try
        {
            // Under LANG de_DE.UTF-8 the helper runs with a German culture, so the warm-up URL
            // must carry culture=de.
            Assert.Equal(0, layout.Run("--openbrowser", "de_DE.UTF-8"));

            string log = File.ReadAllText(layout.HelperLog);
            // Program's exception handler logs a bare exception text, e.g. when the window's texts do not load.
            Assert.DoesNotMatch(@"\] System\.[\w.]*Exception", log);
            // The port pattern accepts 9000 to 9999 through 9\d{3} and 10000 to 14999 through
            // 1[0-4]\d{3}.
            Assert.Matches(@"Finished warming up URL 'http://localhost:(9\d{3}|1[0-4]\d{3})/\?culture=de&ui-culture=de'", log);
        }
        finally
        {
            // The website server outlives the helper, as it does when installed; end it here.
            Match pid = Regex.Match(File.Exists(layout.HelperLog) ? File.ReadAllText(layout.HelperLog) : "", @"Process ID is '(\d+)'");
            // Without a log or a logged process ID there is nothing to end.
            if (pid.Success)
            {
                Process.GetProcessById(int.Parse(pid.Groups[1].Value)).Kill();
            }
        }
    }
}
