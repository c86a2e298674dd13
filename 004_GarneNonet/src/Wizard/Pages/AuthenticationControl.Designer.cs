using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;

namespace GarneNo.net.Wizard.Pages{
	partial class AuthenticationControl{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthenticationControl));
			this.label1 = new System.Windows.Forms.Label();
			this._UseIntegratedSecurityCheckbox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// LoginLabel
			// 
			this.LoginLabel.AccessibleDescription = null;
			this.LoginLabel.AccessibleName = null;
			resources.ApplyResources(this.LoginLabel, "LoginLabel");
			this.LoginLabel.Font = null;
			this.ErrorProvider.SetError(this.LoginLabel, resources.GetString("LoginLabel.Error"));
			this.ErrorProvider.SetIconAlignment(this.LoginLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LoginLabel.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this.LoginLabel, ((int)(resources.GetObject("LoginLabel.IconPadding"))));
			this.ToolTip.SetToolTip(this.LoginLabel, resources.GetString("LoginLabel.ToolTip"));
			// 
			// LoginTextBox
			// 
			this.LoginTextBox.AccessibleDescription = null;
			this.LoginTextBox.AccessibleName = null;
			resources.ApplyResources(this.LoginTextBox, "LoginTextBox");
			this.LoginTextBox.BackgroundImage = null;
			this.LoginTextBox.Font = null;
			this.ErrorProvider.SetError(this.LoginTextBox, resources.GetString("LoginTextBox.Error"));
			this.ErrorProvider.SetIconAlignment(this.LoginTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LoginTextBox.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this.LoginTextBox, ((int)(resources.GetObject("LoginTextBox.IconPadding"))));
			this.ToolTip.SetToolTip(this.LoginTextBox, resources.GetString("LoginTextBox.ToolTip"));
			// 
			// PasswordTextBox
			// 
			this.PasswordTextBox.AccessibleDescription = null;
			this.PasswordTextBox.AccessibleName = null;
			resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
			this.PasswordTextBox.BackgroundImage = null;
			this.PasswordTextBox.Font = null;
			this.ErrorProvider.SetError(this.PasswordTextBox, resources.GetString("PasswordTextBox.Error"));
			this.ErrorProvider.SetIconAlignment(this.PasswordTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("PasswordTextBox.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this.PasswordTextBox, ((int)(resources.GetObject("PasswordTextBox.IconPadding"))));
			this.ToolTip.SetToolTip(this.PasswordTextBox, resources.GetString("PasswordTextBox.ToolTip"));
			// 
			// PasswordLabel
			// 
			this.PasswordLabel.AccessibleDescription = null;
			this.PasswordLabel.AccessibleName = null;
			resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
			this.PasswordLabel.Font = null;
			this.ErrorProvider.SetError(this.PasswordLabel, resources.GetString("PasswordLabel.Error"));
			this.ErrorProvider.SetIconAlignment(this.PasswordLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("PasswordLabel.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this.PasswordLabel, ((int)(resources.GetObject("PasswordLabel.IconPadding"))));
			this.ToolTip.SetToolTip(this.PasswordLabel, resources.GetString("PasswordLabel.ToolTip"));
			// 
			// ErrorProvider
			// 
			resources.ApplyResources(this.ErrorProvider, "ErrorProvider");
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Font = null;
			this.ErrorProvider.SetError(this.label1, resources.GetString("label1.Error"));
			this.ErrorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
			this.label1.Name = "label1";
			this.ToolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			// 
			// _UseIntegratedSecurityCheckbox
			// 
			this._UseIntegratedSecurityCheckbox.AccessibleDescription = null;
			this._UseIntegratedSecurityCheckbox.AccessibleName = null;
			resources.ApplyResources(this._UseIntegratedSecurityCheckbox, "_UseIntegratedSecurityCheckbox");
			this._UseIntegratedSecurityCheckbox.AutoEllipsis = true;
			this._UseIntegratedSecurityCheckbox.BackgroundImage = null;
			this._UseIntegratedSecurityCheckbox.Font = null;
			this.ErrorProvider.SetError(this._UseIntegratedSecurityCheckbox, resources.GetString("_UseIntegratedSecurityCheckbox.Error"));
			this.ErrorProvider.SetIconAlignment(this._UseIntegratedSecurityCheckbox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_UseIntegratedSecurityCheckbox.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this._UseIntegratedSecurityCheckbox, ((int)(resources.GetObject("_UseIntegratedSecurityCheckbox.IconPadding"))));
			this._UseIntegratedSecurityCheckbox.Name = "_UseIntegratedSecurityCheckbox";
			this.ToolTip.SetToolTip(this._UseIntegratedSecurityCheckbox, resources.GetString("_UseIntegratedSecurityCheckbox.ToolTip"));
			this._UseIntegratedSecurityCheckbox.UseVisualStyleBackColor = true;
			this._UseIntegratedSecurityCheckbox.CheckedChanged += new System.EventHandler(this._UseIntegratedSecurityCheckbox_CheckedChanged);
			// 
			// AuthenticationControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.label1);
			this.Controls.Add(this._UseIntegratedSecurityCheckbox);
			this.ErrorProvider.SetError(this, resources.GetString("$this.Error"));
			this.Font = null;
			this.ErrorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.ErrorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.Name = "AuthenticationControl";
			this.ToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.AuthenticationControl_Load);
			this.Controls.SetChildIndex(this.LoginLabel, 0);
			this.Controls.SetChildIndex(this.PasswordLabel, 0);
			this.Controls.SetChildIndex(this.LoginTextBox, 0);
			this.Controls.SetChildIndex(this.PasswordTextBox, 0);
			this.Controls.SetChildIndex(this._UseIntegratedSecurityCheckbox, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		/// <summary>
		/// This field is internal rather than private, so other types in this assembly can reach
		/// the checkbox; its CheckedChanged handler enables or disables the login fields.
		/// </summary>
		internal System.Windows.Forms.CheckBox _UseIntegratedSecurityCheckbox;
	}
}
