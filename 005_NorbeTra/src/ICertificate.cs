using System;

namespace NorbeTra
{
  internal interface ICertificate
  {
    string Name { get; }
    int Vers { get; }
    bool IsPrivate { get; }
    bool IsTrustedStore { get; }
    bool IsUntrustedStore { get; }
    string Thumbprint { get; }
    string ExpirationDate { get; }
    DateTime NotAfter { get; }

    void Show();
    void New();
    void Update();
    void Delete();
    void SetTrusted();
    bool Export();
  }
}
