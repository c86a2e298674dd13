// Stand-in for CertLib's certificate generator, which cannot be had here: self-signed certificates made with CertificateRequest.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CertLib
{
  public class CryptAcquireContextParameters
  {
    [Flags]
    public enum ParameterFlags
    {
      MachineKeySet = 0x00000020
    }

    public string ProviderName { get; set; }
    public int ProviderType { get; set; }
    public string KeyContainerName { get; set; }
    public int KeyNumber { get; set; }
    public ParameterFlags Flags { get; set; }
  }

  public class CertificateGenerationRequest
  {
    public string Subject { get; set; }
    public CryptAcquireContextParameters Parameters { get; set; }
    public string SignatureAlgorithm { get; set; }
    public TimeSpan ExpirationLength { get; set; }
    public int KeySize { get; set; }
    public X509ExtensionCollection Extensions { get; set; }
  }

  public static class CertificateGenerator
  {
    public static X509Certificate2 CreateSelfSignedCertificate(CertificateGenerationRequest request)
    {
      CryptAcquireContextParameters p = request.Parameters;
      // The key is generated in the named key container, so the certificate keeps its private key in the store.
      RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(request.KeySize, new CspParameters(p.ProviderType, p.ProviderName, p.KeyContainerName)
      {
        KeyNumber = p.KeyNumber,
        Flags = (p.Flags & CryptAcquireContextParameters.ParameterFlags.MachineKeySet) != 0 ? CspProviderFlags.UseMachineKeyStore : CspProviderFlags.NoFlags
      });

      CertificateRequest certificateRequest = new CertificateRequest(request.Subject, rsa, HashAlgorithm(request.SignatureAlgorithm), RSASignaturePadding.Pkcs1);
      foreach (X509Extension extension in request.Extensions)
        certificateRequest.CertificateExtensions.Add(extension);

      DateTimeOffset notBefore = DateTimeOffset.Now;
      return certificateRequest.CreateSelfSigned(notBefore, notBefore + request.ExpirationLength);
    }

    internal static HashAlgorithmName HashAlgorithm(string signatureAlgorithm)
    {
      switch (signatureAlgorithm)
      {
        case "1.2.840.113549.1.1.5": return HashAlgorithmName.SHA1;
        case "1.2.840.113549.1.1.11": return HashAlgorithmName.SHA256;
        case "1.2.840.113549.1.1.12": return HashAlgorithmName.SHA384;
        case "1.2.840.113549.1.1.13": return HashAlgorithmName.SHA512;
      }
      throw new CryptographicException("Неподдерживаемый алгоритм подписи " + signatureAlgorithm);
    }
  }
}
