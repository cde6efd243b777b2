/*
 * Runs the uninstall processor on a background worker behind a hidden window and exits the process
 * with 0 or -1, depending on whether processing threw. Load hides the form, and Shown starts the
 * worker, so processing begins only once the message loop is running. The link label opens the
 * vendor website through the shell.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace SybeNix.WebMvcSetupHelperSimple.Tasks.Uninstall;

public class UninstallForm : Form
{
	// Required designer variable.
	private IContainer? components;
	private Panel panel1 = null!;
	private Label label1 = null!;
	private LinkLabel linkLabel1 = null!;
	private BackgroundWorker backgroundWorker = null!;

	public UninstallForm()
	{
		this.InitializeComponent();
	}

	private void MainForm_Load(object sender, EventArgs e)
	{
		this.Visible = false;
		this.Opacity = 0;
	}

	private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Shell execution hands the address to the default browser, since a URL cannot be started
		// directly as an executable.
		Process.Start(new ProcessStartInfo("https://www.product-vendor.example") { UseShellExecute = true });
	}

	private void MainForm_Shown(object sender, EventArgs e)
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Mainform is shown, starting to call processing.");
		// The worker's DoWork ends the process itself, so nothing needs to follow this call.
		this.backgroundWorker.RunWorkerAsync();
	}

	private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Starting to call processing.");
		try
		{
			UninstallProcessor.Process();
		}
		catch (Exception ex)
		{
			SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Common error during processing: {0}", ex);
			Environment.Exit(-1);
		}
		SybeNixSetupHelperLibrary.Helper.QuickLogger.Log("Successfully processed.");
		Environment.Exit(0);
	}

	private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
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
		System.ComponentModel.ComponentResourceManager resources = new(typeof(UninstallForm));
		this.panel1 = new Panel();
		this.label1 = new Label();
		this.linkLabel1 = new LinkLabel();
		this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
		this.panel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// panel1
		// 
		this.panel1.BackColor = Color.Transparent;
		this.panel1.Controls.Add(this.label1);
		this.panel1.Controls.Add(this.linkLabel1);
		this.panel1.Dock = DockStyle.Fill;
		this.panel1.Location = new Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Padding = new Padding(16);
		this.panel1.Size = new Size(320, 100);
		this.panel1.TabIndex = 5;
		// 
		// label1
		// 
		this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.label1.Location = new Point(19, 16);
		this.label1.Name = "label1";
		this.label1.Size = new Size(282, 42);
		this.label1.TabIndex = 2;
		this.label1.Text = "Helper application for the SybeNix Management setup process.";
		// 
		// linkLabel1
		// 
		this.linkLabel1.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
		this.linkLabel1.AutoSize = true;
		this.linkLabel1.Location = new Point(19, 65);
		this.linkLabel1.Name = "linkLabel1";
		this.linkLabel1.Size = new Size(125, 19);
		this.linkLabel1.TabIndex = 3;
		this.linkLabel1.TabStop = true;
		this.linkLabel1.Text = "www.product-vendor.example";
		this.linkLabel1.LinkClicked += this.linkLabel1_LinkClicked;
		// 
		// backgroundWorker
		// 
		this.backgroundWorker.DoWork += this.backgroundWorker_DoWork;
		this.backgroundWorker.RunWorkerCompleted += this.backgroundWorker_RunWorkerCompleted;
		// 
		// MainForm
		// 
		this.AutoScaleMode = AutoScaleMode.None;
		this.ClientSize = new Size(320, 100);
		this.Controls.Add(this.panel1);
		this.Font = new Font("Segoe UI", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "UninstallForm";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "SybeNix Management setup helper";
		this.Load += this.MainForm_Load;
		this.Shown += this.MainForm_Shown;
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.ResumeLayout(false);
	}
}
