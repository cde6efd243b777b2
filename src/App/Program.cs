/*
 * Starts the helper: sets up logging, visual styles and handlers for uncaught exceptions, then
 * picks a form from the command-line flags and runs it on the UI thread. The flags are tried in
 * the order --install, --uninstall, --openbrowser, and the first one present wins. With none of
 * them no window opens and the process returns 0. Any exception escaping form creation or the
 * message loop is logged and turned into exit code -1.
 */
using SybeNix.WebMvcSetupHelperSimple.Tasks.Install;
using SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser;
using SybeNix.WebMvcSetupHelperSimple.Tasks.Uninstall;
using SybeNixSetupHelperLibrary.Helper;
using Environment = System.Environment;

namespace SybeNix.WebMvcSetupHelperSimple.App;

/// <summary>
/// Entry point.
/// </summary>
internal static class Program
{
    /// <summary>
    /// Entry method.
    /// </summary>
    [STAThread]
    private static int Main()
    {
        QuickLogger.IsParentLogFilesFolder = true;

        QuickLogger.Log(" ");
        QuickLogger.Log(" ");
        QuickLogger.Log(" ");
        QuickLogger.Log("-------------------------");
        QuickLogger.Log("Starting SybeNix Management Web Setup Helper.");
        QuickLogger.Log(" ");
        // Logging the raw command line records which flag decided the form for this run.
        QuickLogger.Log("Command line: '{0}'.", Environment.CommandLine);
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.ApplicationExit += (_, _) => { QuickLogger.Log("Finished SybeNix Management Web Setup Helper (ApplicationExit)."); };
        Application.ThreadExit += (_, _) => { QuickLogger.Log("Finished SybeNix Management Web Setup Helper (ThreadExit)."); };
        // Must run before any form is created, since the mode cannot be changed once windows
        // exist; CatchException sends UI-thread exceptions to the ThreadException handler instead
        // of ending the process.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        // Catches exceptions from other threads; these are logged, but the runtime still ends the
        // process afterwards.
        AppDomain.CurrentDomain.UnhandledException += currentDomain_UnhandledException;
        Application.ThreadException += application_ThreadException;
        try
        {
            var form = decideForm();
            if (form != null)
            {
                // Blocks until the form closes or the process is ended.
                Application.Run(form);
            }

            QuickLogger.Log("Returning exit code '0'.");
            return 0;
        }
        catch (Exception ex)
        {
            doHandleException(ex);
            QuickLogger.Log("Returning exit code '-1'.");
            return -1;
        }
    }

    /// <summary>
    /// Decide which form should be shown.
    /// </summary>
    private static Form? decideForm()
    {
        // Install?
        bool argsInstall = new List<string>(Environment.GetCommandLineArgs()).Contains(@"--install");
        // Matching is exact and case-sensitive against every argument, including the executable
        // path, so "--Install" selects nothing.
        if (argsInstall)
        {
            QuickLogger.Log("Creating Install form.");
            return new InstallForm();
        }

        // Uninstall?
        bool argsUninstall = new List<string>(Environment.GetCommandLineArgs()).Contains(@"--uninstall");
        if (argsUninstall)
        {
            QuickLogger.Log("Creating Uninstall form.");
            return new UninstallForm();
        }

        // Open browser?
        bool argsOpenBrowser = new List<string>(Environment.GetCommandLineArgs()).Contains(@"--openbrowser");
        if (argsOpenBrowser)
        {
            QuickLogger.Log("Creating Configuration form.");
            return new OpenBrowserForm();
        }

        return null;
    }

    // -------------------------------------------------------------------

    /// <summary>
    /// Catch uncaught exception.
    /// </summary>
    private static void application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        doHandleException(e.Exception);
    }

    /// <summary>
    /// Catch uncaught exception.
    /// </summary>
    private static void currentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject need not be an Exception; in that case the cast yields null and null is
        // passed on.
        doHandleException(e.ExceptionObject as Exception);
    }

    /// <summary>
    /// Log the exception.
    /// </summary>
    private static void doHandleException(Exception? e)
    {
        try
        {
            // Any failure while logging is swallowed so the handler itself never throws.
            QuickLogger.Log(e?.ToString());
        }
        catch (Exception)
        {
        }
    }
}
