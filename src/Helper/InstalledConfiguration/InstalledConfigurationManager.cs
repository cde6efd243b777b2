namespace SybeNix.WebMvcSetupHelperSimple.Helper.InstalledConfiguration;

/// <summary>
/// Singleton class for access to installed configuration.
///
/// To read values, use e.g.:
/// var value = InstalledConfigurationManager.AppSettings[InstalledConfigKeys.KeyAppPath];
/// </summary>
internal sealed class InstalledConfigurationManager
{
    /// <summary>
    /// The singleton instance.
    /// </summary>
    private static InstalledConfigurationManager? _privateInstance;

    /// <summary>
    /// Access to this object.
    /// </summary>
    public static InstalledConfigurationManager AppSettings => _privateInstance ??= new InstalledConfigurationManager();

    // ---------------------------------------------------------

    /// <summary>
    /// Access via key to individual settings.
    /// </summary>
    /// <param name="key">the key</param>
    /// <returns>the value</returns>
    public string? this[string key]
    {
        // Missing keys and keys stored with a null value both read as null.
        get => getValue(key);
        // Every assignment persists at once, so three assignments cause three full file writes.
        set => setValue(key, value);
    }

    // --------------------------------------------------------

    /// <summary>
    /// Default constructor.
    /// </summary>
    private InstalledConfigurationManager()
    {
    }

    /// <summary>
    /// Access the backend.
    /// </summary>
    private readonly JsonConfigurationController _jsonConfig = new();


    /// <summary>
    /// Get the configured settings value for the key.
    /// </summary>
    /// <param name="key">the key</param>
    /// <returns>the value</returns>
    private string? getValue(string key)
    {
        // The backend is created lazily with the singleton, so the JSON file is read at most once
        // per process; later external edits are not seen.
        return _jsonConfig.TryGetValue(key, out string? val) ? val : null;
    }

    /// <summary>
    /// Set a setting value for the specified key.
    /// </summary>
    /// <param name="key">the key</param>
    /// <param name="value">the value</param>
    private void setValue(string key, string? value)
    {
        _jsonConfig.SetValue(key, value);
        // Flushing per value keeps the file current even if a later step throws.
        _jsonConfig.Flush();
    }

    /// <summary>
    /// Write updated values to disk.
    /// </summary>
    public void Flush()
    {
        _jsonConfig.Flush();
    }
}
