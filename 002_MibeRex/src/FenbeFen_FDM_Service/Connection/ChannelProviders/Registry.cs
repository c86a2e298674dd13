/*
 * Lock-guarded list of channel providers, seeded with the CORBA provider by the static
 * constructor; callers of Providers get a snapshot array.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;

namespace FenbeFen_FDM_Service.Connection.ChannelProviders {
  internal static class Registry {
    /// <summary>
    /// The list accepts duplicates, so adding the same provider twice lists it twice.
    /// </summary>
    public static void Add(IProvider provider) {
      lock(typeof(Registry)) {
        _Providers.Add(provider);
      }
    }

    public static IProvider[] Providers {
      get {
        lock(typeof(Registry)) {
          return _Providers.ToArray();
        }
      }
    }

    /// <summary>
    /// Returns the channel URIs when the item is a ChannelDataStore, and null when it is null or
    /// any other type.
    /// </summary>
    public static string[] GetURLsFromChannelDataItem(object channelDataItem) {
      ChannelDataStore channelData = channelDataItem as ChannelDataStore;
      return channelData == null ? null : channelData.ChannelUris;
    }

    static Registry() {
      _Providers = new System.Collections.Generic.List<IProvider>();
      Add(new CORBA());
    }

    static private readonly List<IProvider> _Providers;
  }
}
