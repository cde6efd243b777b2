using System.Globalization;
using System.Reflection;

namespace SybeNixSetupHelperLibrary.Helper;

/// <summary>
/// Simple file logger: appends timestamped lines to a log file named after the program.
/// </summary>
public static class QuickLogger
{
    /// <summary>
    /// Serializes writes from the UI thread and the background worker.
    /// </summary>
    private static readonly object _lock = new();

    /// <summary>
    /// If true, the log goes to ..\Logfiles beside the program's folder, else to Logfiles below it.
    /// </summary>
    public static bool IsParentLogFilesFolder { get; set; }

    /// <summary>
    /// Path of the log file.
    /// </summary>
    private static string LogFilePath
    {
        get
        {
            string exePath = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
            string folder = Path.Combine(Path.GetDirectoryName(exePath) ?? string.Empty,
                IsParentLogFilesFolder ? @"..\Logfiles" : "Logfiles");
            return Path.GetFullPath(Path.Combine(folder, Path.GetFileNameWithoutExtension(exePath) + ".log"));
        }
    }

    /// <summary>
    /// Append one line; the text is formatted only when arguments are given.
    /// </summary>
    /// <param name="format">text or format string</param>
    /// <param name="args">format arguments</param>
    public static void Log(string? format, params object?[] args)
    {
        string text = args.Length > 0 ? string.Format(CultureInfo.InvariantCulture, format ?? string.Empty, args) : format ?? string.Empty;
        string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{Environment.CurrentManagedThreadId}] {text}{Environment.NewLine}";
        lock (_lock)
        {
            string fp = LogFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(fp) ?? string.Empty);
            File.AppendAllText(fp, line);
        }
    }
}
