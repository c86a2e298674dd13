/*
 * Channel provider for IIOP URLs. Provide makes sure an IIOP.NET channel is registered with .NET
 * Remoting, reusing one that is already present or registering its own, and sets IIOP mapping and
 * UTF-8/UTF-16 charset defaults. Unprovide removes only a channel that this instance created.
 */
using nIiopChannel = Ch.Elca.Iiop.IiopChannel;
using nMappingConfiguration = Ch.Elca.Iiop.Idl.MappingConfiguration;
using nOrbServices = omg.org.CORBA.OrbServices;
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;

namespace FenbeFen_FDM_Service.Connection.ChannelProviders {
  internal class CORBA: IProvider {

    public bool IsValidURL(string URL) {
      // The prefix match is case-sensitive, so "CORBA..." or "ior:" is not accepted.
      return URL.StartsWith("corba") || URL.StartsWith("iiop://") || URL.StartsWith("IOR:");
    }

    /// <summary>
    /// Only unregisters a channel this instance registered, and then clears the static flag so
    /// that a later Provide registers a new one.
    /// </summary>
    public void Unprovide() {
      if (_Channel != null) {
        ChannelServices.UnregisterChannel(_Channel);
        _Channel = null;
        CORBAChannelRegistered = false;
      }
    }

    public void Provide(System.Collections.Specialized.StringDictionary connectionStringParams) {
      // The static flag is checked both before and after taking the lock, so once any instance has
      // registered or found a channel, later calls return without locking.
      if (CORBAChannelRegistered) return;
      lock(this) {
        if (CORBAChannelRegistered) return;

        // An IIOP channel registered elsewhere sets the flag but leaves _Channel null, so
        // Unprovide will not unregister it.
        foreach (IChannel channel in ChannelServices.RegisteredChannels) {
          if (typeof(nIiopChannel).IsInstanceOfType(channel) || typeof(Ch.Elca.Iiop.IiopClientChannel).IsInstanceOfType(channel) || typeof(Ch.Elca.Iiop.IiopServerChannel).IsInstanceOfType(channel)) {
            CORBAChannelRegistered = true;
            break;
          }
        }
        if (!CORBAChannelRegistered) {
          IDictionary properties = new Hashtable();
          properties["port"] = 0;
          properties["isBidirChannel"] = true;
          properties["useIpAddress"] = false;
          ChannelServices.RegisterChannel(_Channel = new nIiopChannel(properties), false);
          CORBAChannelRegistered = true;
        }
        nMappingConfiguration.Instance.UseBoxedInAny = false;
        // BAD_INV_ORDER from the charset override is swallowed so that Provide still completes.
        try {
          nOrbServices.GetSingleton().OverrideDefaultCharSets(Ch.Elca.Iiop.Services.CharSet.UTF8, Ch.Elca.Iiop.Services.WCharSet.UTF16);
        }
        catch(omg.org.CORBA.BAD_INV_ORDER) {
        }
      }
    }

    private static bool CORBAChannelRegistered = false;
    private nIiopChannel _Channel;
  }
}
