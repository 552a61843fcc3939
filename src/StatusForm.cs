using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
///   <para>Represents window that will use to inform the system is processing a task.</para>
/// </summary>
internal sealed class StatusForm : Form
{
	private IContainer components;
	private Panel panel;
	private Label labelMessage;
	private LinkLabel linkLabelStop;
	private Launcher application;

	//**************************************************************************
	// Constructor / Destructor
	//**************************************************************************

	/// <summary>
	///   [ ctor ] Init a new wait window.
	/// </summary>
	public StatusForm(Launcher oApplication)
	{
		this.InitializeComponent();

		this.SetHost(oApplication);
	}

	/// <summary>
	///   Gets reference to parent application.
	/// </summary>
	public Launcher Host()
	{
		return this.application;
	}

	/// <summary>
	///   Sets reference to parent application.
	/// </summary>
	public void SetHost(Launcher oApplication)
	{
		this.application = oApplication;
	}

	/// <summary>
	///   Gets message on the wait window.
	/// </summary>
	public string StatusText()
	{
		return labelMessage.Text;
	}

	/// <summary>
	///   Sets message on the wait window.
	/// </summary>
	public void SetStatusText(string value)
	{
		labelMessage.Text = value;
		System.Windows.Forms.Application.DoEvents();
	}

	/// <summary>
	///   Gets visible of 'stop button'.
	/// </summary>
	public bool LinkVisible()
	{
		return linkLabelStop.Visible;
	}

	/// <summary>
	///   Sets visible of 'stop button'.
	/// </summary>
	public void SetLinkVisible(bool value)
	{
		linkLabelStop.Visible = value;
	}

	private void LinkLabelStop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		this.Host().SetIsCancelled(true);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusForm));
		this.panel = new Panel();
		this.linkLabelStop = new LinkLabel();
		this.labelMessage = new Label();
		this.panel.SuspendLayout();
		this.SuspendLayout();
		//
		// panel
		//
		this.panel.BorderStyle = BorderStyle.FixedSingle;
		this.panel.Controls.Add(this.linkLabelStop);
		this.panel.Controls.Add(this.labelMessage);
		this.panel.Dock = DockStyle.Fill;
		this.panel.Location = new Point(0, 0);
		this.panel.Name = ResourceStrings.Get(1077671435);
		this.panel.Size = new Size(325, 70);
		this.panel.TabIndex = 0;
		//
		// linkLabelStop
		//
		this.linkLabelStop.AutoSize = true;
		this.linkLabelStop.LinkBehavior = LinkBehavior.NeverUnderline;
		this.linkLabelStop.Location = new Point(136, 47);
		this.linkLabelStop.Name = ResourceStrings.Get(1077671481);
		this.linkLabelStop.Size = new Size(48, 13);
		this.linkLabelStop.TabIndex = 1;
		this.linkLabelStop.TabStop = true;
		this.linkLabelStop.Text = ResourceStrings.Get(1077671465);
		this.linkLabelStop.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelStop_LinkClicked);
		//
		// labelMessage
		//
		this.labelMessage.Location = new Point(3, 28);
		this.labelMessage.Name = ResourceStrings.Get(1077671874);
		this.labelMessage.Size = new Size(317, 15);
		this.labelMessage.TabIndex = 0;
		this.labelMessage.Text = ResourceStrings.Get(1077659559);
		this.labelMessage.TextAlign = ContentAlignment.TopCenter;
		//
		// StatusForm
		//
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.BackColor = Color.White;
		this.ClientSize = new Size(325, 70);
		this.ControlBox = false;
		this.Controls.Add(this.panel);
		this.FormBorderStyle = FormBorderStyle.None;
		this.Icon = (Icon)resources.GetObject(ResourceStrings.Get(1077659443));
		this.Name = ResourceStrings.Get(1077671924);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = ResourceStrings.Get(1077671918);
		this.panel.ResumeLayout(false);
		this.panel.PerformLayout();
		this.ResumeLayout(false);
	}
}
