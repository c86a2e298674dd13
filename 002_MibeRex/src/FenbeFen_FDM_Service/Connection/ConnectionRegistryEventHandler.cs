/*
 * Delegate signature for handlers of connection registry events.
 */
namespace FenbeFen_FDM_Service.Connection {
  public delegate void ConnectionRegistryEventHandler(object sender, ConnectionRegistryEventArgs e);
}
