using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarneNo.net.Wizard.Pages{
	partial class AuthenticationUIControl{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The ErrorProvider and ToolTip are created in components, so disposing it disposes
			// both.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthenticationUIControl));
			this.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.LoginTextBox = new System.Windows.Forms.TextBox();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.LoginLabel = new System.Windows.Forms.Label();
			this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// PasswordTextBox
			// 
			resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.ToolTip.SetToolTip(this.PasswordTextBox, resources.GetString("PasswordTextBox.ToolTip"));
			this.PasswordTextBox.UseSystemPasswordChar = true;
			// 
			// LoginTextBox
			// 
			resources.ApplyResources(this.LoginTextBox, "LoginTextBox");
			this.LoginTextBox.Name = "LoginTextBox";
			this.ToolTip.SetToolTip(this.LoginTextBox, resources.GetString("LoginTextBox.ToolTip"));
			this.LoginTextBox.TextChanged += new System.EventHandler(this.LoginTextBox_TextChanged);
			// 
			// PasswordLabel
			// 
			resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
			this.PasswordLabel.Name = "PasswordLabel";
			// 
			// LoginLabel
			// 
			resources.ApplyResources(this.LoginLabel, "LoginLabel");
			this.LoginLabel.Name = "LoginLabel";
			// 
			// ErrorProvider
			// 
			this.ErrorProvider.ContainerControl = this;
			// 
			// AuthenticationUIControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PasswordTextBox);
			this.Controls.Add(this.LoginTextBox);
			this.Controls.Add(this.PasswordLabel);
			this.Controls.Add(this.LoginLabel);
			this.Name = "AuthenticationUIControl";
			((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// These fields are protected so the derived AuthenticationControl can set them up in its
		/// own InitializeComponent and use them in validation.
		/// </summary>
		protected System.Windows.Forms.Label LoginLabel;
		protected System.Windows.Forms.TextBox LoginTextBox;
		protected System.Windows.Forms.TextBox PasswordTextBox;
		protected System.Windows.Forms.Label PasswordLabel;
		protected System.Windows.Forms.ErrorProvider ErrorProvider;
		protected System.Windows.Forms.ToolTip ToolTip;
	}
}
