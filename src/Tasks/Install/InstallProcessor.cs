/*
 * Installs the bundled web server and registers the website. Process first runs msiexec on the MSI
 * shipped next to the executable and waits for it to finish. It then creates a desktop and a
 * start-menu shortcut that relaunch this helper with --openbrowser, and stores the website folder
 * and both shortcut paths in the installed configuration. All paths are built relative to the
 * executing assembly's folder. Each step logs and swallows its own errors, so a failed install
 * does not stop registration.
 */
using System.Diagnostics;
using System.Reflection;
using SybeNix.WebMvcSetupHelperSimple.App;
using SybeNix.WebMvcSetupHelperSimple.Helper.InstalledConfiguration;
using SybeNixSetupHelperLibrary.Helper;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.Install;

/// <summary>
/// The install process.
/// </summary>
internal static class InstallProcessor
{
    /// <summary>
    /// Log file for MSI setups.
    /// </summary>
    private static string MsiLogFilePathInstall
    {
        get
        {
            // With the helper at C:\X\Helper\app.exe this gives
            // C:\X\Logfiles\webserver-install.log; the folder is created on every read.
            string fp = Path.GetFullPath(Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                @"..\Logfiles"),
                "webserver-install.log"));
            Directory.CreateDirectory(Path.GetDirectoryName(fp) ?? string.Empty);
            return fp;
        }
    }

    // -----------------------------------------------------------------

    /// <summary>
    /// Installation path of the .msi.
    /// </summary>
    public static string MsiTargetFolderPath
    {
        get
        {
            // For C:\X\Helper\app.exe this is C:\X\IIsExpress; only its parent C:\X is created
            // here, not the target folder itself.
            string fp = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                @"..\IIsExpress"));
            Directory.CreateDirectory(Path.GetDirectoryName(fp) ?? string.Empty);
            return fp;
        }
    }

    // -----------------------------------------------------------------

    /// <summary>
    /// File path of the .msi setup file.
    /// </summary>
    private static string? WebServerSetupMsiFilePath
    {
        get
        {
            // The MSI must sit in the executable's own folder; every read logs the existence check
            // and yields null when the file is absent.
            string fp = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                "iisexpress_7_5_x86_de-DE.msi"));
            bool exists = File.Exists(fp);
            QuickLogger.Log("MSI setup path '{0}' calculated. Exists = {1}.", fp, exists);
            if (!exists) return null;
            return fp;
        }
    }

    // -----------------------------------------------------------------

    /// <summary>
    /// Start the processing.
    /// </summary>
    public static void Process()
    {
        QuickLogger.Log("Starting to process.");
        // Registration runs even when the server install failed, because doInstallWebServer
        // catches and logs its own errors.
        doInstallWebServer();
        doRegisterWebsite();
        QuickLogger.Log("Finished processing.");
    }

    /// <summary>
    /// Delegate install of the web server (currently IIS Express) to msiexec.
    /// </summary>
    private static void doInstallWebServer()
    {
        QuickLogger.Log("Starting to install website.");
        try
        {
            // /a requests an administrative install that unpacks the MSI into TARGETDIR, /L*v
            // writes a verbose log of everything and /qn suppresses all UI; each property read
            // recomputes its path and recreates its folder.
            var psi = new ProcessStartInfo
            {
                FileName = "msiexec.exe",
                Arguments = $"/a \"{WebServerSetupMsiFilePath}\" /L*v \"{MsiLogFilePathInstall}\" /qn TARGETDIR=\"{MsiTargetFolderPath}\"",
                UseShellExecute = false
            };
            QuickLogger.Log("Starting MSI setup to INSTALL at path '{0}' with arguments '{1}'.", psi.FileName, psi.Arguments);
            QuickLogger.Log("MSI log file will be at '{0}'.", MsiLogFilePathInstall);
            // Process.Start may return null, hence the null checks; WaitForExit blocks the worker
            // thread until msiexec ends, and the exit code is only logged.
            using (var pr = System.Diagnostics.Process.Start(psi))
            {
                pr?.WaitForExit();
                QuickLogger.Log("Finished process call with exit code '{0}'.", pr?.ExitCode.ToString() ?? "(NULL)");
            }

            QuickLogger.Log("Finished installing website.");
        }
        catch (Exception ex)
        {
            QuickLogger.Log("Error installing website: {0}", ex);
        }
    }

    /// <summary>
    /// Register the website in the configuration and desktop shortcut.
    /// </summary>
    private static void doRegisterWebsite()
    {
        QuickLogger.Log("Starting to configure website.");
        try
        {
            string urlShortcut1 = UrlShortcutTo("SybeNix Management Web", SpecialFolders.PhysicalLocation.Desktop);
            string urlShortcut2 = UrlShortcutTo(@"SybeNix Management\SybeNix Management Web",
                SpecialFolders.PhysicalLocation.ProgramFilesStart);
            // Each indexer assignment rewrites the whole installation.json at once, so these three
            // lines write the file three times.
            InstalledConfigurationManager.AppSettings[InstalledConfigKeys.KeyAppPath] = Folders.WebsiteFolderPath;
            InstalledConfigurationManager.AppSettings[InstalledConfigKeys.Shortcut1] = urlShortcut1;
            InstalledConfigurationManager.AppSettings[InstalledConfigKeys.Shortcut2] = urlShortcut2;
            QuickLogger.Log("Finished configuring website.");
        }
        catch (Exception ex)
        {
            QuickLogger.Log("Error configuring website: {0}", ex);
        }
    }

    /// <summary>
    /// Create a desktop shortcut to open the website.
    /// </summary>
    /// <param name="linkName">name of the shortcut</param>
    /// <param name="loc">location of the shortcut</param>
    /// <returns>Path to the shortcut file.</returns>
    private static string UrlShortcutTo(string linkName, SpecialFolders.PhysicalLocation loc)
    {
        string folderPath = SpecialFolders.GetSpecialFolderPath(loc);
        string shortcutFilePath = Path.Combine(folderPath, linkName + ".lnk");
        // The shortcut targets this helper's own executable with --openbrowser, which Program maps
        // to OpenBrowserForm; the favicon path is not checked for existence.
        string setupHelperAppFilePath = Application.ExecutablePath;
        string iconFile = Path.Combine(Folders.WebsiteFolderPath, "favicon.ico");
        QuickLogger.Log($"Creating shortcut at '{shortcutFilePath}', pointing to '{setupHelperAppFilePath}' with arguments '--openbrowser' and icon path '{iconFile}'.");
        var shellLink = new ShellLink
        {
            Target = setupHelperAppFilePath,
            Arguments = @"--openbrowser",
            IconPath = iconFile,
            IconIndex = 0,
            WorkingDirectory = folderPath
        };
        // Taken from the shortcut path, not folderPath, so a name like "SybeNix Management\SybeNix
        // Management Web" gets its SybeNix Management subfolder created first.
        Directory.CreateDirectory(Path.GetDirectoryName(shortcutFilePath) ?? string.Empty);
        shellLink.Save(shortcutFilePath);
        return shortcutFilePath;
    }
}
