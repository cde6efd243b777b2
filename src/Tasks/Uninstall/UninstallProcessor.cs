/*
 * Removes up to two shortcut files whose paths are stored in the installed configuration, skipping
 * any path that is empty or no longer exists.
 */
using SybeNix.WebMvcSetupHelperSimple.Helper.InstalledConfiguration;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.Uninstall;

internal static class UninstallProcessor
{
	public static void Process()
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to process.");
		doRemoveShortcuts();
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Finished processing.");
	}

	private static void doRemoveShortcuts()
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to remove shortcuts.");
		// One try block covers both deletions, so an exception on the first shortcut skips the
		// second. Every error is only logged, and Process still returns normally.
		try
		{
			string shortcutPath = InstalledConfigurationManager.AppSettings[InstalledConfigKeys.Shortcut1];
			if (!String.IsNullOrEmpty(shortcutPath) && File.Exists(shortcutPath))
			{
				File.Delete(shortcutPath);
			}

			shortcutPath = InstalledConfigurationManager.AppSettings[InstalledConfigKeys.Shortcut2];
			if (!String.IsNullOrEmpty(shortcutPath) && File.Exists(shortcutPath))
			{
				File.Delete(shortcutPath);
			}

			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Finished removing shortcuts.");
		}
		catch (Exception ex)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Error removing shortcuts: {0}", ex);
		}
	}
}
