/*
 * Hosts the install run behind an unseen window. Once the form is shown it starts a background
 * worker that calls InstallProcessor.Process, and the worker ends the whole process with exit code
 * 0 on success or -1 on an exception. The only interactive part is a link label that opens a web
 * page in the default browser.
 */
using System.ComponentModel;
using System.Diagnostics;
using SybeNixSetupHelperLibrary.Helper;
using Environment = System.Environment;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.Install;

/// <summary>
/// The main form.
/// </summary>
public class InstallForm : Form
{
    private IContainer? components;
    private Panel panel1;
    private Label label1;
    private LinkLabel linkLabel1;
    private BackgroundWorker backgroundWorker;

    /// <summary>
    /// Constructor.
    /// </summary>
    public InstallForm()
    {
        InitializeComponent();
    }

    // -------------------------------------------------------

    private void MainForm_Load(object sender, EventArgs e)
    {
        Visible = false;
        // Zero opacity keeps the window transparent, so the run shows no visible dialog.
        Opacity = 0;
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // UseShellExecute must be true for a URL to open in the default browser rather than being
        // started as an executable.
        Process.Start(new ProcessStartInfo
        {
            FileName = "https://www.vendor.example",
            UseShellExecute = true
        });
    }

    private void MainForm_Shown(object sender, EventArgs e)
    {
        QuickLogger.Log("Mainform is shown, starting to call processing.");
        // RunWorkerAsync runs DoWork on a thread-pool thread, keeping the UI thread and its
        // message loop free while msiexec is awaited.
        backgroundWorker.RunWorkerAsync();
    }

    private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        QuickLogger.Log("Starting to call processing.");
        try
        {
            InstallProcessor.Process();
        }
        catch (Exception ex)
        {
            QuickLogger.Log("Common error during processing: {0}", ex);
            // Environment.Exit does not return, so the success lines below run only when Process
            // finished without throwing.
            Environment.Exit(-1);
        }

        QuickLogger.Log("Successfully processed.");
        // Ending here means Application.Run never returns, so the process exit code is this 0
        // rather than Main's return value.
        Environment.Exit(0);
    }

    private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            QuickLogger.Log("Successfully processed.");
            Environment.Exit(0);
        }
        else
        {
            QuickLogger.Log("Common error during processing: {0}", e.Error);
            Environment.Exit(-1);
        }
    }

    // ------------------------------------------

    /// <summary>
    /// Disposing components.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Method required for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallForm));
        panel1 = new Panel();
        label1 = new Label();
        linkLabel1 = new LinkLabel();
        backgroundWorker = new BackgroundWorker();
        panel1.SuspendLayout();
        SuspendLayout();

        panel1.BackColor = Color.Transparent;
        panel1.Controls.Add(label1);
        panel1.Controls.Add(linkLabel1);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(0, 0);
        panel1.Name = "panel1";
        panel1.Padding = new Padding(16);
        panel1.Size = new Size(320, 100);
        panel1.TabIndex = 5;
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        label1.Location = new Point(19, 16);
        label1.Name = "label1";
        label1.Size = new Size(282, 42);
        label1.TabIndex = 2;
        label1.Text = "Helper application for the SybeNix Management setup process.";
        linkLabel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        linkLabel1.AutoSize = true;
        linkLabel1.Location = new Point(19, 65);
        linkLabel1.Name = "linkLabel1";
        linkLabel1.Size = new Size(125, 19);
        linkLabel1.TabIndex = 3;
        linkLabel1.TabStop = true;
        linkLabel1.Text = "www.vendor.example";
        linkLabel1.LinkClicked += linkLabel1_LinkClicked;

        backgroundWorker.DoWork += backgroundWorker_DoWork;
        backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;

        AutoScaleMode = AutoScaleMode.None;
        ClientSize = new Size(320, 100);
        Controls.Add(panel1);
        Font = new Font("Segoe UI", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = (Icon)resources.GetObject("$this.Icon");
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "InstallForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "SybeNix Management setup helper";
        Load += MainForm_Load;
        Shown += MainForm_Shown;
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        ResumeLayout(false);
    }
}
