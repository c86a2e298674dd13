/*
 * Maintains a cached list that merges the configured trusted and untrusted stores into one entry
 * per base name. The list is rebuilt either completely or for a single name.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Security.Cryptography.X509Certificates;

namespace NorbeTra
{
  internal class CertificateStorage
  {
    public List<ICertificate> Certificates { get; private set; } = new List<ICertificate>();

    public List<ICertificate> Load(string name = "")
    {
      // Starts from a copy of the cache. An empty name drops every entry so the whole list is
      // rebuilt; otherwise only entries with that name are dropped.
      List<ICertificate> certificates = new List<ICertificate>(Certificates);
      certificates.RemoveAll(item => item.Name == name || string.IsNullOrEmpty(name));

      try
      {
        X509Store store = new X509Store(Properties.Settings.Default.TrustedStore, Properties.Settings.Default.StoreLocation);
        store.Open(OpenFlags.ReadOnly);


        foreach (X509Certificate2 x509Certificate2 in store.Certificates.Find(X509FindType.FindBySubjectName, name, false))
        {
          Certificate certificate = new Certificate(x509Certificate2, true);
          // Within the trusted store, the highest version of each name wins.
          certificates.RemoveAll(item => item.Name == certificate.Name && item.Vers < certificate.Vers);
          if (certificates.FindIndex(item => item.Name == certificate.Name) < 0) certificates.Add(certificate);
        }
      }
      catch (Exception) {}

      try
      {
        X509Store store = new X509Store(Properties.Settings.Default.UntrustedStore, Properties.Settings.Default.StoreLocation);
        store.Open(OpenFlags.ReadOnly);


        foreach (X509Certificate2 x509Certificate2 in store.Certificates.Find(X509FindType.FindBySubjectName, name, false))
        {
          Certificate certificate = new Certificate(x509Certificate2, false);
          // An untrusted certificate displaces any trusted entry with the same name regardless of
          // version, as well as any lower-version untrusted entry.
          certificates.RemoveAll(item => item.Name == certificate.Name && (item.IsTrustedStore || item.Vers < certificate.Vers));
          if (certificates.FindIndex(item => item.Name == certificate.Name) < 0) certificates.Add(certificate);
        }

        // Certificates with a private key sort first, and the rest are ordered alphabetically by
        // Name.
        certificates.Sort((a, b) => (a.IsPrivate != b.IsPrivate) ? (a.IsPrivate ? -1 : 1) : a.Name.CompareTo(b.Name));
      }
      catch (Exception exception)
      {
        MessageBox.Show(exception.ToString(), "NorbeTra");
        Application.Current.Shutdown();
      }

      Certificates = certificates;
      return certificates;
    }
  }
}
