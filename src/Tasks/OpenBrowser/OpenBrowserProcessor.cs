/*
 * Starts the bundled web application on a randomly chosen free local port, waits until its root
 * URL answers, then opens that URL through the shell so the default browser shows it in the
 * current UI language. The port from getFreePort goes into the startKestrel arguments and then
 * into the URL that doOpenBrowser passes to warmUpUrl before shell execution. Start failures are
 * logged and swallowed in doOpenBrowser, and warm-up failures inside warmUpUrl, so Process returns
 * normally either way.
 */
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser;

internal static class OpenBrowserProcessor
{
	private const int RetryCount = 3;
	private const int WaitMilliSeconds = 5000;

	public static void Process()
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to process.");
		doOpenBrowser();
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Finished processing.");
	}

	private static void doOpenBrowser()
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to open browser.");
		try
		{
			// If starting the server throws, the rethrown exception lands in the catch below and
			// no browser is opened.
			int port = startKestrel();
			string language = Uri.EscapeDataString(LanguageHelper.CurrentWebCultureName);
			// Both culture and ui-culture get the same tag, e.g. a de-DE UI gives
			// ?culture=de&ui-culture=de.
			string url = $"http://localhost:{port}/?culture={language}&ui-culture={language}";

			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("About to shell-execute URL '{0}'.", url);
			// The browser is opened only after warm-up returns, whether the warm-up succeeded or
			// gave up.
			warmUpUrl(url);
			System.Diagnostics.Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Finished opening browser.");
		}
		catch (Exception ex)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Error opening browser: {0}", ex);
		}
	}

	private static int startKestrel()
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to start Kestrel.");
		try
		{
			string kestrelExeFilePath = Path.Combine(App.Folders.WebsiteFolderPath, "SybeNix.WebMvcApplication.exe");
			int port = getFreePort();
			ProcessStartInfo processInfo = new(kestrelExeFilePath)
			{
				Arguments = $"--port {port}",
				UseShellExecute = false,
				CreateNoWindow = true,
				WorkingDirectory = App.Folders.WebsiteFolderPath
			};

			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log($"Starting Kestrel at path '{processInfo.FileName}' with arguments '{processInfo.Arguments}'.");

			var process = System.Diagnostics.Process.Start(processInfo);

			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log($"Finished starting Kestrel. Process ID is '{process?.Id}'.");

			return port;
		}
		catch (Exception ex)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Error starting Kestrel: {0}", ex);
			throw;
		}
	}

	private static int getFreePort()
	{
		Random rng = new(Guid.NewGuid().GetHashCode());

		// Tries up to 20 random ports from 9000 to 14999, since Next excludes its upper bound, and
		// falls back to 8080 without checking that port.
		for (int i = 0; i < 20; i++)
		{
			int port = rng.Next(9000, 15000);
			if (isPortFree(port))
			{
				return port;
			}
		}

		return 8080;
	}

	/// <summary>
	/// Checks active TCP connections and listeners, so a port that is merely listening counts as taken.
	/// </summary>
	private static bool isPortFree(int port)
	{
		IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
		TcpConnectionInformation[] tcpInformations = ipGlobalProperties.GetActiveTcpConnections();
		return tcpInformations.All(information => information.LocalEndPoint.Port != port)
			&& ipGlobalProperties.GetActiveTcpListeners().All(endPoint => endPoint.Port != port);
	}

	private static void warmUpUrl(string url)
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to warm up URL '{0}'.", url);
		try
		{
			// Each attempt waits up to 5000 ms for a response. A success sleeps another 5000 ms
			// and stops, and a failure sleeps 5000 ms before the next try, so three failures take
			// at most about 25 seconds.
			for (int i = 0; i < RetryCount; i++)
			{
				using HttpClient client = new()
				{
					Timeout = TimeSpan.FromMilliseconds(WaitMilliSeconds)
				};

				try
				{
					SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Setting HTTP client timeout to '{0}'.", WaitMilliSeconds);
					_ = client.GetStringAsync(url).GetAwaiter().GetResult();
					SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Sleeping for {0} ms.", WaitMilliSeconds);
					Thread.Sleep(WaitMilliSeconds);
					break;
				}
				catch (Exception ex)
				{
					SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("{0}. exception during warming up URL '{1}': {2}", i + 1, url, ex);
					if (i >= RetryCount - 1)
					{
						SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Tried too often, rethrowing.");
						// This rethrow is caught by the outer handler, which only logs it, so the
						// caller still opens the browser.
						throw;
					}
					SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Tried NOT too often, sleeping for {0} ms.", WaitMilliSeconds);
					Thread.Sleep(WaitMilliSeconds);
				}
			}

			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Finished warming up URL '{0}'.", url);
		}
		catch (Exception ex)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Error warming up URL '{0}': {1}", url, ex);
		}
	}
}
