using System.Reflection;

namespace SybeNix.WebMvcSetupHelperSimple.App;

/// <summary>
/// Folders in the application.
/// </summary>
internal static class Folders
{
    /// <summary>
    /// Path to the folder with setup.exe.
    /// </summary>
    private static string SetupFolderPath
    {
        get
        {
            // e.g. {folders.installRoot}\calvovel-websetup-helper-simple\calvovel-websetup-helper-simple.exe
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
        }
    }

    // --------------------------------------------

    /// <summary>
    /// Path to website folder.
    /// </summary>
    public static string WebsiteFolderPath
    {
        get
        {
            // Alternate path via App.config. Usually use default path.
            string? alternatePath = System.Configuration.ConfigurationManager.AppSettings["alt.websiteFolderPath"];
            if (!string.IsNullOrEmpty(alternatePath)) return alternatePath;

            // {folders.installRoot}\calvovel-websetup-helper-simple\calvovel-websetup-helper-simple.exe
            // ..\Files\website
            return Path.GetFullPath(Path.Combine(SetupFolderPath, @"..\Files\Website")); // defaults to normal folder
        }
    }

    // --------------------------------------------

    /// <summary>
    /// Path to the configuration folder.
    /// </summary>
    public static string ConfigurationFolderPath
    {
        get
        {
            // Alternate path via App.config. Usually use default path.
            string? alternatePath = System.Configuration.ConfigurationManager.AppSettings["alt.configurationFolderPath"];
            if (!string.IsNullOrEmpty(alternatePath)) return alternatePath;

            // {folders.installRoot}\calvovel-websetup-helper-simple\calvovel-websetup-helper-simple.exe
            // ..\Configuration\
            return Path.GetFullPath(Path.Combine(SetupFolderPath, @"..\Configuration"));
        }
    }
}
