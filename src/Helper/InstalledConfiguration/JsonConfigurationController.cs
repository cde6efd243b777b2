using Newtonsoft.Json;
using SybeNix.WebMvcSetupHelperSimple.App;

namespace SybeNix.WebMvcSetupHelperSimple.Helper.InstalledConfiguration;

/// <summary>
/// Backend access to JSON configuration file.
/// </summary>
internal sealed class JsonConfigurationController
{
    /// <summary>
    /// Storage for the initial JSON object.
    /// </summary>
    private RootObject? _obj;

    // ---------------------------------------------------

    /// <summary>
    /// Default constructor.
    /// </summary>
    public JsonConfigurationController()
    {
        string? jsonFilePath = tryGetFilePath();
        // A missing file starts an empty settings list; the file is only created on the first
        // Flush.
        if (!string.IsNullOrEmpty(jsonFilePath) && File.Exists(jsonFilePath))
        {
            load(jsonFilePath);
        }
        else
        {
            _obj = new RootObject
            {
                Settings = new List<Setting>()
            };
        }
    }

    // --------------------------------------------------

    /// <summary>
    /// Determine the full file path for a JSON file.
    /// </summary>
    private static string tryGetFilePath()
    {
        return Path.Combine(Folders.ConfigurationFolderPath, "installation.json");
    }

    /// <summary>
    /// Load JSON data one time.
    /// </summary>
    /// <param name="jsonFilePath">file to load</param>
    private void load(string jsonFilePath)
    {
        string json = File.ReadAllText(jsonFilePath);
        // A file containing "null" leaves _obj null; reads then return not found and SetValue
        // silently does nothing.
        _obj = JsonConvert.DeserializeObject<RootObject>(json);
    }

    /// <summary>
    /// Try to get a settings value by key.
    /// </summary>
    /// <param name="key">the key</param>
    /// <param name="value">receives the value, if found</param>
    /// <returns>True, if value has been found, else false.</returns>
    public bool TryGetValue(string key, out string? value)
    {
        if (_obj?.Settings == null) // not found
        {
            value = null;
            return false;
        }

        var match = _obj.Settings.FirstOrDefault(se =>
            string.Equals(se.Name, key, StringComparison.InvariantCultureIgnoreCase));
        if (match?.Value == null) // not found
        {
            value = null;
            return false;
        }

        value = match.Value; // found
        return true;
    }

    /// <summary>
    /// Set the a value for the configuration key.
    /// </summary>
    /// <param name="key">the key</param>
    /// <param name="value">the setting value for the key</param>
    public void SetValue(string key, string? value)
    {
        var match = _obj?.Settings?.FirstOrDefault(se =>
            string.Equals(se.Name, key, StringComparison.InvariantCultureIgnoreCase));
        if (match == null)
        {
            // New keys are appended, so file order follows first-write order.
            _obj?.Settings?.Add(new Setting { Name = key, Value = value });
        }
        else
        {
            match.Value = value;
        }
    }

    /// <summary>
    /// Write complete configuration file to disk.
    /// </summary>
    public void Flush()
    {
        string jsonFilePath = tryGetFilePath();
        string? dirPath = Path.GetDirectoryName(jsonFilePath);
        string json = JsonConvert.SerializeObject(_obj, Formatting.Indented);
        Directory.CreateDirectory(dirPath ?? string.Empty);
        // The whole file is overwritten, not merged with any concurrent changes.
        File.WriteAllText(jsonFilePath, json);
    }

    #region Subclasses

    /// <summary>
    /// Root container class.
    /// </summary>
    private sealed class RootObject
    {
        public List<Setting>? Settings { get; set; }
    }

    /// <summary>
    /// Container for one setting item.
    /// </summary>
    private sealed class Setting
    {
        public string? Name { get; set; }

        public string? Value { get; set; }
    }

    #endregion
}
