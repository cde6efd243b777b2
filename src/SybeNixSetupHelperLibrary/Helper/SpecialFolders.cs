namespace SybeNixSetupHelperLibrary.Helper;

/// <summary>
/// Folders where shortcuts are placed.
/// </summary>
public static class SpecialFolders
{
    /// <summary>
    /// Physical shortcut locations.
    /// </summary>
    public enum PhysicalLocation
    {
        Desktop,
        ProgramFilesStart
    }

    /// <summary>
    /// Get the folder path of a location.
    /// </summary>
    /// <param name="location">the location</param>
    /// <returns>full folder path</returns>
    public static string GetSpecialFolderPath(PhysicalLocation location)
    {
        if (location == PhysicalLocation.Desktop)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        string programs = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
        // Without a Start menu (Mono on Linux) the user's applications folder takes its place.
        return !string.IsNullOrEmpty(programs)
            ? programs
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "applications");
    }
}
