/*
 * Builds a fresh temporary folder for each instance, copies the helper's and the website's built
 * files into it from folders named in the test assembly's metadata, and runs the helper exe under
 * mono with its own HOME, LANG and PATH. Tests create it in a using statement, so each test gets
 * its own root and Dispose deletes it afterwards.
 */
using System.Diagnostics;
using System.Reflection;

namespace SybeNix.WebMvcSetupHelperSimple.Tests;

/// <summary>
/// A temporary folder laid out as the installed product, in which the built helper runs as a separate mono process.
/// </summary>
internal sealed class InstalledLayout : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps tests that run in parallel from sharing files; the "N" format
    /// gives 32 hex digits without hyphens.
    /// </summary>
    public string Root { get; } = Path.Combine(Path.GetTempPath(), "websetup-" + Guid.NewGuid().ToString("N"));

    public string Home => Path.Combine(Root, "home");

    /// <summary>
    /// This is where QuickLogger writes when IsParentLogFilesFolder is true: ..\Logfiles from the
    /// exe's folder is Root/Logfiles, and the file is named after the exe.
    /// </summary>
    public string HelperLog => Path.Combine(Root, "Logfiles", "calvovel-websetup-helper-simple.log");

    public string ConfigurationFile => Path.Combine(Root, "Configuration", "installation.json");

    public string Exe => Path.Combine(Root, "calvovel-websetup-helper-simple", "calvovel-websetup-helper-simple.exe");

    public InstalledLayout()
    {
        copy(metadata("HelperBin"), Path.GetDirectoryName(Exe)!);
        copy(metadata("WebsiteBin"), Path.Combine(Root, "Files", "Website"));
        // The install test looks for this file name in webserver-install.log.
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(Exe)!, "iisexpress_7_5_x86_de-DE.msi"), "package");
        Directory.CreateDirectory(Home);
    }

    /// <summary>
    /// Run the helper with one argument and return its exit code.
    /// </summary>
    public int Run(string argument, string lang = "C.UTF-8")
    {
        var psi = new ProcessStartInfo("mono", $"\"{Exe}\" {argument}") { UseShellExecute = false };
        // With HOME inside Root, the desktop and applications folders the helper uses fall under
        // Home, which the install test checks.
        psi.EnvironmentVariables["HOME"] = Home;
        psi.EnvironmentVariables["LANG"] = lang;
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        // The Stubs folder comes first on PATH, so programs found there win over any of the same
        // name later on PATH.
        psi.EnvironmentVariables["PATH"] = metadata("Stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
        using var process = Process.Start(psi)!;
        // After 120 seconds the helper is killed and the test fails, so a hung helper cannot block
        // the run.
        if (!process.WaitForExit(120000))
        {
            process.Kill();
            throw new TimeoutException($"helper {argument} did not end");
        }
        return process.ExitCode;
    }

    public void Dispose()
    {
        Directory.Delete(Root, true);
    }

    private static string metadata(string key)
    {
        // Single throws if the key is missing or repeated; backslashes become the platform
        // separator, so metadata written with Windows separators still resolves on Linux.
        return Path.GetFullPath(typeof(InstalledLayout).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value!
            .Replace('\\', Path.DirectorySeparatorChar));
    }

    private static void copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        // Only top-level files are copied; File.Copy without overwrite would throw on an existing
        // file, which cannot happen in a new root.
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
    }
}
