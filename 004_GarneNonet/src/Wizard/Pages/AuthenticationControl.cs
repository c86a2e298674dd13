using System;
using System.Windows.Forms;

using Foss.FUIS;

using MySql.Data.MySqlClient;

namespace GarneNo.net.Wizard.Pages{
	internal partial class AuthenticationControl : AuthenticationUIControl{
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public AuthenticationControl() {
			InitializeComponent();
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Handler for Load event.
		/// </summary>
		private void AuthenticationControl_Load(object sender, EventArgs e) {
			// The layout helper is skipped in the designer and runs only at run time.
			if (this.DesignMode) return;

			ErrorProviderLayout.SetInternalLayout(
					ErrorProvider,
					_UseIntegratedSecurityCheckbox);
		}

		/// <summary>
		/// Handler for CheckedChanged event on _UseIntegratedSecurityCheckbox.
		/// </summary>
		/// <remarks>
		/// If IntegratedSecurity is not used, allows changing login and password.
		/// </remarks>
		private void _UseIntegratedSecurityCheckbox_CheckedChanged(object sender, EventArgs e) {
			bool useIntegratedSecurity
					= _UseIntegratedSecurityCheckbox.Checked;

			// While integrated security is checked, both the login and password boxes are
			// disabled.
			LoginTextBox.Enabled = PasswordTextBox.Enabled
					= !useIntegratedSecurity;

			// Turning integrated security off with an empty login fills in "sa", so the user name
			// check passes without typing.
			if (!useIntegratedSecurity && String.IsNullOrEmpty(LoginTextBox.Text)) {
				LoginTextBox.Text = "sa";
			}

			// Raised on every toggle so listeners can re-check the page.
			OnStateChanged(EventArgs.Empty);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Validates authentication data for specified server.
		/// </summary>
		/// <param name="serverName">Name of server.</param>
		/// <returns>False if data is incorrect.</returns>
		public override bool ValidateAuthenticationSettings(string serverName) {
			bool integratedSecurity = _UseIntegratedSecurityCheckbox.Checked;

			//проверка на отсутствие имени пользователя
			string message = integratedSecurity ||
					!String.IsNullOrEmpty(LoginTextBox.Text) ?
					null :
					Resource.UserNameShouldBeSpecifiedText;
			ErrorProvider.SetError(LoginTextBox, message);

			// This is only a warning: a remote server with integrated security shows an error
			// icon, but the return value depends only on the login check.
			if (integratedSecurity
					&& !String.IsNullOrEmpty(serverName)
					&& !ManageConnectionString.IsLocalServer(serverName)) {
				ErrorProvider.SetError(
						_UseIntegratedSecurityCheckbox,
						Resource.AdminRightForServiceText);
			}
			else {
				ErrorProvider.SetError(_UseIntegratedSecurityCheckbox, null);
			}

			return message == null;
		}
		#endregion
	}
}
