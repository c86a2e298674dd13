// Stand-in for CertLib's certificate utilities, which cannot be had here: deletes a certificate's key container and a system store.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CertLib
{
  public static class CertUtil
  {
    public static void DeleteCertificateKey(IntPtr certificateContext, bool silent)
    {
      using (X509Certificate2 certificate = new X509Certificate2(certificateContext))
      {
        if (!certificate.HasPrivateKey)
          return;
        CspKeyContainerInfo info = ((ICspAsymmetricAlgorithm)certificate.PrivateKey).CspKeyContainerInfo;
        CspParameters parameters = new CspParameters(info.ProviderType, info.ProviderName, info.KeyContainerName)
        {
          KeyNumber = (int)info.KeyNumber,
          Flags = CspProviderFlags.UseExistingKey | (info.MachineKeyStore ? CspProviderFlags.UseMachineKeyStore : 0) | (silent ? CspProviderFlags.NoPrompt : 0)
        };
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(parameters))
        {
          rsa.PersistKeyInCsp = false;
          rsa.Clear();
        }
      }
    }

    const uint CERT_SYSTEM_STORE_CURRENT_USER = 1 << 16;
    const uint CERT_SYSTEM_STORE_LOCAL_MACHINE = 2 << 16;
    const uint CERT_STORE_DELETE_FLAG = 0x10;

    [DllImport("crypt32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool CertUnregisterSystemStore(string pvSystemStore, uint dwFlags);

    public static bool DeleteStore(string storeName, StoreLocation storeLocation)
    {
      return CertUnregisterSystemStore(storeName, CERT_STORE_DELETE_FLAG |
        (storeLocation == StoreLocation.LocalMachine ? CERT_SYSTEM_STORE_LOCAL_MACHINE : CERT_SYSTEM_STORE_CURRENT_USER));
    }
  }
}
