namespace SybeNix.WebMvcSetupHelperSimple.Helper.InstalledConfiguration;

/// <summary>
/// Constants for keys of installation configuration.
/// </summary>
internal static class InstalledConfigKeys
{
    /// <summary>
    /// Key for application file path.
    /// </summary>
    public const string KeyAppPath = @"appPath";

    /// <summary>
    /// Key for relative web root URL, such as http://localhost:{port}.
    /// </summary>
    public const string KeyAppUrl = @"appUrl";

    /// <summary>
    /// Key for shortcut1 path.
    /// </summary>
    public const string Shortcut1 = @"shortcut1";

    /// <summary>
    /// Key for shortcut2 path.
    /// </summary>
    public const string Shortcut2 = @"shortcut2";
}
