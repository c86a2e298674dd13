/*
 * Contract for a remoting channel provider that recognises URLs and registers or removes its
 * channel.
 */
using System.Collections.Specialized;

namespace FenbeFen_FDM_Service.Connection.ChannelProviders {
  internal interface IProvider {
    bool IsValidURL(string url);

    void Provide(StringDictionary connectionStringParams);

    void Unprovide();
  }
}
