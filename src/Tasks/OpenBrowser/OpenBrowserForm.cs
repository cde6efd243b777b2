/*
 * Shows a small dialog with a localized waiting message while a background worker runs the
 * browser-opening processor, then ends the whole process. Load sets the texts, and Shown starts
 * the worker so the window is visible before work begins. The worker exits the process with 0 on
 * success or -1 after an exception, and the user cannot close the dialog meanwhile.
 */
using System.ComponentModel;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser;

public class OpenBrowserForm : Form
{
	// Required designer variable.
	private IContainer? components;
	private Panel panel1 = null!;
	private Label messageLabel = null!;
	private BackgroundWorker backgroundWorker = null!;

	public OpenBrowserForm()
	{
		this.InitializeComponent();
	}

	private void MainForm_Load(object sender, EventArgs e)
	{
		this.CenterToScreen();
		this.Text = LanguageHelper.Get(OpenBrowserResourceEN.FormTitle, OpenBrowserResourcesDE.FormTitle);
		this.messageLabel.Text = LanguageHelper.Get(OpenBrowserResourceEN.Message, OpenBrowserResourcesDE.Message);
	}

	private void MainForm_Shown(object sender, EventArgs e)
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Mainform is shown, starting to call processing.");
		// The work runs on a thread-pool thread, so the message loop keeps painting the dialog
		// during the many seconds that processing can take.
		this.backgroundWorker.RunWorkerAsync();
	}

	private void backgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to call processing.");
		try
		{
			OpenBrowserProcessor.Process();
		}
		catch (Exception ex)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Common error during processing: {0}", ex);
			Environment.Exit(-1);
		}
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Successfully processed.");
		Environment.Exit(0);
	}

	private void backgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Error is null)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Successfully processed.");
			Environment.Exit(0);
		}
		else
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Common error during processing: {0}", e.Error);
			Environment.Exit(-1);
		}
	}

	/// <summary>
	/// Cancels only user-initiated closes, so the dialog stays up until the worker calls
	/// Environment.Exit, while closes for other reasons still proceed.
	/// </summary>
	private void OpenBrowserForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (e.CloseReason == CloseReason.UserClosing)
		{
			e.Cancel = true;
		}
	}

	// Clean up any resources being used.
	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components is not null))
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new(typeof(OpenBrowserForm));
		this.panel1 = new Panel();
		this.messageLabel = new Label();
		this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
		this.panel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// panel1
		// 
		this.panel1.BackColor = Color.Transparent;
		this.panel1.Controls.Add(this.messageLabel);
		this.panel1.Dock = DockStyle.Fill;
		this.panel1.Location = new Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Padding = new Padding(16);
		this.panel1.Size = new Size(320, 51);
		this.panel1.TabIndex = 5;
		// 
		// messageLabel
		// 
		this.messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.messageLabel.Location = new Point(19, 16);
		this.messageLabel.Name = "messageLabel";
		this.messageLabel.Size = new Size(282, 19);
		this.messageLabel.TabIndex = 2;
		this.messageLabel.Text = "<MESSAGE>";
		this.messageLabel.TextAlign = ContentAlignment.MiddleCenter;
		// 
		// backgroundWorker
		// 
		this.backgroundWorker.DoWork += this.backgroundWorker_DoWork;
		this.backgroundWorker.RunWorkerCompleted += this.backgroundWorker_RunWorkerCompleted;
		// 
		// MainForm
		// 
		this.AutoScaleMode = AutoScaleMode.None;
		this.ClientSize = new Size(320, 51);
		this.ControlBox = false;
		this.Controls.Add(this.panel1);
		this.Font = new Font("Segoe UI", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "OpenBrowserForm";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "SybeNix Management setup helper";
		this.FormClosing += this.OpenBrowserForm_FormClosing;
		this.Load += this.MainForm_Load;
		this.Shown += this.MainForm_Shown;
		this.panel1.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}
