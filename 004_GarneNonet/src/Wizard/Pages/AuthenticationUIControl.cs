using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using System.Security.AccessControl;

using Foss.FUIS;

using MySql.Data.MySqlClient;

namespace GarneNo.net.Wizard.Pages{
	/// <summary>
	/// Control for authentication settings.
	/// </summary>
	public partial class AuthenticationUIControl : UserControl, IAuthenticationUIControl{
		#region Interface Foss.FUIS.IAuthenticationUIControl
		/// <summary>
		/// <see cref="Foss.FUIS.IAuthenticationUIControl.Login"/>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public string Login {
			// Login and Password read and write the text boxes directly; they are hidden from the
			// designer so it does not serialize them.
			get {
				return LoginTextBox.Text;
			}
			set {
				LoginTextBox.Text = value;
			}
		}

		/// <summary>
		/// <see cref="Foss.FUIS.IAuthenticationUIControl.Password"/>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public string Password {
			get {
				return PasswordTextBox.Text;
			}
			set {
				PasswordTextBox.Text = value;
			}
		}
		#endregion

		#region StateChanged event
		/// <summary>
		/// One static key, shared by all instances, indexes each instance's own Events list.
		/// </summary>
		private static readonly object _StateChangedEventKey = new object();

		/// <summary>
		/// Fired when state of control is changed.
		/// For example, checkbox value is changed.
		/// </summary>
		public event EventHandler StateChanged {
			add {
				Events.AddHandler(_StateChangedEventKey, value);
			}
			remove {
				Events.RemoveHandler(_StateChangedEventKey, value);
			}
		}

		/// <summary>
		/// Raises the StateChanged event.
		/// </summary>
		protected virtual void OnStateChanged(EventArgs e) {
			// Events returns null when no handler is attached, so the call is guarded.
			EventHandler h = (EventHandler)Events[_StateChangedEventKey];
			if (h != null)
				h(this, e);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public AuthenticationUIControl() {
			InitializeComponent();
			ErrorProviderLayout.SetInternalLayout(
					ErrorProvider,
					LoginTextBox,
					PasswordTextBox);
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Every login edit raises StateChanged; password edits do not.
		/// </summary>
		private void LoginTextBox_TextChanged(object sender, EventArgs e) {
			OnStateChanged(EventArgs.Empty);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Validates authentication data for specified server.
		/// </summary>
		/// <param name="serverName">Name of server.</param>
		/// <returns>False if data is incorrect.</returns>
		public virtual bool ValidateAuthenticationSettings(string serverName) {
			//проверка на отсутствие имени пользователя
			string message = !String.IsNullOrEmpty(LoginTextBox.Text) ?
					null : Resource.UserNameShouldBeSpecifiedText;
			// A null or empty login sets the error, and a non-empty one clears it.
			ErrorProvider.SetError(LoginTextBox, message);

			// True only when a login is given; serverName is not used here.
			return message == null;
		}
		#endregion
	}
}
