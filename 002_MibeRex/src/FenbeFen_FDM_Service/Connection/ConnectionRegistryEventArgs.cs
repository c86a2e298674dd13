namespace FenbeFen_FDM_Service.Connection {
  /// <summary>
  /// Arguments of the events raised by the connection registry.
  /// </summary>
  public class ConnectionRegistryEventArgs : System.EventArgs {
  }
}
