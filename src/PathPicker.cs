/*
 * A path input control: a text box that fills the width, plus a fixed-width browse button docked
 * on the right. Clicking the button raises the changed event with null arguments; it does not fire
 * on text edits. Setters copy their values into the child controls. Handlers are added and removed
 * through compare-exchange loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

public sealed class PathPicker : UserControl
{
	public PathPicker()
	{
		this.InitializeComponent();
		// Subscribing the empty OnChanged means changed is not null after construction.
		this.AddChanged(new EventHandler(this.OnChanged));
	}

	public void AddChanged(EventHandler handler)
	{
		EventHandler current = this.changed;
		EventHandler expected;
		do
		{
			expected = current;
			EventHandler combined = (EventHandler)Delegate.Combine(expected, handler);
			// If another thread replaced the delegate between the read and the swap,
			// CompareExchange returns that newer value and the loop retries against it.
			current = Interlocked.CompareExchange(ref this.changed, combined, expected);
		}
		while (!object.ReferenceEquals(current, expected));
	}

	public void RemoveChanged(EventHandler handler)
	{
		EventHandler current = this.changed;
		EventHandler expected;
		do
		{
			expected = current;
			EventHandler remaining = (EventHandler)Delegate.Remove(expected, handler);
			current = Interlocked.CompareExchange(ref this.changed, remaining, expected);
		}
		while (!object.ReferenceEquals(current, expected));
	}

	public void OnChanged(object sender, EventArgs e)
	{
	}

	private void BrowseButton_MouseUp(object sender, MouseEventArgs e)
	{
		// The button has TabStop off, so this hands focus back to the text box after a click.
		this.PathBox.Select();
	}

	private void BrowseButton_Click(object sender, EventArgs e)
	{
		// Copying the field first means a handler removed on another thread cannot turn it null
		// between the check and the call.
		EventHandler changedHandler = this.changed;
		if (changedHandler != null)
		{
			changedHandler(this, null);
		}
	}

	public string GetText()
	{
		return this.PathBox.Text;
	}

	public void SetText(string value)
	{
		this.PathBox.Text = value;
	}

	public bool GetIsReadOnly()
	{
		return this.isReadOnly;
	}

	public void SetIsReadOnly(bool value)
	{
		this.isReadOnly = value;
		this.PathBox.ReadOnly = this.isReadOnly;
	}

	public bool GetIsBrowseEnabled()
	{
		return this.isBrowseEnabled;
	}

	public void SetIsBrowseEnabled(bool value)
	{
		this.isBrowseEnabled = value;
		this.BrowseButton.Enabled = this.isBrowseEnabled;
	}

	public int GetMaxLength()
	{
		return this.maxLength;
	}

	public void SetMaxLength(int value)
	{
		this.maxLength = value;
		this.PathBox.MaxLength = this.maxLength;
	}

	public Image GetButtonImage()
	{
		return this.BrowseButton.Image;
	}

	public void SetButtonImage(Image value)
	{
		this.BrowseButton.Image = value;
	}

	public override string ToString()
	{
		return this.GetText();
	}

	public string GetToolTipText()
	{
		return this.toolTipText;
	}

	public void SetToolTipText(string value)
	{
		this.toolTipText = value;
		this.toolTip.SetToolTip(this.BrowseButton, this.GetToolTipText());
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.changed != null)
			{
				// Delegate.Remove matches by target and method, so a new delegate for OnChanged
				// removes the one added in the constructor.
				this.RemoveChanged(new EventHandler(this.OnChanged));
			}
			if (this.BrowseButton != null)
			{
				this.BrowseButton.Click -= this.BrowseButton_Click;
			}
			if (this.BrowseButton != null)
			{
				this.BrowseButton.MouseUp -= this.BrowseButton_MouseUp;
			}
		}
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PathPicker));
		this.PathBox = new TextBox();
		this.BrowseButton = new Button();
		this.toolTip = new ToolTip(this.components);
		this.SuspendLayout();
		this.PathBox.Dock = DockStyle.Fill;
		this.PathBox.Font = new Font(ResourceStrings.Get(1077662421), 9f);
		this.PathBox.Location = new Point(0, 0);
		this.PathBox.Name = ResourceStrings.Get(1077662402);
		this.PathBox.Size = new Size(235, 23);
		this.PathBox.TabIndex = 1;
		this.BrowseButton.Dock = DockStyle.Right;
		this.BrowseButton.Font = new Font(ResourceStrings.Get(1077662421), 9f);
		this.BrowseButton.Image = (Image)componentResourceManager.GetObject(ResourceStrings.Get(1077662449));
		this.BrowseButton.Location = new Point(235, 0);
		this.BrowseButton.Name = ResourceStrings.Get(1077662439);
		this.BrowseButton.Size = new Size(22, 23);
		this.BrowseButton.TabIndex = 2;
		this.BrowseButton.TabStop = false;
		this.BrowseButton.UseVisualStyleBackColor = true;
		this.BrowseButton.Click += this.BrowseButton_Click;
		this.BrowseButton.MouseUp += this.BrowseButton_MouseUp;
		this.toolTip.ShowAlways = true;
		base.AutoScaleDimensions = new SizeF(7f, 15f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.PathBox);
		base.Controls.Add(this.BrowseButton);
		base.Font = new Font(ResourceStrings.Get(1077662421), 9f);
		base.MaximumSize = new Size(2333, 23);
		base.Name = ResourceStrings.Get(1077662359);
		base.Size = new Size(257, 23);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private EventHandler changed;

	private bool isReadOnly;

	private bool isBrowseEnabled = true;

	/// <summary>
	/// 32767 is the WinForms TextBox default for MaxLength, so the getter matches the control until
	/// the setter is called.
	/// </summary>
	private int maxLength = 32767;

	private string toolTipText;

	private IContainer components;

	internal TextBox PathBox;

	internal Button BrowseButton;

	private ToolTip toolTip;
}
