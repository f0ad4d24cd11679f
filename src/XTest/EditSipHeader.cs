/*
 * A dialog that edits one SIP header as separate name and value text boxes, converting to and from
 * a single "Name: Value" string through the Header property. A caller sets Header before showing
 * the form so the Load handler titles it "Edit" rather than "New", then reads Header back after
 * OK. Escape and Enter are routed to the Cancel and OK handlers.
 */
namespace XTest
{
	using System;
	using System.Windows.Forms;

	public class EditSipHeader : Form
	{
		private System.ComponentModel.IContainer components;
		private Label LabelSipHeaderName;
		private Label LabelSipHeaderValue;
		private TextBox TextBoxSipHeaderName;
		private TextBox TextBoxSipHeaderValue;
		private Button ButtonOK;
		private Button ButtonCancel;

		public EditSipHeader()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The getter joins the two boxes with ": " and returns null unless both are non-empty. The
		/// setter splits at the first colon and trims the value's leading spaces, so "Via:
		/// SIP/2.0" gives "Via" and "SIP/2.0".
		/// </summary>
		public string Header
		{
			get
			{
				if (this.TextBoxSipHeaderName.Text != null && this.TextBoxSipHeaderName.Text != string.Empty &&
					this.TextBoxSipHeaderValue.Text != null && this.TextBoxSipHeaderValue.Text != string.Empty)
				{
					return this.TextBoxSipHeaderName.Text + ": " + this.TextBoxSipHeaderValue.Text;
				}
				return null;
			}
			set
			{
				int pos = value.IndexOf(':');
				// A missing colon (-1) or a leading colon (0) leaves both boxes unchanged.
				if (pos > 0)
				{
					this.TextBoxSipHeaderName.Text = value.Substring(0, pos);
					this.TextBoxSipHeaderValue.Text = value.Substring(pos + 1).TrimStart();
				}
			}
		}

		/// <summary>
		/// Runs at Load, so the title depends on whatever Header was set before the form was shown.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if (this.TextBoxSipHeaderName.Text != null && this.TextBoxSipHeaderName.Text != string.Empty &&
				this.TextBoxSipHeaderValue.Text != null && this.TextBoxSipHeaderValue.Text != string.Empty)
			{
				this.Text = "Edit " + this.Text;
			}
			else
			{
				this.Text = "New " + this.Text;
			}
		}

		/// <summary>
		/// Uses the same both-non-empty test as the Header getter, so after any edit OK is enabled
		/// only when Header would be non-null.
		/// </summary>
		private void OnAnyTextBoxTextChanged(object sender, EventArgs e)
		{
			this.ButtonOK.Enabled = this.TextBoxSipHeaderName.Text != null && this.TextBoxSipHeaderName.Text != string.Empty &&
				this.TextBoxSipHeaderValue.Text != null && this.TextBoxSipHeaderValue.Text != string.Empty;
		}

		private void OnCancel(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void OnOK(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override bool ProcessCmdKey(ref Message Msg, Keys KeyData)
		{
			// Process key.
			switch (KeyData)
			{
				case Keys.Escape:
					// Invoke PushButton click.
					this.OnCancel(this, EventArgs.Empty);
					// Returning true marks the key as handled, so the base processing is skipped.
					return true;
				case Keys.Enter:
					// Enter on the focused Cancel button cancels; elsewhere it invokes OK.
					if (this.ActiveControl == this.ButtonCancel)
					{
						this.OnCancel(this, EventArgs.Empty);
						return true;
					}
					// Invoke PushButton click.
					this.OnOK(this, EventArgs.Empty);
					return true;
			}
			return base.ProcessCmdKey(ref Msg, KeyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Configuration));
			this.LabelSipHeaderName = new Label();
			this.LabelSipHeaderValue = new Label();
			this.TextBoxSipHeaderName = new TextBox();
			this.TextBoxSipHeaderValue = new TextBox();
			this.ButtonOK = new Button();
			this.ButtonCancel = new Button();
			this.SuspendLayout();

			this.LabelSipHeaderName.AutoSize = true;
			this.LabelSipHeaderName.Location = new System.Drawing.Point(10, 16);
			this.LabelSipHeaderName.Name = "labelSipHeaderName";
			this.LabelSipHeaderName.Size = new System.Drawing.Size(50, 21);
			this.LabelSipHeaderName.TabIndex = 0;
			this.LabelSipHeaderName.Text = "&Name:";

			this.LabelSipHeaderValue.AutoSize = true;
			this.LabelSipHeaderValue.Location = new System.Drawing.Point(10, 16 + 40);
			this.LabelSipHeaderValue.Name = "labelSipHeaderValue";
			this.LabelSipHeaderValue.Size = new System.Drawing.Size(50, 21);
			this.LabelSipHeaderValue.TabIndex = 1;
			this.LabelSipHeaderValue.Text = "&Value:";

			this.TextBoxSipHeaderName.Location = new System.Drawing.Point(65, 13);
			this.TextBoxSipHeaderName.Name = "textBoxSipHeaderName";
			this.TextBoxSipHeaderName.Size = new System.Drawing.Size(290, 29);
			this.TextBoxSipHeaderName.TabIndex = 2;
			this.TextBoxSipHeaderName.TextChanged += new EventHandler(this.OnAnyTextBoxTextChanged);

			this.TextBoxSipHeaderValue.Location = new System.Drawing.Point(65, 13 + 40);
			this.TextBoxSipHeaderValue.Name = "textBoxSipHeaderValue";
			this.TextBoxSipHeaderValue.Size = new System.Drawing.Size(290, 29);
			this.TextBoxSipHeaderValue.TabIndex = 3;
			this.TextBoxSipHeaderValue.TextChanged += new EventHandler(this.OnAnyTextBoxTextChanged);

			this.ButtonOK.BackgroundImageLayout = ImageLayout.None;
			this.ButtonOK.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
			this.ButtonOK.FlatAppearance.BorderSize = 1;
			this.ButtonOK.FlatStyle = FlatStyle.Flat;
			this.ButtonOK.Location = new System.Drawing.Point(181, 95);
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.Size = new System.Drawing.Size(78, 24);
			this.ButtonOK.TabIndex = 4;
			this.ButtonOK.Text = "&OK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			this.ButtonOK.Click += new EventHandler(this.OnOK);

			this.ButtonCancel.BackgroundImageLayout = ImageLayout.None;
			this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
			this.ButtonCancel.FlatAppearance.BorderSize = 1;
			this.ButtonCancel.FlatStyle = FlatStyle.Flat;
			this.ButtonCancel.Location = new System.Drawing.Point(277, 95);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(78, 24);
			this.ButtonCancel.TabIndex = 5;
			this.ButtonCancel.Text = "&Cancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new EventHandler(this.OnCancel);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ClientSize = new System.Drawing.Size(375, 130);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.TextBoxSipHeaderValue);
			this.Controls.Add(this.TextBoxSipHeaderName);
			this.Controls.Add(this.LabelSipHeaderValue);
			this.Controls.Add(this.LabelSipHeaderName);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditSipHeader";
			this.ShowInTaskbar = false;
			this.Text = "SIP Header";
			this.Load += new EventHandler(this.OnLoad);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
